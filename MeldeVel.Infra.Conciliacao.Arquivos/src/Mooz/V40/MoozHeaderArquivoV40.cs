using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Mooz.V40
{
	/// <summary>
	/// FileHelpers maps the pipe-separated fields to these members in declaration order, so fields
	/// must not be reordered, added or removed without changing the layout read.
	/// </summary>
	[DelimitedRecord("|")]	// Layout Versão 4.0
	public class MoozHeaderArquivoV40
	{
		public string TipoDeRegistro;                       // 02 CARACTERES : 02
		public string IdentificadorDestinatario;            // 15 CARACTERES : CNPJ DO DESTINATARIO
		public string Centralizacao;                        // 15 CARACTERES : CNPJ DO DESTINATARIO
		public string EmpresaDoGrupo;                       // 15 CARACTERES : CNPJ DO DESTINATARIO
		public string Moeda;                                // 03 CARACTERES : 986
		public string IdentificacaoAdquirente;              // 03 CARACTERES :
		public string IdentificaoExtrato;                   // 30 CARACTERES : AAAAMMHHMMSS EXTRATO_{CNPJ}
		public string HoraCriacao;                          // 08 CARACTERES : HHMMSSCC
		public string PeriodoInicial;                       // 08 CARACTERES : AAAAMMDD - MEIA NOITE ACESSO
		public string PeriodoFinal;                         // 08 CARACTERES : AAAAMMDD - FOTOGRAFIA INICIO DO ACESSO
		public string TipoProcessamento;                    // 02 CARACTERES : 01
		/// <summary>
		/// Read with the format "yyyyMMddHHmmss" to fill DataEHoraDoArquivo, so a value in any
		/// other shape fails to convert.
		/// </summary>
		public string DataProcessamento;                    // 14 CARACTERES: AAAAMMHHMMSS
		public string RegistroLote;                         // 10 CARACTERES
		public string VersaoDoLayout;                       // 03 CARACTERES: VERSÃO DO LAYOUT
		public string TravaBancaria;                        // 01 Caracter: Ignorado
		public string CampoIgnorado;                        // 0000000001 "LIVRE", Para MOOZ enviar '0000000001'
	}
}

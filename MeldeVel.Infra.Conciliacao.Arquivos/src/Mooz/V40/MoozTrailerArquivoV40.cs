using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Mooz.V40
{
	/// <summary>
	/// Field order is the column order in the line. The record is selected by the "98|" prefix.
	/// </summary>
	[DelimitedRecord("|")]		// Layout Versão 4.0
	public class MoozTrailerArquivoV40
	{
		/// <summary>
		/// Only parsed here. The total count is not checked against the records read.
		/// </summary>
		public string TipoDeRegistro;                       // 02 CARACTERES: 98
		public string IdentificadorDestinatario;            // 15 CARACTERES: CNPJ DO DESTINATARIO
		public string TotalRegistro;                        // 06 CARACTERES
		public string CampoIgnorado;                        // LIVRE, Para MOOZ enviar '0000000001' e 
	}
}

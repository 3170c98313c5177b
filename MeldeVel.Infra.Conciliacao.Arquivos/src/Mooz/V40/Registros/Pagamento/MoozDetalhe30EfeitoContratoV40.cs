/*
 * Maps one pipe-delimited type-30 contract-effect record of the V4.0 payment layout onto public
 * string fields, keeping every value as raw text for later parsing.
 */
using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Mooz.V40.Registros.Pagamento
{
	/// <summary>
	/// FileHelpers splits the line on '|' and fills the fields in declaration order, so inserting,
	/// removing or reordering a field shifts every later value.
	/// </summary>
	[DelimitedRecord("|")]		// Layout Versão 4.0
	public class MoozDetalhe30EfeitoContratoV40
	{
		public string TipoDeRegistro;                         // 02 CARACTERES: 30
		public string IdentificadorEfeitoContrato;            // 16 CARACTERES: 
		public string TipoEfeito;                             // 02 CARACTERES: 
		public string CnpjBeneficiario;                       // 15 CARACTERES:

		public string RegraDivisao;                          // 02 CARACTERES
		
		public string ValorComprometido;                     // 02 CARACTERES
		public string ValorEfetivado;					    // 01 CARACTERE    :""+" | "-"
		public string DataEfetivacaoEfeito;            // 11 CHARACTERES   :: 
		public string CnpjTitular;					    // 11 CHARACTERES   :: 
		public string DomicilioBancario;                           //15 CARACTERES
		public string IdentificadorUnidadeRecebivel;                           //11 CARACTERES
		public string CampoIgnorado;                              // 15 CARACTERES: 
	}
}

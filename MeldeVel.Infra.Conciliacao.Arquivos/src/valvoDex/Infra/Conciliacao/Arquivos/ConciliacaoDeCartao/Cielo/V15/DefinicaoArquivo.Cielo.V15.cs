/*
 * Holds the two-digit transaction-type codes for card and Pix entries, kept as strings so they
 * compare directly with text read from file fields.
 */
namespace valvoDex.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Cielo.V15
{
	public class TipoDeTransacaoCieloV15
	{
		#region Constants

		public const string VENDA = "01";
		public const string VENDA_CREDITO = "02";
		public const string VENDA_CREDITO_PARCELADO = "03";
		public const string AJUSTE_DEBITO = "04";
		public const string AJUSTE_CREDITO = "05";
		public const string CANCELAMENTO = "06";
		public const string CONTESTACAO = "08";
		public const string ALUGUELDEMAQUINA = "10";
		public const string DEBITO_CESSAO = "11";
		public const string DEBITO_GRAVAME = "13";
		public const string CREDITO_COMPENSACAO = "40";

		#endregion

	}
	/// <summary>
	/// Codes overlap with the card set, so "02" means a credit adjustment here but a credit sale
	/// there; pick the class by record kind.
	/// </summary>
	public class TipoDeTransacaoPixCieloV15
	{
		#region Constants

		public const string Transacao_Pix = "01";
		public const string AjusteCredito = "02";
		public const string AjusteDebito = "03";

		#endregion

	}
}

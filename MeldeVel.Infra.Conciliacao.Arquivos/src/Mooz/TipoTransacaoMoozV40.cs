/*
 * Holds the string codes that the sales reader compares with a summary record's lot-type and
 * transaction-type fields to choose an operation type.
 */
namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Mooz
{
	public class TipoTransacaoMoozV40
	{
		public const string TIPO_LOTE_VENDA = "01";
		public const string TIPO_LOTE_AJUSTE = "02";
		public const string TIPO_LOTE_CHARGEBACK = "03";
		public const string TIPO_LOTE_CANCELAMENTO = "04";
		public const string TIPO_LOTE_ACELERACAO = "05";
		public const string TIPO_LOTE_TARIFA = "06";
		public const string TIPO_LOTE_MENSALIDADE = "07";

		/// <summary>
		/// Transaction codes reuse the lot codes' two-digit values, so each set must be compared
		/// only with its own field.
		/// </summary>
		public const string TIPO_TRANSACAO_DEBITO = "01";
		public const string TIPO_TRANSACAO_A_VISTA = "02";
		public const string TIPO_TRANSACAO_PARCELADA = "03";
	}
}

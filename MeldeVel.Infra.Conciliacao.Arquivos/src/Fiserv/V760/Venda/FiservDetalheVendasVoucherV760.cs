/*
 * Holds one voucher sale detail record as plain settable properties with no logic, so amounts, fee
 * figures, dates and numbers stay as the raw text they were given, and any parsing or checking
 * happens wherever the object is read. Coded attributes such as scheme, transaction type,
 * technology, entry mode and card type appear twice: once as a CodigoDescricaoFiservV760 object
 * and once as a separate description string.
 */
namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V760.Venda
{
    public class FiservDetalheVendasVoucherV760
    {
        public string recordType { get; set; }
        public string clientCode { get; set; }
        public string salesDate { get; set; }
        public string salesSummaryNumber { get; set; }
        public string salesReceiptNumber { get; set; }
        /// <summary>
        /// cardScheme and cardSchemeDescription are set independently, and nothing here makes the
        /// description string match the object.
        /// </summary>
        public CodigoDescricaoFiservV760 cardScheme { get; set; }
        public string cardSchemeDescription { get; set; }
        public CodigoDescricaoFiservV760 transactionType { get; set; }
        public string transactionTypeDescription { get; set; }
        public string maskedCardNumber { get; set; }
        public string paymentAccountReference { get; set; }
        public string clientControlNumber { get; set; }
        public string authorizationCode { get; set; }
        public string transactionDateTime { get; set; }
        public string terminalNumber { get; set; }
        public CodigoDescricaoFiservV760 technologyType { get; set; }
        public string technologyTypeDescription { get; set; }
        public CodigoDescricaoFiservV760 entryMode { get; set; }
        public string entryModeDescription { get; set; }
        public string cardIssuer { get; set; }
        public CodigoDescricaoFiservV760 cardType { get; set; }
        public string cardTypeDescription { get; set; }
        /// <summary>
        /// Amounts and fee fields are strings, so no decimal scale, sign or currency is applied
        /// here; converting them is left to the consumer.
        /// </summary>
        public string grossAmountField { get; set; }
        public string discountAmountField { get; set; }
        public string interchangePlusAmountField { get; set; }
        public string netAmountField { get; set; }
        public string creditDate { get; set; }
        /// <summary>
        /// Recharge values sit beside the card sale values with no rule linking them, so any of
        /// them may be empty or null.
        /// </summary>
        public string rechargeProviderName { get; set; }
        public string rechargeClientCode { get; set; }
        public string rechargeTerminalNumber { get; set; }
        public string rechargeAuthorizationCode { get; set; }
        public string feePercentField { get; set; }
        public string feeBaseField { get; set; }
        public string feeMinimumField { get; set; }
        public string feeMaximumField { get; set; }
        public string acquirerReference { get; set; }
        public string splitOriginalSlip { get; set; }
        public string splitDiscountAmount { get; set; }
        public string splitGrossAmount { get; set; }
        public string splitClientCode { get; set; }
        public string recordNumber { get; set; }
    }
}

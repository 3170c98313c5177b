/*
 * Models one credit sales receipt in a V760 sales file, nested in a credit sales summary's
 * creditSalesReceipt list. It holds identifying data for the sale and card, capture details,
 * amounts, a credit date, recharge data, fee parameters and split data. Classified fields appear
 * twice, as a CodigoDescricaoFiservV760 object and as a separate description string, and nothing
 * here keeps the two consistent.
 */
namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V760.Venda
{
    public class FiservComprovanteVendaCreditoV760
    {
        public string recordType { get; set; }
        public string clientCode { get; set; }
        public string salesDate { get; set; }
        public string salesSummaryNumber { get; set; }
        public string salesReceiptNumber { get; set; }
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
        /// Each amount pairs a string ending in Field with a same-named property. Setting one does
        /// not set the other, and the decimal one reads 0 when never assigned.
        /// </summary>
        public string grossAmountField { get; set; }
        public decimal grossAmount { get; set; }
        public string discountAmountField { get; set; }
        public decimal discountAmount { get; set; }
        public string interchangePlusAmountField { get; set; }
        /// <summary>
        /// Unlike gross, discount and net, the interchange-plus value stays a string, so sums over
        /// it need parsing first.
        /// </summary>
        public string interchangePlusAmount { get; set; }
        public string netAmountField { get; set; }
        public decimal netAmount { get; set; }
        public string creditDate { get; set; }
        /// <summary>
        /// The four recharge properties are separate strings, each null until assigned.
        /// </summary>
        public string rechargeProviderName { get; set; }
        public string rechargeClientCode { get; set; }
        public string rechargeTerminalNumber { get; set; }
        public string rechargeAuthorizationCode { get; set; }
        /// <summary>
        /// The fee category and the fee percent, base, minimum and maximum are all text, each with
        /// its Field companion.
        /// </summary>
        public CodigoDescricaoFiservV760 feeCategory { get; set; }
        public string feeCategoryDescription { get; set; }
        public string interchangeFeePercentField { get; set; }
        public string interchangeFeePercent { get; set; }
        public string feePercentField { get; set; }
        public string feePercent { get; set; }
        public string feeBaseField { get; set; }
        public string feeBase { get; set; }
        public string feeMinimumField { get; set; }
        public string feeMinimum { get; set; }
        public string feeMaximumField { get; set; }
        public string feeMaximum { get; set; }
        public string acquirerReference { get; set; }
        /// <summary>
        /// In the split data the amounts are decimal, while the original slip and the split client
        /// code are text.
        /// </summary>
        public string splitOriginalSlip { get; set; }
        public decimal splitDiscountAmount { get; set; }
        public string splitDiscountAmountField { get; set; }
        public decimal splitGrossAmount { get; set; }
        public string splitGrossAmountField { get; set; }
        public string splitClientCode { get; set; }
        public string idSubSeller { get; set; }
        public string idUr { get; set; }
        public string recordNumber { get; set; }
    }
}

/*
 * Models one receipt-level detail of an installment acceleration, held in
 * FiservResumoAceleracaoParcelasV760.salesReceiptInstallmentAcceleration. Unlike the sales
 * receipts, it has no code objects: scheme, transaction type, entry mode and card type appear only
 * as description strings.
 */
namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V760.Venda
{
    public class FiservDetalheAceleracaoDeParcelasV760
    {
        public string recordType { get; set; }
        /// <summary>
        /// Both the matrix code and the client code are kept, so a detail can be grouped under
        /// either.
        /// </summary>
        public string matrixClientCode { get; set; }
        public string clientCode { get; set; }
        public string salesDate { get; set; }
        public string salesSummaryNumber { get; set; }
        public string salesReceiptNumber { get; set; }
        public string cardSchemeDescription { get; set; }
        public string transactionTypeDescription { get; set; }
        public string entryModeDescription { get; set; }
        public string cardTypeDescription { get; set; }
        public string grossAmountField { get; set; }
        public decimal grossAmount { get; set; }
        public string discountAmountField { get; set; }
        public decimal discountAmount { get; set; }
        public string netAmountField { get; set; }
        public decimal netAmount { get; set; }
        public string creditDate { get; set; }
        public string clientControlNumber { get; set; }
        public string salesInstallmentReceiptNumber { get; set; }
        /// <summary>
        /// The installment number and total are strings; compare them as numbers only after
        /// parsing.
        /// </summary>
        public string installmentNumber { get; set; }
        public string totalInstallments { get; set; }
        public string acquirerReference { get; set; }
        public string recordNumber { get; set; }
    }
}

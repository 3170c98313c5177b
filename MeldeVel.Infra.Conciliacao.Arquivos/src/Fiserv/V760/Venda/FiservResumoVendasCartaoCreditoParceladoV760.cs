/*
 * Models one installment credit sales summary in a V760 sales file, held in
 * ArquivoFiservVendaV760.salesInstallmentTransaction, with its installments in
 * salesReceiptInstallmentTransaction. Besides summary counts, status and totals, it carries
 * single-transaction data such as the masked card, authorization and terminal. It also holds the
 * destination bank account, fee parameters and split amounts. Classified values appear both as a
 * CodigoDescricaoFiservV760 object and as a separate description string.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V760.Venda
{
    public class FiservResumoVendasCartaoCreditoParceladoV760
    {
        public string recordType { get; set; }
        public string matrixClientCode { get; set; }
        public string clientCode { get; set; }
        public string salesDate { get; set; }
        public string salesSummaryNumber { get; set; }
        /// <summary>
        /// The sale count is a string and is not checked against the length of the installment
        /// list.
        /// </summary>
        public string quantityOfSales { get; set; }
        public CodigoDescricaoFiservV760 cardScheme { get; set; }
        public string cardSchemeDescription { get; set; }
        public string cardIssuer { get; set; }
        public CodigoDescricaoFiservV760 cardType { get; set; }
        public string cardTypeDescription { get; set; }
        public CodigoDescricaoFiservV760 transactionType { get; set; }
        public string transactionTypeDescription { get; set; }
        public CodigoDescricaoFiservV760 transactionStatus { get; set; }
        public string transactionStatusDescription { get; set; }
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
        /// <summary>
        /// Here the decimal comes before its Field twin. Each pair is set independently, and the
        /// decimal reads 0 if never assigned.
        /// </summary>
        public decimal grossAmount { get; set; }
        public string grossAmountField { get; set; }
        public decimal discountAmount { get; set; }
        public string discountAmountField { get; set; }
        /// <summary>
        /// Interchange-plus is decimal in this summary, so it can be summed without parsing.
        /// </summary>
        public decimal interchangePlusAmount { get; set; }
        public string interchangePlusAmountField { get; set; }
        public decimal netAmount { get; set; }
        public string netAmountField { get; set; }
        public string creditDate { get; set; }
        public string totalInstallments { get; set; }
        /// <summary>
        /// Bank, agency and account number are text, so any leading zeros are kept.
        /// </summary>
        public string bank { get; set; }
        public string agency { get; set; }
        public CodigoDescricaoFiservV760 accountType { get; set; }
        public string accountTypeDescription { get; set; }
        public string accountNumber { get; set; }
        public CodigoDescricaoFiservV760 feeCategory { get; set; }
        public string feeCategoryDescription { get; set; }
        /// <summary>
        /// The interchange fee percent is text, while the fee percent, base, minimum and maximum
        /// are decimal.
        /// </summary>
        public string interchangeFeePercent { get; set; }
        public string interchangeFeePercentField { get; set; }
        public decimal feePercent { get; set; }
        public string feePercentField { get; set; }
        public decimal feeBase { get; set; }
        public string feeBaseField { get; set; }
        public decimal feeMinimum { get; set; }
        public string feeMinimumField { get; set; }
        public decimal feeMaximum { get; set; }
        public string feeMaximumField { get; set; }
        public string splitOriginalSlip { get; set; }
        public decimal splitDiscountAmount { get; set; }
        public string splitDiscountAmountField { get; set; }
        /// <summary>
        /// The split discount, franchise discount and gross amounts are decimal; the original slip
        /// and split client code are text.
        /// </summary>
        public decimal splitDiscountFranchiseAmount { get; set; }
        public string splitDiscountFranchiseAmountField { get; set; }
        public decimal splitGrossAmount { get; set; }
        public string splitGrossAmountField { get; set; }
        public string splitClientCode { get; set; }
        public string idSubSeller { get; set; }
        public string recordNumber { get; set; }
        /// <summary>
        /// Null until assigned, so a summary read without installments has no list to iterate.
        /// </summary>
        public List<FiservDetalheParcelasCartaoCreditoParceladoV760> salesReceiptInstallmentTransaction { get; set; }
    }
}

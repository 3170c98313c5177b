/*
 * Plain data holder, with only auto-properties and no logic, for one credit sale listed in a
 * credit payment order summary's creditFinanceReceipt list. Coded types come as a
 * CodigoDescricaoFiservV760 pair beside a separate description string, dates and counts stay as
 * text, and each money value is a decimal next to a string twin ending in Field.
 */
using FileHelpers;
using MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V760;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V760.Pagamento
{
    /// <summary>
    /// Detail of one credit sale under a credit payment order, with gross, discount, net and
    /// fee-mode amounts as decimals.
    /// </summary>
    public class FiservDetalhamentoOrdemPagamentoCreditoV760
    {
        public string recordType { get; set; }
        /// <summary>
        /// The pair and cardSchemeDescription are set independently, and nothing in this class
        /// keeps them in step.
        /// </summary>
        public CodigoDescricaoFiservV760 cardScheme { get; set; }
        public string cardSchemeDescription { get; set; }
        public string paymentDate { get; set; }
        public string clientCode { get; set; }
        public string centralizingClientCode { get; set; }
        public string paymentInstructionNumber { get; set; }
        public string salesSummaryNumber { get; set; }
        /// <summary>
        /// The sale count is text, so totals across details need parsing first.
        /// </summary>
        public string quantityOfSales { get; set; }
        public CodigoDescricaoFiservV760 paymentType { get; set; }
        public string paymentTypeDescription { get; set; }
        public CodigoDescricaoFiservV760 transactionType { get; set; }
        public string transactionTypeDescription { get; set; }
        public string transactionDescriptionCode { get; set; }
        public string transactionDescription { get; set; }
        public string financeSummaryNumber { get; set; }
        public string beneficiaryInstituteLockin { get; set; }
        public string lockinType { get; set; }
        public CodigoDescricaoFiservV760 accountType { get; set; }
        public string accountTypeDescription { get; set; }
        public string paymentStatus { get; set; }
        public CodigoDescricaoFiservV760 paymentTransactionType { get; set; }
        public string paymentTransactionTypeDescription { get; set; }
        public string chargeBack { get; set; }
        public string salesReference { get; set; }
        public string salesTransactionType { get; set; }
        public string transactionDate { get; set; }
        /// <summary>
        /// Sale time is called transactionTime here, while the debit detail calls the same value
        /// salesReceiptTimeTrans.
        /// </summary>
        public string transactionTime { get; set; }
        public string accountNumber { get; set; }
        public string recordDate { get; set; }
        public string valueDate { get; set; }
        public string clientControlNumber { get; set; }
        public string maskedCardNumber { get; set; }
        public string paymentAccountReference { get; set; }
        public string authorizationCode { get; set; }
        public string salesReceiptNumber { get; set; }
        public CodigoDescricaoFiservV760 receiptType { get; set; }
        public string receiptTypeDescription { get; set; }
        /// <summary>
        /// The decimal amounts default to zero when unset; the Field strings keep the text as read.
        /// </summary>
        public decimal grossAmount { get; set; }
        /// <summary>
        /// The text twin is not tied to the decimal, so a mapper that sets one but not the other
        /// leaves them disagreeing.
        /// </summary>
        public string grossAmountField { get; set; }
        public decimal discountAmount { get; set; }
        public string discountAmountField { get; set; }
        /// <summary>
        /// netAmount is not derived from the other amounts. Setting grossAmount to 100.00 and
        /// discountAmount to 2.50 leaves netAmount at whatever was assigned, or zero if nothing
        /// was.
        /// </summary>
        public decimal netAmount { get; set; }
        public string netAmountField { get; set; }
        public decimal feeModeAmount { get; set; }
        public string feeModeAmountField { get; set; }
        public decimal feeModeNetAmount { get; set; }
        public string feeModeNetAmountField { get; set; }
        public string acquirerReference { get; set; }
        public string cancelId { get; set; }
        public string splitOriginalSlip { get; set; }
        /// <summary>
        /// Unlike the debit detail, each split amount here has its own Field string.
        /// </summary>
        public decimal splitDiscountAmount { get; set; }
        public string splitDiscountAmountField { get; set; }
        public decimal splitGrossAmount { get; set; }
        public string splitGrossAmountField { get; set; }
        public string splitClientCode { get; set; }
        public string idSubSeller { get; set; }
        public string idUr { get; set; }
        /// <summary>
        /// recordNumber is a string, so ordering details by it as text puts 10 before 9.
        /// </summary>
        public string recordNumber { get; set; }
    }
}

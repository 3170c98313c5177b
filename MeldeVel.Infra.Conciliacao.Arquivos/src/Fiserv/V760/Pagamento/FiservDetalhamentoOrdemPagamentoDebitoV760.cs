/*
 * Plain data holder, with no logic of its own, for one debit sale listed in a debit payment order
 * summary's debitFinanceReceipt list. It follows the credit detail layout but has no
 * transactionType pair and no salesTransactionType. It names its sale time salesReceiptTimeTrans
 * and adds cash-back and reverse-interchange amounts, each a decimal with a Field string.
 */
using FileHelpers;
using MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V760;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V760.Pagamento
{
    /// <summary>
    /// Detail of one debit sale. Unlike the credit details it has no transactionType pair, and its
    /// payment transaction pair is named paymentTransaction.
    /// </summary>
    public class FiservDetalhamentoOrdemPagamentoDebitoV760
    {
        public string recordType { get; set; }
        public CodigoDescricaoFiservV760 cardScheme { get; set; }
        public string cardSchemeDescription { get; set; }
        public string paymentDate { get; set; }
        public string clientCode { get; set; }
        public string centralizingClientCode { get; set; }
        public string paymentInstructionNumber { get; set; }
        public string salesSummaryNumber { get; set; }
        public string quantityOfSales { get; set; }
        public CodigoDescricaoFiservV760 paymentType { get; set; }
        public string paymentTypeDescription { get; set; }
        /// <summary>
        /// Only the description is present for the transaction type, with no code pair to read it
        /// from.
        /// </summary>
        public string transactionTypeDescription { get; set; }
        public string transactionDescriptionCode { get; set; }
        public string transactionDescription { get; set; }
        public string financeSummaryNumber { get; set; }
        public string beneficiaryInstituteLockin { get; set; }
        public string lockinType { get; set; }
        public CodigoDescricaoFiservV760 accountType { get; set; }
        public string accountTypeDescription { get; set; }
        public string paymentStatus { get; set; }
        /// <summary>
        /// Named paymentTransaction, not paymentTransactionType as in the other details.
        /// </summary>
        public CodigoDescricaoFiservV760 paymentTransaction { get; set; }
        /// <summary>
        /// This description keeps Type in its name although its pair is called paymentTransaction,
        /// so code shared with the credit details cannot use one property name for both.
        /// </summary>
        public string paymentTransactionTypeDescription { get; set; }
        public string chargeBack { get; set; }
        public string salesReference { get; set; }
        public string transactionDate { get; set; }
        /// <summary>
        /// The credit details call this value transactionTime, so shared mapping code must branch
        /// on the class.
        /// </summary>
        public string salesReceiptTimeTrans { get; set; }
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
        public decimal grossAmount { get; set; }
        public string grossAmountField { get; set; }
        public decimal discountAmount { get; set; }
        public string discountAmountField { get; set; }
        public decimal netAmount { get; set; }
        public string netAmountField { get; set; }
        public decimal feeModeAmount { get; set; }
        public string feeModeAmountField { get; set; }
        public decimal feeModeNetAmount { get; set; }
        public string feeModeNetAmountField { get; set; }
        /// <summary>
        /// Cash-back appears only in the debit detail and the debit summary. The summary's
        /// cashBackAmount is a separate value, and nothing here sums it from the details.
        /// </summary>
        public decimal cashBackAmount { get; set; }
        public string cashBackAmountField { get; set; }
        /// <summary>
        /// This defaults to zero when unset, like every decimal here, so check
        /// reverseInterchangeField to tell an unset value from a real zero.
        /// </summary>
        public decimal reverseInterchange { get; set; }
        public string reverseInterchangeField { get; set; }
        public string acquirerReference { get; set; }
        public string cancelId { get; set; }
        public string splitOriginalSlip { get; set; }
        /// <summary>
        /// The split amounts have no Field string here, while the credit details do.
        /// </summary>
        public decimal splitDiscountAmount { get; set; }
        /// <summary>
        /// With no Field twin, a zero split amount cannot be told apart from one that was never
        /// set.
        /// </summary>
        public decimal splitGrossAmount { get; set; }
        public string splitClientCode { get; set; }
        public string idSubSeller { get; set; }
        public string idUr { get; set; }
        public string recordNumber { get; set; }
    }
}

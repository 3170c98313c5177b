/*
 * Plain data holder, with no logic, for one voucher sale kept in the voucher summary's
 * financeReceiptVoucherFlags list. Every property is a string, so it has no code pairs and no
 * decimal defaults.
 */
using FileHelpers;
using MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V760;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V760.Pagamento
{
    /// <summary>
    /// Detail of one voucher sale. It is the credit detail layout with all types reduced to
    /// description strings and all amounts to text, with no Field twins.
    /// </summary>
    public class FiservDetalhamentoVoucherBandeirasV760
    {
        public string recordType { get; set; }
        /// <summary>
        /// Only the scheme description is carried here. Code that reads the cardScheme pair from
        /// credit details must fall back to this string.
        /// </summary>
        public string cardSchemeDescription { get; set; }
        public string paymentDate { get; set; }
        public string clientCode { get; set; }
        public string centralizingClientCode { get; set; }
        public string paymentInstructionNumber { get; set; }
        public string salesSummaryNumber { get; set; }
        public string quantityOfSales { get; set; }
        public string paymentTypeDescription { get; set; }
        public string transactionTypeDescription { get; set; }
        public string transactionDescriptionCode { get; set; }
        public string transactionDescription { get; set; }
        public string financeSummaryNumber { get; set; }
        public string beneficiaryInstituteLockin { get; set; }
        public string lockinType { get; set; }
        public string accountTypeDescription { get; set; }
        public string paymentStatus { get; set; }
        public string paymentTransactionTypeDescription { get; set; }
        public string chargeBack { get; set; }
        public string salesReference { get; set; }
        /// <summary>
        /// salesTransactionType is a plain string, present here and in the credit details but not
        /// in the debit detail.
        /// </summary>
        public string salesTransactionType { get; set; }
        public string transactionDate { get; set; }
        /// <summary>
        /// Sale time uses the credit details' name, transactionTime, rather than the debit name.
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
        public string receiptTypeDescription { get; set; }
        /// <summary>
        /// These amounts are strings, so sums against the decimal credit and debit amounts need
        /// parsing first.
        /// </summary>
        public string grossAmount { get; set; }
        public string discountAmount { get; set; }
        /// <summary>
        /// Because the amounts are strings, an unset value stays null rather than zero. Missing and
        /// zero amounts can therefore be told apart here, unlike in the decimal details.
        /// </summary>
        public string netAmount { get; set; }
        public string feeModeAmount { get; set; }
        public string feeModeNetAmount { get; set; }
        /// <summary>
        /// recordNumber is text like the other identifiers, so parse it before comparing positions
        /// as numbers.
        /// </summary>
        public string recordNumber { get; set; }
    }
}

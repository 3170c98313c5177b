/*
 * Carries one detail record of a movement between accounts, held in the intraCountReceipt list of
 * FiservResumoOperacoesEntreContasV760. Apart from the coded fields, every value is kept as a raw
 * string, so dates, counts and numbers are not parsed or validated here.
 */
using FileHelpers;
using MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V760;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V760.Pagamento
{
    public class FiservDetalhamentoMovimentoEntreContasV760
    {
        public string recordType { get; set; }
        /// <summary>
        /// Each CodigoDescricaoFiservV760 field is followed by a separate string description
        /// property; the two are set independently, and nothing here keeps them consistent.
        /// </summary>
        public CodigoDescricaoFiservV760 cardScheme { get; set; }
        public string cardSchemeDescription { get; set; }
        public string cardSchemeProduct { get; set; }
        public string paymentDate { get; set; }
        public string clientCode { get; set; }
        public string centralizingClientCode { get; set; }
        public string salesSummaryNumber { get; set; }
        /// <summary>
        /// Counts and numbers held as text need a conversion before any numeric comparison or sum.
        /// </summary>
        public string quantityOfSales { get; set; }
        public string accountNumber { get; set; }
        public string recordDate { get; set; }
        public string valueDate { get; set; }
        public CodigoDescricaoFiservV760 paymentType { get; set; }
        public string paymentTypeDescription { get; set; }
        public string transactionDescription { get; set; }
        public CodigoDescricaoFiservV760 transactionType { get; set; }
        public string transactionTypeDescription { get; set; }
        public string financeSummaryNumber { get; set; }
        public CodigoDescricaoFiservV760 paymentTransactionType { get; set; }
        public string paymentTransactionTypeDescription { get; set; }
        public CodigoDescricaoFiservV760 accountType { get; set; }
        public string accountTypeDescription { get; set; }
        public string paymentStatus { get; set; }
        public string transactionDate { get; set; }
        public string salesReceiptTimeTrans { get; set; }
        public string salesReceiptNumber { get; set; }
        public string clientControlNumber { get; set; }
        public string installmentNumber { get; set; }
        public string recordNumber { get; set; }
    }
}

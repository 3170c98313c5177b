/*
 * Plain data holder for one credit payment order summary and the sale details under it, kept by
 * the file root in creditFinanceSummary.
 */
using System.Collections.Generic;
using FileHelpers;
using MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V760;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V760.Pagamento
{
    /// <summary>
    /// Summary of a credit payment order, owning its details in creditFinanceReceipt; the summary
    /// amount is a decimal.
    /// </summary>
    public class FiservResumoOrdemPagamentoCreditoV760
    {
        public string recordType { get; set; }
        public CodigoDescricaoFiservV760 cardScheme { get; set; }
        public string cardSchemeDescription { get; set; }
        public string paymentDate { get; set; }
        public string clientCode { get; set; }
        public string centralizingClientCode { get; set; }
        public string paymentInstructionNumber { get; set; }
        /// <summary>
        /// This is a decimal here but a string in the installment summary, so code handling both
        /// summaries cannot share one amount type.
        /// </summary>
        public decimal paymentAmount { get; set; }
        public string paymentAmountField { get; set; }
        public string bank { get; set; }
        public string agency { get; set; }
        public CodigoDescricaoFiservV760 accountType { get; set; }
        public string accountTypeDescription { get; set; }
        public string accountNumber { get; set; }
        public string transactionGenerationDate { get; set; }
        public string quantityOfSales { get; set; }
        public string recordNumber { get; set; }
        /// <summary>
        /// This stays null until assigned, and nothing here checks that the details' netAmount
        /// values add up to paymentAmount.
        /// </summary>
        public List<FiservDetalhamentoOrdemPagamentoCreditoV760> creditFinanceReceipt { get; set; }
    }
}

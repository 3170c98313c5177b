/*
 * Carries a debit payment order summary, collected in debitFinanceSummary of
 * ArquivoFiservPagamentoV760, with its detail records in the nested debitFinanceReceipt list.
 */
using System.Collections.Generic;
using FileHelpers;
using MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V760;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V760.Pagamento
{
    public class FiservResumoOrdemPagamentoDebitoV760
    {
        public string recordType { get; set; }
        public CodigoDescricaoFiservV760 cardScheme { get; set; }
        public string cardSchemeDescription { get; set; }
        public string paymentDate { get; set; }
        public string clientCode { get; set; }
        public string centralizingClientCode { get; set; }
        public string paymentInstructionNumber { get; set; }
        /// <summary>
        /// Each of the three amounts is stored twice, as a string Field and as a decimal. The
        /// decimal defaults to 0 when unset, and nothing keeps the pair in step, so whatever
        /// populates the object must set both.
        /// </summary>
        public string paymentAmountField { get; set; }
        public decimal paymentAmount { get; set; }
        public string bank { get; set; }
        public string agency { get; set; }
        public CodigoDescricaoFiservV760 accountType { get; set; }
        public string accountTypeDescription { get; set; }
        public string accountNumber { get; set; }
        public string transactionGenerationDate { get; set; }
        public string quantityOfSales { get; set; }
        public string cashBackAmountField { get; set; }
        public decimal cashBackAmount { get; set; }
        public string reverseInterchangeField { get; set; }
        public decimal reverseInterchange { get; set; }
        public string recordNumber { get; set; }
        /// <summary>
        /// The class leaves this list null, so consumers must check it before iterating.
        /// </summary>
        public List<FiservDetalhamentoOrdemPagamentoDebitoV760> debitFinanceReceipt { get; set; }
    }
}

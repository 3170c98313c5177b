/*
 * Carries a summary of operations between accounts, collected in intraCountSummary of
 * ArquivoFiservPagamentoV760, with its detail records in the nested intraCountReceipt list.
 */
using System.Collections.Generic;
using FileHelpers;
using MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V760;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V760.Pagamento
{
    public class FiservResumoOperacoesEntreContasV760
    {
        public string recordType { get; set; }
        public CodigoDescricaoFiservV760 cardScheme { get; set; }
        public string cardSchemeDescription { get; set; }
        public string cardSchemeProduct { get; set; }
        public string paymentDate { get; set; }
        public string clientCode { get; set; }
        public string centralizingClientCode { get; set; }
        public string financeSummaryNumber { get; set; }
        public CodigoDescricaoFiservV760 receiptType { get; set; }
        public string receiptTypeDescription { get; set; }
        /// <summary>
        /// paymentAmount and paymentAmountField are both strings here, unlike the debit summary,
        /// where the amount is a decimal.
        /// </summary>
        public string paymentAmount { get; set; }
        public string paymentAmountField { get; set; }
        public string paymentDescription { get; set; }
        public string recordNumber { get; set; }
        /// <summary>
        /// The class never creates this list, so it stays null until assigned, even when the
        /// summary has no details.
        /// </summary>
        public List<FiservDetalhamentoMovimentoEntreContasV760> intraCountReceipt { get; set; }
    }
}

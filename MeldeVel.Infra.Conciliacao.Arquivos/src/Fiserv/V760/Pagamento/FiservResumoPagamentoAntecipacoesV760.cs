/*
 * Carries a payment summary for advancements, collected in financeSummaryAdvancement of
 * ArquivoFiservPagamentoV760, with detail records in financeReceiptAdvancement. Unlike the other
 * summaries, it identifies the receiver by nationalRegistration and by separate bank, branch and
 * account digit fields instead of clientCode.
 */
using System.Collections.Generic;
using FileHelpers;
using MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V760;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V760.Pagamento
{
    public class FiservResumoPagamentoAntecipacoesV760
    {
        public string recordType { get; set; }
        public string nationalRegistration { get; set; }
        public string paymentId { get; set; }
        public string paymentDate { get; set; }
        /// <summary>
        /// Values, rates and deadlines are kept only as Field strings; this type has no decimal
        /// form of them.
        /// </summary>
        public string paymentValueField { get; set; }
        public string discountValueField { get; set; }
        public string paymentArrangement { get; set; }
        public string bankCode { get; set; }
        public string branch { get; set; }
        public string branchDigit { get; set; }
        public string account { get; set; }
        public string accountDigit { get; set; }
        public string currency { get; set; }
        public string averageDeadlineField { get; set; }
        public string antecipationNominalRateField { get; set; }
        public string recordNumber { get; set; }
        /// <summary>
        /// The class leaves this list null until it is assigned.
        /// </summary>
        public List<FiservDetalhamentoPagamentoAntecipacoesV760> financeReceiptAdvancement { get; set; }
    }
}

/*
 * Plain data holder for one advanced receivable, kept in the advance summary's
 * financeReceiptAdvancement list.
 */
using FileHelpers;
using MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V760;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V760.Pagamento
{
    /// <summary>
    /// One advanced receivable. Original date, receivable value and discount are all strings.
    /// </summary>
    public class FiservDetalhamentoPagamentoAntecipacoesV760
    {
        public string recordType { get; set; }
        public string nationalRegistration { get; set; }
        public string originalPaymentDate { get; set; }
        /// <summary>
        /// These values are text, so summing them against the advances trailer's totals needs
        /// parsing, and an unset value is null rather than zero.
        /// </summary>
        public string receivableValue { get; set; }
        public string discountValue { get; set; }
        public string receivableId { get; set; }
        public string accreditationName { get; set; }
        public string accreditationNationalRegistration { get; set; }
        public string recordNumber { get; set; }
    }
}

/*
 * Carries one advancement trailer record, collected in financeAdvancementFileTrailer of
 * ArquivoFiservPagamentoV760. Its two totals are strings, so checking them against the summaries'
 * Field values requires parsing.
 */
using FileHelpers;
using MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V760;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V760.Pagamento
{
    public class FiservTrailerAntecipacoesV760
    {
        public string recordType { get; set; }
        public string processingDate { get; set; }
        public string nationalRegistration { get; set; }
        public string assignment { get; set; }
        public string totalPaymentValueField { get; set; }
        public string totalDiscountValueField { get; set; }
        public string recordNumber { get; set; }
    }
}

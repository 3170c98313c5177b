/*
 * Carries the totals of a V760 sales trailer: a count plus gross, discount and net amounts, each
 * as a value and a companion Field string, all kept as unparsed text.
 */
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V760
{
    public class TrailerVendasFiservV760
    {
        public string quantity { get; set; }
        public string grossAmountField { get; set; }
        public string grossAmount { get; set; }
        public string discountAmountField { get; set; }
        public string discountAmount { get; set; }
        public string netAmountField { get; set; }
        public string netAmount { get; set; }
    }
}

using System.Collections.Generic;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.Stripe.V10.Retornos
{
    /// <summary>
    /// A list of payouts; names match the JSON fields.
    /// </summary>
    public class RetornoTransacaoPagamentoStripeV10
    {
        public List<DataPagamento> data { get; set; }

        public bool has_more { get; set; }
    }
}

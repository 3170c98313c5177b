using System.Collections.Generic;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.Stripe.V10.Retornos
{
    /// <summary>
    /// A list of invoices; names match the JSON fields.
    /// </summary>
    public class RetornoTransacaoVendaStripeV10
    {
        public List<DataVenda> data { get; set; }

        public bool has_more { get; set; }
    }
}

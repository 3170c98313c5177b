using System.Collections.Generic;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.Stripe.V10.Retornos
{
    /// <summary>
    /// A list of transfers; names match the JSON fields.
    /// </summary>
    public class RetornoTransacaoTransferenciaStripeV10
    {
        public List<DataTransferencia> data { get; set; }

        public bool has_more { get; set; }
    }
}

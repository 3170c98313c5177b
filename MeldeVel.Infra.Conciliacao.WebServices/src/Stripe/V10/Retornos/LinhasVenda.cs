using System.Collections.Generic;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.Stripe.V10.Retornos
{
    /// <summary>
    /// The lines of an invoice and their count.
    /// </summary>
    public class LinhasVenda
    {
        public int total_count { get; set; }

        public List<LinhaVenda> data { get; set; }
    }
}

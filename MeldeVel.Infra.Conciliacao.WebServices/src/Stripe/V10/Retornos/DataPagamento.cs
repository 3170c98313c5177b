namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.Stripe.V10.Retornos
{
    /// <summary>
    /// One payout; the date is a Unix time and the amount is in cents.
    /// </summary>
    public class DataPagamento
    {
        public string id { get; set; }

        public string status { get; set; }

        public long created { get; set; }

        public string destination { get; set; }

        public long amount { get; set; }

        public string source_type { get; set; }
    }
}

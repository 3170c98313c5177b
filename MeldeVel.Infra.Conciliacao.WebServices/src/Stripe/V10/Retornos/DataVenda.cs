namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.Stripe.V10.Retornos
{
    /// <summary>
    /// One invoice. Dates are Unix times and amounts are in cents; tax stays as text, since it may
    /// be absent.
    /// </summary>
    public class DataVenda
    {
        public string id { get; set; }

        public string customer { get; set; }

        public string default_payment_method { get; set; }

        public string status { get; set; }

        public long created { get; set; }

        public long due_date { get; set; }

        public long total { get; set; }

        public long total_excluding_tax { get; set; }

        public string tax { get; set; }

        public LinhasVenda lines { get; set; }
    }
}

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.Stripe.V10.Retornos
{
    /// <summary>
    /// One transfer; the date is a Unix time and the amount is in cents.
    /// </summary>
    public class DataTransferencia
    {
        public string id { get; set; }

        public long created { get; set; }

        public string destination { get; set; }

        public long amount { get; set; }

        public string source_type { get; set; }
    }
}

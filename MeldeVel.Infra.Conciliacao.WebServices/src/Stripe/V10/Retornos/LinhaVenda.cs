namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.Stripe.V10.Retornos
{
    /// <summary>
    /// One invoice line; amounts are in cents and the due date is a Unix time, zero when absent.
    /// </summary>
    public class LinhaVenda
    {
        public string id { get; set; }

        public string number { get; set; }

        public long amount_excluding_tax { get; set; }

        public long due_date { get; set; }
    }
}

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.Stripe.V10.Retornos
{
    /// <summary>
    /// The four answers of one run, gathered by the reader: invoices created on the day, invoices
    /// due
    /// on the day, transfers and payouts.
    /// </summary>
    public class RetornoTransacaoStripeV10
    {
        public RetornoTransacaoVendaStripeV10 RetornoTransacaoVendaCreated { get; set; }

        public RetornoTransacaoVendaStripeV10 RetornoTransacaoVendaDueDate { get; set; }

        public RetornoTransacaoTransferenciaStripeV10 RetornoTransacaoTransferencia { get; set; }

        public RetornoTransacaoPagamentoStripeV10 RetornoTransacaoPagamento { get; set; }
    }
}

/*
 * Receives the reply to a payment-link query: the link's total, status and URL, and the payments
 * made on it, each with its transactions and customer.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.Justa.ApiLinkPagamento.Retornos
{
    public class RetornoSucessoConsultaJustaLinkPagamento
    {
        public string checkoutId { get; set; }
        public string expirationDate { get; set; }
        /// <summary>
        /// The total arrives as a decimal, while a transaction's value below is kept as text, so
        /// amounts are handled in two forms.
        /// </summary>
        public decimal totalValue { get; set; }
        public string status { get; set; }
        public string url { get; set; }
        /// <summary>
        /// The installment and payment counts are strings and need parsing before any comparison.
        /// </summary>
        public string maxInstallments { get; set; }
        public List<string> paymentOptions { get; set; }
        public string maxPayments { get; set; }
        public string currentPayments { get; set; }
        /// <summary>
        /// Each payment carries its own paid amount, status and customer, so a link can hold
        /// several payments.
        /// </summary>
        public List<PagamentoLinkJusta> payments { get; set; }
        public string order { get; set; }
    }

    public class PagamentoLinkJusta
    {
        public string id { get; set; }
        public decimal payedValue { get; set; }
        public string status { get; set; }
        public string completionDateTime { get; set; }
        public List<TransactionsLinkJusta> transactions { get; set; }
        public RetornoCustomerJustaLinkPagamento customer { get; set; }
    }

    /// <summary>
    /// One transaction within a payment; every field, its value included, is kept as text.
    /// </summary>
    public class TransactionsLinkJusta
    {
        public string id { get; set; }
        public string localCode { get; set; }
        public string status { get; set; }
        public string installments { get; set; }
        public string value { get; set; }
        public string dateTime { get; set; }
    }
}

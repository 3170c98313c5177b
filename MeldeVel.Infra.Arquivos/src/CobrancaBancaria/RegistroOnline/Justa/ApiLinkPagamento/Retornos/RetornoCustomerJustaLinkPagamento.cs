/*
 * Holds the customer and address that Justa payment-link replies return, nested inside both the
 * creation reply and each payment of a query reply.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.Justa.ApiLinkPagamento.Retornos
{
    public class RetornoCustomerJustaLinkPagamento
    {
        public string name { get; set; }
        public string phone { get; set; }
        public string email { get; set; }
        public string legalDocument { get; set; }
        /// <summary>
        /// The address is a nested object, so a reply without one leaves this null.
        /// </summary>
        public RetornoAddressJustaLinkPagamento address { get; set; }
    }

    /// <summary>
    /// Holds the customer's postal address fields, all kept as text as received.
    /// </summary>
    public class RetornoAddressJustaLinkPagamento
    {
        public string type { get; set; }
        public string street { get; set; }
        public string number { get; set; }
        public string complement { get; set; }
        public string district { get; set; }
        public string zipCode { get; set; }
        public string city { get; set; }
        public string state { get; set; }
        public string country { get; set; }
    }
}

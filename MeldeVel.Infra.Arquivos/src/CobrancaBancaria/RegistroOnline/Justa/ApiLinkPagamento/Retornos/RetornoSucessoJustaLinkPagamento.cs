/*
 * Receives the reply to creating a payment link: its checkout id, full and short links, and
 * customer.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.Justa.ApiLinkPagamento.Retornos
{
    public class RetornoSucessoJustaLinkPagamento
    {
        public string checkoutId { get; set; }
        public string accessLink { get; set; }
        public string shortLink { get; set; }
        public RetornoCustomerJustaLinkPagamento customer { get; set; }
    }
}

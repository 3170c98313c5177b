/*
 * Maps Portuguese constant names to the English status codes of payment links, so comparisons use
 * one spelling, for example Pago.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.Justa.ApiLinkPagamento
{
    public class StatusLinkPagamento
    {
        public const string Pago = "PAYED"; 
        public const string Pendente = "PENDING"; 
        public const string Expirado = "EXPIRED"; 
        public const string Cancelado = "CANCELED"; 
        public const string Processando = "PROCESSING"; 
        public const string Bloqueado = "BLOCKED"; 
    }
}

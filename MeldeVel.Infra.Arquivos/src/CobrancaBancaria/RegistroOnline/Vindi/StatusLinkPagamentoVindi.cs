/*
 * String constants for the statuses a payment link can carry, used for comparing status text. The
 * type holds no state, so its constructor does nothing.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.Vindi
{
    public class StatusLinkPagamentoVindi
    {
        public StatusLinkPagamentoVindi() { }
        public const string Pago = "paid";
        public const string Pendente = "pending";
        public const string Agendado = "scheduled ";        
        public const string Cancelado = "canceled";
        public const string Revisao = "review";
        public const string Rejeitado = "charge_rejected";

    }
}

/*
 * Integer codes for adjustment direction; RetornoPagoV107 treats only 1 as credit.
 */
namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Pago.V107
{
    public class TipoDeAjustePago107
    {
        public const int TipoDeAjusteCredito = 1;
        public const int TipoDeAjusteDebito = 2;
    }
}

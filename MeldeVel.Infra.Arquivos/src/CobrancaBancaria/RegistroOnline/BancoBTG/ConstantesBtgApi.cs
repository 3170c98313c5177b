/*
 * Holds the space-separated OAuth scope string listing the BTG permissions for slips, PIX cash-in,
 * payments, accounts and collections.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBTG
{
    public class ConstantesBtgApi
    {
        public const string Escopo =
            "openid empresas.btgpactual.com/bank-slips empresas.btgpactual.com/pix-cash-in empresas.btgpactual.com/payments empresas.btgpactual.com/accounts.readonly brn:btg:empresas:banking:collections";
    }
}

/*
 * Holds the space-separated OAuth scope list requested from the bank's API, covering slips, Pix,
 * payments and read-only accounts.
 */
namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis.BancoBtg
{
    public class ConstantesBtgApi
    {
        public const string Escopo = "openid empresas.btgpactual.com/bank-slips empresas.btgpactual.com/pix-cash-in empresas.btgpactual.com/payments empresas.btgpactual.com/accounts.readonly";
    }
}

/*
 * FEBRABAN tax codes with sparse values; 16 to 27 equal the same-named tax members of
 * EnumFormaDePagamentoBancoPadraoConsolidado.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.Febraban
{
    public enum EnumTributoFebraban
    {
        /// <summary>
        /// Value 1 here has no tax counterpart in that enum.
        /// </summary>
        TributoFgts = 1,
        TributoDarfNormal = 16,
        TributoGps = 17,
        TributoDarfSimples = 18,
        TributoIptu = 19,
        TributoDarj = 21,
        TributoIpva = 25,
        TributoLicenciamento = 26,
        TributoDpvat = 27,
        TributoGareSpIcms = 22,
        TributoGareSpDr = 23,
        TributoGareSpItcmd = 24
    }
}

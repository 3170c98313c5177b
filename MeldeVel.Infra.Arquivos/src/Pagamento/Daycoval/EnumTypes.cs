/*
 * Tax kinds for Daycoval payments, and a two-value flag for whether the bank validates given
 * information.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.Daycoval
{
    public enum EnumTributoDaycoval
    {
        TributoFgts = 1,
        TributoDarfNormal = 2,
        TributoDarfSimples = 3,
        TributoDarj = 4,
        TributoGareSpIcms = 5
    }

    public enum TipoDeInformacaoDaycoval
    {
        EmpresaBancoNaoValida = 1,
        BancoValidaInformacao = 2
    }
}

/*
 * Sofisa tax kinds numbered 1 to 5, unlike Sicredi's form-based numbers, plus who validates the
 * information.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.Sofisa
{
    public enum EnumTributoSofisa
    {
        TributoFgts = 1,
        TributoDarfNormal = 2,
        TributoDarfSimples = 3,
        TributoDarj = 4,
        TributoGareSpIcms = 5
    }

    public enum TipoDeInformacaoSofisa
    {
        EmpresaBancoNaoValida = 1,
        BancoValidaInformacao = 2
    }
}

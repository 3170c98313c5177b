/*
 * Sicredi tax kinds, reusing the EnumFormaDePagamentoSicredi numbers for all members but FGTS,
 * which is 1; also whether the company or the bank validates the information (1 or 2).
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.Sicredi.Enumeradores
{
    public enum EnumTributoSicredi
    {
        TributoFgts = 1,
        TributoDarfNormal = 16,
        TributoDarfSimples = 18,
        TributoGps = 17,
        TributoDarj = 21,
        TributoIpva = 25,
        TributoLicenciamento = 26,
        TributoDpvat = 27,
        TributoGareSpIcms = 22,
        TributoGareSpDr = 23,
        TributoGareSpItcmd = 24,
        TributoIptu = 19
    }

    public enum TipoDeInformacaoSicredi
    {
        EmpresaBancoNaoValida = 1,

        BancoValidaInformacao = 2
    }
}

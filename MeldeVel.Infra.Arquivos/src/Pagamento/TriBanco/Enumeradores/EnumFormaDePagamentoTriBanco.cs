/*
 * Tribanco payment-form codes, with the type spelled Tribanco; the numbers and names are the same
 * as in EnumFormaDePagamentoSicredi, except that no Pix forms (45, 47) are listed.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.TriBanco.Enumeradores
{
    public enum EnumFormaDePagamentoTribanco
    {
        CreditoEmContaCorrente = 1,
        ChequePagamentoAdministrativo = 2,
        DocTed = 3,
        CartaoSalario = 4,
        CreditoEmContaPoupanca = 5,
        /// <summary>
        /// OpDisposicao is 10, as in Sicredi; numbers 6 to 9 have no member here.
        /// </summary>
        OpDisposicao = 10,
        PagamentoDeContasETributosComCodigoDeBarras = 11,
        TributoDarfNormal = 16,
        TributoGps = 17,
        TributoDarfSimples = 18,
        TributoIptuPrefeituras = 19,
        PagamentoComAutenticacao = 20,
        TributoDarj = 21,
        TributoGareSpIcms = 22,
        TributoGareSpDr = 23,
        TributoGareSpItcmd = 24,
        TributoIpva = 25,
        TributoLicenciamento = 26,
        TributoDpvat = 27,
        LiquidacaoTituloProprioBanco = 30,
        PagamentoDeTitulosDeOutrosBancos = 31,
        ExtratoDeContaCorrente = 40,
        TedOutraTitularidade = 41,
        TedMesmaTitularidade = 43,
        TedParaTransferenciaDeConta = 44,
        /// <summary>
        /// After 44 the list jumps to 50, so a Pix number such as 45 cast to this type has no named
        /// member, and ToString prints it as the number.
        /// </summary>
        DebitoEmContaCorrente = 50,
        ExtratoParaGestaoDeCaixa = 70,
        DepositoJudicialEmContaCorrente = 71,
        DepositoJudicialEmPoupanca = 72,
        ExtratoDeContaInvestimento = 73,
        CadastroDeFavorecidos = 99
    }
}

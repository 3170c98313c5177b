/*
 * Consolidated payment method codes shared across banks, with sparse explicit values;
 * NaoConfigurada is zero, so an unset field reads as not configured.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.Enums
{
    public enum EnumFormaDePagamentoBancoPadraoConsolidado
    {
        NaoConfigurada = 0,
        CreditoEmContaCorrenteSalario = 1,
        ChequeMesmaTitularidade = 2,
        DocTed = 3,
        /// <summary>
        /// Value 4 is skipped, and this identifier contains a cedilla, so code matching member
        /// names as text must use the exact spelling.
        /// </summary>
        CreditoEmContaPoupança = 5,
        CreditoEmContaCorrenteDeMesmaTitularidade = 6,
        TributosComCodigoDeBarras = 11,
        OutrosTributosComCodigoDeBarras = 12,
        TributoDarfNormal = 16,
        TributoGps = 17,
        TributoDarfSimples = 18,
        TributoIptUPrefeituras = 19,
        TributoGru = 20,
        TributoDarj = 21,
        TributoGareSpIcms = 22,
        TributoGareSpDr = 23,
        TributoGareSpItCmd = 24,
        TributoIpva = 25,
        TributoLicenciamento = 26,
        TributoDpvat = 27,
        LiquidacaoTitulosDoProprioBanco = 30,
        PagamentoDeTitulosDeOutrosBancos = 31,
        TedOutraTitularidade = 41,
        TedMesmaTitularidade = 43,
        PixTransferenciaProprioBanco = 45,
        PixTransferenciaOutroBanco = 46,
        PixQrCodeProprioBanco = 47,
        PixQrCodeOutroBanco = 48,
        /// <summary>
        /// Value 44 is declared after 48, so reading the list top to bottom does not give value
        /// order.
        /// </summary>
        TedParaTransferenciaDeContaInvestimento = 44,
        TributoGnre = 90,
        TributoGrrf = 91,
        TributoGrde = 92,
        TributoFgtsGfip = 93,
        MultaDeTransito = 98,
        PagamentoConcessionaria = 99,
        /// <summary>
        /// Stored on the slip and sent as PagamentoDeTitulosDeOutrosBancos.
        /// </summary>
        PagamentoConvencionalEntreBancos = 100,
        /// <summary>
        /// Outros, at 101, is the highest value.
        /// </summary>
        Outros = 101
    }
}

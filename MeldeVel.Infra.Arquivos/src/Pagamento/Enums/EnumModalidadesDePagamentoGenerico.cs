/*
 * Bank-neutral payment modalities: values 0 to 31 are contiguous, then the Pix members jump to 45
 * to 48 and judicial deposits to 71 and 72.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.Enums
{
    public enum EnumModalidadesDePagamentoGenerico
    {
        CreditoEmContaCorrente = 0,
        CreditoEmContaPoupanca = 1,
        ChequeDeOrdemDePagamento = 2,
        DocCompe = 3,
        TedCip = 4,
        TedStr = 5,
        TituloBancarioProprioBanco = 6,
        TituloBancarioTerceiros = 7,
        Dda = 8,
        Gps = 9,
        DarfNormal = 10,
        DarfSimples = 11,
        DareIcmsSp = 12,
        TributosComCodigoDeBarras = 13,
        ChequePagamentoAdministrativo = 14,
        /// <summary>
        /// This identifier contains accented letters, so name-based lookups must match it exactly.
        /// </summary>
        OrdemDePagamentoADisposição = 15,
        OrdemDePagamentoDeAcerto = 16,
        PagamentoDeConcessionarias = 17,
        IptuIssOutrosTributosMunicipais = 18,
        Darj = 19,
        Gare = 20,
        Ipva = 21,
        Dpvat = 22,
        NotaFiscal = 23,
        Fgts = 24,
        CartaoSalario = 25,
        PagamentoDeTributosSemCodigoDeBarrasEFgts = 26,
        Ispb = 27,
        Gnre = 28,
        CreditoEmContaRealTime = 29,
        Gru = 30,
        ArrecadacaoFebraban = 31,
        /// <summary>
        /// Pix values 45 to 48 equal the same-named Pix members of
        /// EnumFormaDePagamentoBancoPadraoConsolidado, so a cast between the two enums keeps those
        /// four intact.
        /// </summary>
        PixTransferenciaProprioBanco = 45,
        PixTransferenciaOutroBanco = 46,
        PixQrCodeProprioBanco = 47,
        PixQrCodeOutroBanco = 48,
        DepositoJudicialEmContaCorrente = 71,
        DepositoJudicialEmPoupanca = 72
    }
}

/*
 * Numbers Safra CNAB 400 payment forms for taxes and utility bills, with utility accounts set
 * apart at 99, and the movement kinds from inclusion (1) to cancellation (6).
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.Safra.Cnab400.Enumeradores
{
    public enum EnumFormaDePagamentoCnab400
    {
        Gps = 1,

        Darf = 2,

        DarfSimples = 3,

        GareDrSP = 4,

        GareIcmsSP = 5,

        TributoFederalCodigoBarras = 6,

        DareSP = 7,

        Fgts = 8,

        GareIcmsImportacaoSP = 9,

        TributoMunicipal = 10,

        ContaDeConcessionaria = 99
    }

    public enum EnumTiposDeMovimentosCnab400
    {
        Inclusao = 1,
        Autorizacao = 2,
        Bloqueio = 3,
        Exclusao = 4,
        Alteracao = 5,
        Cancelamento = 6
    }
}

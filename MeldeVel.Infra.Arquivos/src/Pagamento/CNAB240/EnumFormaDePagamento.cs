namespace MeldeVel.Infra.Arquivos.Pagamento.CNAB240
{
    /// <summary>
    /// Form of launch (forma de lançamento) of the CNAB 240 lot header; the integer value is what
    /// the file carries. Several names stand for the same code, as each bank's layout names it
    /// (PagamentoDocCompe and PagamentoDocCompe2 are the Safra 400 names of the two boleto forms, "COB").
    /// </summary>
    public enum EnumFormaDePagamento
    {
        CreditoEmContaCorrente = 1,
        CreditoEmContaCorrenteDoProprioBanco = 1,
        CreditoEmContaCorrenteEmOutrasInstituições = 1,
        ChequePagamentoAdministrativo = 2,
        TransferenciasOutrosBancos = 3,
        CreditoEmContaPoupanca = 5,
        TransferenciaContaPoupancaDoMesmoTitular = 5,
        CreditoEmContaCorrenteDoMesmoTitular = 6,
        CreditoEmContaCorrenteDeMesmaTitularidade = 6,
        DocD = 7,
        OrdemDePagamento = 10,
        OrdemPagamento = 10,
        PagamentoDeContasETributosComCodigoDeBarras = 11,
        PagamentoDeConcessionarias = 13,
        DarfNormal = 16,
        Gps = 17,
        DarfSimples = 18,
        IptuIssOutrosTributosMunicipais = 19,
        Darj = 21,
        Gare = 22,
        Ipva = 23,
        Dpvat = 24,
        LiquidacaoDeTitulosEmCarteiraDeCobrançaProprioBanco = 30,
        PagamentoDocCompe = 30,
        LiquidacaoDeTitulosDeOutrosBancos = 31,
        PagamentoDocCompe2 = 31,
        NotaFiscal = 32,
        Fgts = 35,
        Ted = 41,
        TedOutroTitular = 41,
        TransferenciaDentroTitularidade = 41,
        TedAudin = 43,
        TedMesmoTitutlar = 43,
        TransferenciaOutraTitularidade = 43,
        PixTransferencia = 45,
        PixTransferenciaOutroBanco = 46,
        PixQrCode = 47,
        GnreETributosComCodigoDeBarras = 91
    }
}

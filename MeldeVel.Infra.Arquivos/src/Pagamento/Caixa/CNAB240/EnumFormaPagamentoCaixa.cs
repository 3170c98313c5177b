namespace MeldeVel.Infra.Arquivos.Pagamento.Caixa.CNAB240
{
    /// <summary>
    /// Forma de lançamento do header de lote da Caixa. The integer value is what is written in the
    /// two positions of the field.
    /// </summary>
    public enum EnumFormaPagamentoCaixa
    {
        CreditoEmContaCorrente = 1,
        ChequePagamentoAdministrativo = 2,
        Doc = 3,
        CreditoEmContaPoupanca = 5,
        OpDisposicao = 10,
        PagamentoDeContasETributosComCodigoDeBarras = 11,
        PagamentoConsessionarias = 13,
        TributoDarfNormal = 16,
        TributoGps = 17,
        LiquidacaoDeTitulosDoProprioBanco = 30,
        LiquidacaoDeTitulosDeOutrosBancos = 31,
        Ted = 41,
        PixTransferencia = 45,
        PixQrCodeDinamico = 47,
        PagamentoGuiaDepositoJudicial = 72
    }
}

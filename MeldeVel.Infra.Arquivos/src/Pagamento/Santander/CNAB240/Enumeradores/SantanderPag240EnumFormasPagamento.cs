/*
 * Santander CNAB 240 payment-form codes covering account credits, TED/DOC, tax guides, slip
 * settlement and Pix; numbers are sparse, so casting an unlisted number such as 4 still yields a
 * value, but Enum.IsDefined reports false.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.Santander.CNAB240.Enumeradores
{
    public enum SantanderPag240EnumFormasPagamento
    {
        CreditoEmContaCorrenteDoProprioBanco = 1,
        ChequePagamentoAdministrativo = 2,
        TransferenciasOutrosBancosTedDoc = 3,
        CreditoEmContaPoupanca = 5,
        OrdemDePagamento = 10,
        PagamentoDeConcessionariasETributosComBarras = 11,
        DarfNormal = 16,
        Gps = 17,
        DarfSimples = 18,
        GareIcmsSp = 22,
        GareSpDr = 23,
        GareSpItcmd = 24,
        LiquidacaoDeTitulosEmCarteiraDeCobrançaProprioBanco = 30,
        LiquidacaoDeTitulosDeOutrosBancos = 31,

        PixTransferencia = 45,
        PixQrCode = 47
    }
}

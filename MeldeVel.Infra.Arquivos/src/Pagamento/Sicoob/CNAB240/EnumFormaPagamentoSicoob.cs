/*
 * Sicoob CNAB 240 payment forms; TED is 41 and same-holder TED is 43, while Pix is 45 by transfer
 * and 47 by dynamic QR code.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.Sicoob.CNAB240
{
    public enum EnumFormaPagamentoSicoob
    {
        CreditoEmContaCorrente = 1,
        Doc = 3,
        CreditoEmContaPoupanca = 5,
        OrdemDePagamento = 10,
        PagamentoDeContasETributosComCodigoDeBarras = 11,
        TributoDarfNormal = 16,
        TributoGps = 17,
        TributoDarfSimples = 18,
        LiquidacaoDeTitulosDoProprioBanco = 30,
        LiquidacaoDeTitulosDeOutrosBancos = 31,
        Ted = 41,
        TedMesmaTitularidade = 43,
        PixTransferencia = 45,
        PixQRCodeDinamico = 47,
    }
}

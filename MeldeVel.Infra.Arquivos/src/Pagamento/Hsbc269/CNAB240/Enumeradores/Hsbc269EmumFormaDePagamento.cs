/*
 * Payment method codes for the 269 variant; sparse values up to 47, with Pix transfer at 45 and
 * Pix QR code at 47.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.Hsbc269.CNAB240.Enumeradores
{
    public enum Hsbc269EmumFormaDePagamento
    {
        CreditoEmContaCorrenteDoProprioBanco = 1,
        TransferenciasOutrosBancos = 3,
        PagamentoDeContasETributosComCodigoDeBarras = 11,
        PagamentoDarfDoNormalSemCodigoDeBarras = 16,
        GpsSemCodigoDeBarras = 17,
        LiquidacaoDeTitulosEmCarteiraDeCobrançaProprioBanco = 30,
        LiquidacaoDeTitulosDeOutrosBancos = 31,
        TedOutraTitularidade = 41,
        TedMesmaTitularidade = 43,
        PixTransferencia = 45,
        PixQrCode = 47
    }
}

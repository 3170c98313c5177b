/*
 * Kinds of payment made through online bank APIs, contiguous 0 to 7, with Portuguese Description
 * labels for display; NaoInformado is zero and the default.
 */
using System.ComponentModel;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis
{
    public enum EnumTipoPagamentoOnline
    {
        [Description("Não Informado")]
        NaoInformado = 0,
        [Description("Transferência Pix")]
        TransferenciaPix = 1,
        [Description("Pagamento PIX QrCode")]
        PagamentoPixQrCode = 2,
        [Description("Pagamento Transferencia")]
        PagamentoTransferencia = 3,
        [Description("Pagamento Ted")]
        PagamentoTed = 4,
        [Description("Pagamento Boleto")]
        PagamentoBoleto = 5,
        [Description("Pagamento Boleto Arrecadação")]
        PagamentoArrecadacao = 6,
        [Description("Tributo sem Código de Barras")]
        PagamentoTributoSemCodigoDeBarras = 7
    }
}

/*
 * Sicredi service types; slips and Pix QR codes share code 3.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.Sicredi.Enumeradores
{
    public enum EnumTipoDeServicoSicredi
    {
        BloquetoEletronicoOuPixQrCode = 3,

        PagamentoFornecedor = 20,

        PagamentoDeContaETributos = 22,

        PagamentoDeSalario = 30
    }
}

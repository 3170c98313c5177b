/*
 * Payment means for remittance files; NaoConfigurado is zero, so unset fields read as
 * unconfigured.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.Enums
{
    public enum TiposDeMeioPagamentoRemessa
    {
        NaoConfigurado = 0,
        Boleto = 1,
        Transferencia = 2,
        BoletoDeArrecadacao = 3,
        TributoSemCodigoDeBarras = 4,
        TransferenciaEntreContas = 5
    }
}

/*
 * Sicoob collection webhook status; only receipt or write-off, 7, is named.
 */
namespace MeldeVel.Infra.Arquivos.WebHook.Cobrancas.Sicoob.Cobranca
{
    public enum StatusBoletoSicoobWebHookCobranca
    {
        RecebimentoBaixa = 7
    }
}

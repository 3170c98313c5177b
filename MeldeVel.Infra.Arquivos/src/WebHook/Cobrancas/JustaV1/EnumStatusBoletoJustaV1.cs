/*
 * Justa V1 webhook slip outcome: approved (0, the default) or refused (1).
 */
namespace MeldeVel.Infra.Arquivos.WebHook.Cobrancas.JustaV1
{
    public enum EnumStatusBoletoJustaV1
    {
        Aprovado = 0,
        Recusado = 1,
    }
}

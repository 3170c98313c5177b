using MeldeVel.Infra.Arquivos.WebHook.Cobrancas.Sicoob.Cobranca;

namespace MeldeVel.Infra.Arquivos.WebHook.Cobrancas.Sicredi.Cobranca
{
    /// <summary>
    /// The Sicredi notices come through the same relay as the Sicoob ones (GET to read, PUT to
    /// mark as read, no authentication), so the Sicoob communicator does the work.
    /// </summary>
    public class IntegracaoWebHookCobrancaSicrediComunicadorV1 : IntegracaoWebHookCobrancaSicoobComunicadorV3
    {
    }
}

/*
 * Webhook kinds: not set (0, the default), collection, payment or inbound, each with a Description
 * text.
 */
using System.ComponentModel;

namespace MeldeVel.Infra.Arquivos.WebHook.Enums
{
    public enum TipoWebHookEnum
    {
        [Description("Não Informado")]
        NaoInformado = 0,
        [Description("Cobrança")]
        Cobranca = 1,
        [Description("Pagamento")]
        Pagamento = 2,

        [Description("Inbound")]
        Inbound = 3
    }
}

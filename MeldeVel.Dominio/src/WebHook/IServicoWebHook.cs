using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.WebHook;
using MeldeVel.Infra.Arquivos.WebHook.Enums;

namespace MeldeVel.Dominio.WebHook
{
    /// <summary>
    /// The webhook integrations offered, by type and by bank.
    /// </summary>
    public interface IServicoWebHook
    {
        List<IIntegracaoWebHookApi> ObterTodos(TipoWebHookEnum tipoWebHook);
        List<IIntegracaoWebHookApi> ObterTodosPor(string bancoCodigo, TipoWebHookEnum tipoWebHook);
        IIntegracaoWebHookApi ObterPor(string codigoApi, TipoWebHookEnum tipoWebHook);
    }
}

/*
 * Looks up VAN online API integrations from the infrastructure layer: all of them, those for one
 * bank code, or a single one by API code.
 */
using MeldeVel.Infra.Arquivos.VansOnlinePorApi;
using System.Collections.Generic;

namespace MeldeVel.Dominio.IntegracaosVanOnline.Layouts
{
    public interface IServicoApiDeIntegracaoVanOnline
    {
        List<IIntegracaoVanOnlineApi> ObterTodos();
        List<IIntegracaoVanOnlineApi> ObterTodosPor(string bancoCodigo);
        IIntegracaoVanOnlineApi ObterPor(string codigoApi);
    }
}

using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Arquivos.VansOnlinePorApi;

namespace MeldeVel.Dominio.IntegracaosVanOnline.Layouts
{
    /// <summary>
    /// Read-only access to the VAN integration APIs; every query asks IntegracaoVanOnlineApis for
    /// the full list and filters it in memory.
    /// </summary>
    public class ServicoApiDeIntegracaoVanOnline : IServicoApiDeIntegracaoVanOnline
    {
        private readonly IntegracaoVanOnlineApis _integracaoVanOnlineApis;

        public ServicoApiDeIntegracaoVanOnline(IntegracaoVanOnlineApis integracaoVanOnlineApis)
        {
            _integracaoVanOnlineApis = integracaoVanOnlineApis;
        }

        public List<IIntegracaoVanOnlineApi> ObterTodos()
        {
            return _integracaoVanOnlineApis.ObterTodasAsApis();
        }

        /// <summary>
        /// Exact, case-sensitive match on the bank code; an unknown code gives an empty list.
        /// </summary>
        public List<IIntegracaoVanOnlineApi> ObterTodosPor(string bancoCodigo)
        {
            return _integracaoVanOnlineApis.ObterTodasAsApis().Where(x => x.BancoCodigo == bancoCodigo).ToList();
        }

        /// <summary>
        /// Null when no API has this code; if codes repeat, the first listed wins.
        /// </summary>
        public IIntegracaoVanOnlineApi ObterPor(string codigoApi)
        {
            return _integracaoVanOnlineApis.ObterTodasAsApis().FirstOrDefault(x => x.CodigoApi == codigoApi);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.VansOnlinePorApi
{
    /// <summary>
    /// The VANs' APIs that have an integration class in this assembly.
    /// </summary>
    public class IntegracaoVanOnlineApis
    {
        /// <summary>
        /// Makes one instance of each direct subclass of BaseIntegracaoVanOnline, so each needs a
        /// public parameterless constructor.
        /// </summary>
        public List<BaseIntegracaoVanOnline> ObterTodosOsProcessamentos()
        {
            return typeof(BaseIntegracaoVanOnline).Assembly.GetTypes()
                .Where(t => t.BaseType == typeof(BaseIntegracaoVanOnline) && !t.IsAbstract)
                .Select(t => (BaseIntegracaoVanOnline)Activator.CreateInstance(t))
                .ToList();
        }

        public List<IIntegracaoVanOnlineApi> ObterTodasAsApis()
        {
            return ObterTodosOsProcessamentos().Select(p => p.IntegracaoVanOnlineApi).ToList();
        }
    }
}

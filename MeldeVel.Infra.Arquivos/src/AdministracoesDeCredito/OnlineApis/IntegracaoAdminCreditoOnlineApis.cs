using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.OnlineApis
{
    /// <summary>
    /// The credit bureaus' online APIs that have a query class in this assembly.
    /// </summary>
    public class IntegracaoAdminCreditoOnlineApis
    {
        /// <summary>
        /// Makes one instance of each direct subclass of BaseAdminCreditoOnline, so each needs a
        /// public parameterless constructor.
        /// </summary>
        public List<BaseAdminCreditoOnline> ObterTodosOsProcessamentos()
        {
            return typeof(BaseAdminCreditoOnline).Assembly.GetTypes()
                .Where(t => t.BaseType == typeof(BaseAdminCreditoOnline) && !t.IsAbstract)
                .Select(t => (BaseAdminCreditoOnline)Activator.CreateInstance(t))
                .ToList();
        }

        public List<IIntegracaoAdminCreditoOnlineApi> ObterTodasAsApis()
        {
            return ObterTodosOsProcessamentos().Select(p => p.IntegracaoAdminCreditoOnlineApi).ToList();
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.WebHook
{
    /// <summary>
    /// The banks' webhook APIs that have a reader class in this assembly.
    /// </summary>
    public class IntegracaoWebHookApis
    {
        /// <summary>
        /// Makes one instance of each direct subclass of BaseIntegracaoWebHook, so each needs a
        /// public parameterless constructor.
        /// </summary>
        public List<BaseIntegracaoWebHook> ObterTodosOsProcessamentos()
        {
            return typeof(BaseIntegracaoWebHook).Assembly.GetTypes()
                .Where(t => t.BaseType == typeof(BaseIntegracaoWebHook) && !t.IsAbstract)
                .Select(t => (BaseIntegracaoWebHook)Activator.CreateInstance(t))
                .ToList();
        }

        public List<IIntegracaoWebHookApi> ObterTodasAsApis()
        {
            return ObterTodosOsProcessamentos().Select(p => p.IntegracaoWebHookApi).ToList();
        }
    }
}

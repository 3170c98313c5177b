using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.Pagamento.DDAs.DdaOnlinePorApis
{
    /// <summary>
    /// The banks' DDA APIs that have a query class in this assembly.
    /// </summary>
    public class DdaOnlineApis
    {
        /// <summary>
        /// Makes one instance of each direct subclass of BaseDdaOnline, so each needs a public
        /// parameterless constructor.
        /// </summary>
        public List<BaseDdaOnline> ObterTodosOsProcessamentos()
        {
            return typeof(BaseDdaOnline).Assembly.GetTypes()
                .Where(t => t.BaseType == typeof(BaseDdaOnline) && !t.IsAbstract)
                .Select(t => (BaseDdaOnline)Activator.CreateInstance(t))
                .ToList();
        }

        public List<IDdaOnlineApi> ObterTodasAsApis()
        {
            return ObterTodosOsProcessamentos().Select(p => p.DdaOnlineApi).ToList();
        }
    }
}

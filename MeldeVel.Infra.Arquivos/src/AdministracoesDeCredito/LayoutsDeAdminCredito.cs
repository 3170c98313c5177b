using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito
{
    /// <summary>
    /// Lists every credit-bureau layout of this assembly, once per layout code.
    /// </summary>
    public class LayoutsDeAdminCredito
    {
        /// <summary>
        /// Each layout class needs a public parameterless constructor.
        /// </summary>
        public List<ILayoutDeAdminCredito> ObterTodosOsLayouts()
        {
            return typeof(ILayoutDeAdminCredito).Assembly.GetTypes()
                .Where(t => typeof(ILayoutDeAdminCredito).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface)
                .Select(t => (ILayoutDeAdminCredito)Activator.CreateInstance(t))
                .GroupBy(l => l.CodigoDoLayout)
                .Select(g => g.First())
                .ToList();
        }
    }
}

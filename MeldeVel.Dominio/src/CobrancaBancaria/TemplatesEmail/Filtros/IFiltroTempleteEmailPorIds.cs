/*
 * A template filter that also carries the list of template ids to match.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail.Filtros
{
    public interface IFiltroTempleteEmailPorIds : IFiltroTemplateEmail
    {
        List<int> TemplateIds { get; set; }
    }
}

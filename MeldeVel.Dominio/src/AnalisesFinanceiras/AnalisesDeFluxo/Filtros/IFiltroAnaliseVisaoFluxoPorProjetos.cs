using System.Collections.Generic;

namespace MeldeVel.Dominio.AnalisesFinanceiras.AnalisesDeFluxo.Filtros
{
    /// <summary>
    /// Lines of the given projects.
    /// </summary>
    public interface IFiltroAnaliseVisaoFluxoPorProjetos : IFiltroAnaliseVisaoFluxo
    {
        List<string> ProjetoCodigos { get; set; }
    }
}

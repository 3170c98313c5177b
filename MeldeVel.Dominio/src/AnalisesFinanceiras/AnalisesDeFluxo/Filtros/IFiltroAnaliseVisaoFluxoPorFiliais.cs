using System.Collections.Generic;

namespace MeldeVel.Dominio.AnalisesFinanceiras.AnalisesDeFluxo.Filtros
{
    /// <summary>
    /// Lines of the given branches.
    /// </summary>
    public interface IFiltroAnaliseVisaoFluxoPorFiliais : IFiltroAnaliseVisaoFluxo
    {
        List<int> FilialIds { get; set; }
    }
}

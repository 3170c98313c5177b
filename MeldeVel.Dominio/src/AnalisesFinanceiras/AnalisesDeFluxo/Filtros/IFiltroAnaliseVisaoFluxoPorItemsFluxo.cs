using System.Collections.Generic;

namespace MeldeVel.Dominio.AnalisesFinanceiras.AnalisesDeFluxo.Filtros
{
    /// <summary>
    /// Lines of the given cash-flow items.
    /// </summary>
    public interface IFiltroAnaliseVisaoFluxoPorItemsFluxo : IFiltroAnaliseVisaoFluxo
    {
        List<int> ItemsFluxoIds { get; set; }
    }
}

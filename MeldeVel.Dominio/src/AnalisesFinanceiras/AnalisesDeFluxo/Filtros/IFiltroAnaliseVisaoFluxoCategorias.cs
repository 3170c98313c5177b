using System.Collections.Generic;

namespace MeldeVel.Dominio.AnalisesFinanceiras.AnalisesDeFluxo.Filtros
{
    /// <summary>
    /// Lines of the given financial categories.
    /// </summary>
    public interface IFiltroAnaliseVisaoFluxoCategorias : IFiltroAnaliseVisaoFluxo
    {
        List<string> CategoriasId { get; set; }
    }
}

using System.Collections.Generic;

namespace MeldeVel.Dominio.AnalisesFinanceiras.AnalisesDeFluxo.Filtros
{
    /// <summary>
    /// Lines whose boleto has one of the given statuses.
    /// </summary>
    public interface IFiltroAnaliseVisaoFluxoPorStatusBoleto : IFiltroAnaliseVisaoFluxo
    {
        List<int> StatusIds { get; set; }
    }
}

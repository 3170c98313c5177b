using System.Collections.Generic;

namespace MeldeVel.Dominio.AnalisesFinanceiras.AnalisesDeFluxo.Filtros
{
    /// <summary>
    /// Lines of the given SAP document types.
    /// </summary>
    public interface IFiltroAnaliseVisaoFluxoTiposDocumento : IFiltroAnaliseVisaoFluxo
    {
        List<int> TiposDocumento { get; set; }
    }
}

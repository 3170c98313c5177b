/*
 * Holds the document types for a flow-view analysis, starting as an empty list rather than null.
 */
using MeldeVel.Dominio.AnalisesFinanceiras.AnalisesDeFluxo.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AnalisesFinanceiras.AnalisesDeFluxo.Filtros;

public class FiltroAnaliseVisaoFluxoTiposDocumento : IFiltroAnaliseVisaoFluxoTiposDocumento
{
    public List<int> TiposDocumento { get; set; } = [];
}

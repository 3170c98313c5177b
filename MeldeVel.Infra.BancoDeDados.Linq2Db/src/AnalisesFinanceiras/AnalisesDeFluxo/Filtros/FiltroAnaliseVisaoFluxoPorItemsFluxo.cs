/*
 * Holds the flow item ids the flow-analysis view filters by, starting as an empty list.
 */
using MeldeVel.Dominio.AnalisesFinanceiras.AnalisesDeFluxo.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AnalisesFinanceiras.AnalisesDeFluxo.Filtros;

public class FiltroAnaliseVisaoFluxoPorItemsFluxo : IFiltroAnaliseVisaoFluxoPorItemsFluxo
{
    public List<int> ItemsFluxoIds { get; set; } = [];
}

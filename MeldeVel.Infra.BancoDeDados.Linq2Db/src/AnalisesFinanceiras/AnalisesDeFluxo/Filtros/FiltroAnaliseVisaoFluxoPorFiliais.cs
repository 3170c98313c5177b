/*
 * Holds the branch ids the flow-analysis view filters by, starting as an empty list.
 */
using MeldeVel.Dominio.AnalisesFinanceiras.AnalisesDeFluxo.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AnalisesFinanceiras.AnalisesDeFluxo.Filtros;

public class FiltroAnaliseVisaoFluxoPorFiliais : IFiltroAnaliseVisaoFluxoPorFiliais
{
    public List<int> FilialIds { get; set; } = [];
}

/*
 * Holds the accounting accounts the flow-analysis view filters by, starting as an empty list.
 */
using MeldeVel.Dominio.AnalisesFinanceiras.AnalisesDeFluxo.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AnalisesFinanceiras.AnalisesDeFluxo.Filtros;

public class FiltroAnaliseVisaoFluxoPorContaCaixa : IFiltroAnaliseVisaoFluxoPorContaCaixa
{
    public List<string> ContasContabil { get; set; } = [];
}

/*
 * Holds the boleto status ids the flow-analysis view filters by, starting as an empty list.
 */
using MeldeVel.Dominio.AnalisesFinanceiras.AnalisesDeFluxo.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AnalisesFinanceiras.AnalisesDeFluxo.Filtros;

public class FiltroAnaliseVisaoFluxoPorStatusBoleto : IFiltroAnaliseVisaoFluxoPorStatusBoleto
{
    public List<int> StatusIds { get; set; } = [];
}

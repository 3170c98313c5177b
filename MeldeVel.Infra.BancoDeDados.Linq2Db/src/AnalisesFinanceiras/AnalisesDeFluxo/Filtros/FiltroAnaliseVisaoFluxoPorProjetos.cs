/*
 * Holds the project codes the flow-analysis view filters by, starting as an empty list.
 */
using MeldeVel.Dominio.AnalisesFinanceiras.AnalisesDeFluxo.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AnalisesFinanceiras.AnalisesDeFluxo.Filtros;

public class FiltroAnaliseVisaoFluxoPorProjetos : IFiltroAnaliseVisaoFluxoPorProjetos
{
    public List<string> ProjetoCodigos { get; set; } = [];
}

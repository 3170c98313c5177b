/*
 * Holds the boleto situation ids the flow-analysis view filters by, starting as an empty list.
 */
using MeldeVel.Dominio.AnalisesFinanceiras.AnalisesDeFluxo.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AnalisesFinanceiras.AnalisesDeFluxo.Filtros;

public class FiltroAnaliseVisaoFluxoPorSituacaoBoleto : IFiltroAnaliseVisaoFluxoPorSituacaoBoleto
{
    public List<int> SituacaoBoletoIds { get; set; } = [];
}

/*
 * Holds the category ids for the flow-analysis view filter, starting as an empty list.
 */
using MeldeVel.Dominio.AnalisesFinanceiras.AnalisesDeFluxo.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AnalisesFinanceiras.AnalisesDeFluxo.Filtros;

public class FiltroAnaliseVisaoFluxoCategorias : IFiltroAnaliseVisaoFluxoCategorias
{
    public List<string> CategoriasId { get; set; } = [];
}

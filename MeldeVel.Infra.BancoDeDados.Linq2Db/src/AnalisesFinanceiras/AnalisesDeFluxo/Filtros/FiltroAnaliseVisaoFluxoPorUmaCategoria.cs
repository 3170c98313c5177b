/*
 * Holds the financial category by which a flow-view analysis is narrowed to one category; data
 * only.
 */
using MeldeVel.Dominio.AnalisesFinanceiras.AnalisesDeFluxo.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AnalisesFinanceiras.AnalisesDeFluxo.Filtros;

public class FiltroAnaliseVisaoFluxoPorUmaCategoria : IFiltroAnaliseVisaoFluxoPorUmaCategoria
{
    public string CategoriaFinanceira { get; set; }
}

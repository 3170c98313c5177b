/*
 * Holds an optional start and end date for the flow-analysis period; either may stay null when
 * unset.
 */
using MeldeVel.Dominio.AnalisesFinanceiras.AnalisesDeFluxo.Filtros;
using MeldeVel.Dominio.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AnalisesFinanceiras.AnalisesDeFluxo.Filtros;

public class FiltroAnaliseVisaoFluxoPorPeriodo : IFiltroAnaliseVisaoFluxoPorPeriodo
{
    public DateTime? DataDeInicio { get; set; }
    public DateTime? DataDeTermino { get; set; }
}

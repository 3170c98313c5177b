/*
 * Holds the flow type for the flow-analysis view as an int, 0 until set.
 */
using MeldeVel.Dominio.AnalisesFinanceiras.AnalisesDeFluxo.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AnalisesFinanceiras.AnalisesDeFluxo.Filtros;

public class FiltroAnaliseVisaoFluxoPorTipoFluxo : IFiltroAnaliseVisaoFluxoPorTipoFluxo
{
    public int TipoFluxo { get; set; }
}

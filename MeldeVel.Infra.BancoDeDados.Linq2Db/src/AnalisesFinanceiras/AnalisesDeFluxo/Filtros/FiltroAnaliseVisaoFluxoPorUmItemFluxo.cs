/*
 * Holds the single cash-flow item number by which a flow-view analysis is filtered; data only, no
 * logic.
 */
using MeldeVel.Dominio.AnalisesFinanceiras.AnalisesDeFluxo.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AnalisesFinanceiras.AnalisesDeFluxo.Filtros;

public class FiltroAnaliseVisaoFluxoPorUmItemFluxo : IFiltroAnaliseVisaoFluxoPorUmItemFluxo
{
    public int ItemFluxo { get; set; }
}

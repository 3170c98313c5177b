/*
 * Holds the branch id by which a flow-view analysis is narrowed to one branch; data only.
 */
using MeldeVel.Dominio.AnalisesFinanceiras.AnalisesDeFluxo.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AnalisesFinanceiras.AnalisesDeFluxo.Filtros;

public class FiltroAnaliseVisaoFluxoPorUmaFilial : IFiltroAnaliseVisaoFluxoPorUmaFilial
{
    public int FilialId { get; set; }
}

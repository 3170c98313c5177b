/*
 * Holds the partner code by which a flow-view analysis is narrowed to one partner; data only, no
 * logic.
 */
using MeldeVel.Dominio.AnalisesFinanceiras.AnalisesDeFluxo.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AnalisesFinanceiras.AnalisesDeFluxo.Filtros;

public class FiltroAnaliseVisaoFluxoPorUmParceiro : IFiltroAnaliseVisaoFluxoPorUmParceiro
{
    public string ParceiroCodigo { get; set; }
}

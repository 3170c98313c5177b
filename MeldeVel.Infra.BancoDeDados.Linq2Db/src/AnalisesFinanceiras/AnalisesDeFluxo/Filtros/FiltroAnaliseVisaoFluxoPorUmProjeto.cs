/*
 * Holds the project by which a flow-view analysis is narrowed to one project; data only.
 */
using MeldeVel.Dominio.AnalisesFinanceiras.AnalisesDeFluxo.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AnalisesFinanceiras.AnalisesDeFluxo.Filtros;

public class FiltroAnaliseVisaoFluxoPorUmProjeto : IFiltroAnaliseVisaoFluxoPorUmProjeto
{
    public string Projeto { get; set; }
}

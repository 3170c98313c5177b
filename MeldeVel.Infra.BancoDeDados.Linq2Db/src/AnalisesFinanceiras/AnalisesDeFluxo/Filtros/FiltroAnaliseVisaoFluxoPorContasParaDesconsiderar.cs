/*
 * Holds the accounts the flow-analysis view leaves out, starting as an empty list rather than
 * null.
 */
using MeldeVel.Dominio.AnalisesFinanceiras.AnalisesDeFluxo.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AnalisesFinanceiras.AnalisesDeFluxo.Filtros;

public class FiltroAnaliseVisaoFluxoPorContasParaDesconsiderar : IFiltroAnaliseVisaoFluxoPorContasParaDesconsiderar
{
    public List<string> ContasParaDesconsiderar { get; set; } = [];
}

/*
 * Holds the transaction account by which a flow-view analysis is narrowed to one account; data
 * only.
 */
using MeldeVel.Dominio.AnalisesFinanceiras.AnalisesDeFluxo.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AnalisesFinanceiras.AnalisesDeFluxo.Filtros;

public class FiltroAnaliseVisaoFluxoPorUmaContaTransacao : IFiltroAnaliseVisaoFluxoPorUmaContaTransacao
{
    public string ContaTransacao { get; set; }
}

/*
 * Limits account balance rows to the listed branches by giving the query an expression that checks
 * each row's FilialId against FilialIds.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Sbo.SaldosContaContabil;
using MeldeVel.Dominio.Sbo.SaldosContaContabil.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.SaldosContaContabil.Filtros;

public class FiltroSaldoContaContabilPorFilial : IFiltroSaldoContaContabilPorFilial
{
    public List<int> FilialIds { get; set; } = [];

    /// <summary>
    /// The lambda reads the FilialIds property of this instance, so the list it holds when the
    /// query runs is the one used, not the list at build time.
    /// </summary>
    public Expression<Func<SaldoContaContabil, bool>> ObterExpressaoParaFiltro()
    {
        // As with the accounts, an empty list matches no row.
        return e => FilialIds.Contains(e.FilialId);
    }
}

/*
 * Builds a filter expression that keeps only balances whose cash-flow flag equals ContaCaixa; the
 * lambda captures the instance, so the property is read when the query is translated.
 */
using MeldeVel.Dominio.Sbo.SaldosContaContabil;
using MeldeVel.Dominio.Sbo.SaldosContaContabil.Filtros;
using System.Linq.Expressions;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.SaldosContaContabil.Filtros;

public class FiltroSaldoContaContabilPorContaCaixa : IFiltroSaldoContaContabil, IFiltroSaldoContaContabilPorContaCaixa
{
    public Expression<Func<SaldoContaContabil, bool>> ObterExpressaoParaFiltro()
    {
        return s => s.ContaCaixa == ContaCaixa;
    }

    public bool ContaCaixa { get; set; }
}

/*
 * Builds a filter expression that keeps balances whose account code appears in Contas, for the
 * repository to combine with other filters.
 */
using MeldeVel.Dominio.Sbo.SaldosContaContabil;
using MeldeVel.Dominio.Sbo.SaldosContaContabil.Filtros;
using System.Linq.Expressions;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.SaldosContaContabil.Filtros;

public class FiltroSaldoContaContabilPorContas : IFiltroSaldoContaContabil, IFiltroSaldoContaContabilPorContas
{
    public FiltroSaldoContaContabilPorContas()
    {
        // Starting empty means Contains matches nothing, so a filter left unfilled excludes every
        // balance.
        Contas = new List<string>();
    }

    public Expression<Func<SaldoContaContabil, bool>> ObterExpressaoParaFiltro()
    {
        return s => Contas.Contains(s.Conta);
    }

    public List<string> Contas { get; set; }
}

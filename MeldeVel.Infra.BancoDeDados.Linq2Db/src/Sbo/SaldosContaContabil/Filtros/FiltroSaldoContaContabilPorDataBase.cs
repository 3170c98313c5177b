/*
 * Builds a filter expression that keeps balances dated strictly before DataBase.
 */
using MeldeVel.Dominio.Sbo.SaldosContaContabil;
using MeldeVel.Dominio.Sbo.SaldosContaContabil.Filtros;
using System.Linq.Expressions;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.SaldosContaContabil.Filtros;

public class FiltroSaldoContaContabilPorDataBase : IFiltroSaldoContaContabil, IFiltroSaldoContaContabilPorDataBase
{
    public Expression<Func<SaldoContaContabil, bool>> ObterExpressaoParaFiltro()
    {
        // The comparison is strict, so a balance whose DataSaldo equals DataBase, time part
        // included, is left out.
        return s => s.DataSaldo < DataBase;
    }

    public DateTime DataBase { get; set; }
}

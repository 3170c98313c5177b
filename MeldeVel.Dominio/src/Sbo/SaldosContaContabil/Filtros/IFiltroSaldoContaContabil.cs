/*
 * Base contract of balance filters: each supplies a predicate expression over SaldoContaContabil.
 */
using System;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.Sbo.SaldosContaContabil.Filtros
{
    public interface IFiltroSaldoContaContabil
    {
        Expression<Func<SaldoContaContabil, bool>> ObterExpressaoParaFiltro();
    }
}

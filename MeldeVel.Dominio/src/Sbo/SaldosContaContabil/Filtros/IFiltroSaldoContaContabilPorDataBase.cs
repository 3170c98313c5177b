/*
 * Balance filter that carries a base date for its predicate.
 */
using System;

namespace MeldeVel.Dominio.Sbo.SaldosContaContabil.Filtros
{
    public interface IFiltroSaldoContaContabilPorDataBase : IFiltroSaldoContaContabil
    {
        DateTime DataBase { get; set; }
    }
}

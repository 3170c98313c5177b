/*
 * Contract that reads GL account balances given any number of filters, passed as params.
 */
using System.Collections.Generic;
using MeldeVel.Dominio.Sbo.SaldosContaContabil.Filtros;

namespace MeldeVel.Dominio.Sbo.SaldosContaContabil
{
    public interface ITodoOsSaldoContaContabil
    {
        List<SaldoContaContabil> ObterPor(params IFiltroSaldoContaContabil[] filtros);
    }
}

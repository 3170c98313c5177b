/*
 * Balance filter that carries a list of branch ids to match.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Sbo.SaldosContaContabil.Filtros
{
    public interface IFiltroSaldoContaContabilPorFilial : IFiltroSaldoContaContabil
    {
        List<int> FilialIds { get; set; }
    }
}

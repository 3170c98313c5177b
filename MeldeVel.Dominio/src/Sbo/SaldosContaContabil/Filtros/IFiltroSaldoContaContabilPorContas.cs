/*
 * Balance filter that carries a list of GL account codes to match.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Sbo.SaldosContaContabil.Filtros
{
    public interface IFiltroSaldoContaContabilPorContas : IFiltroSaldoContaContabil
    {
        List<string> Contas { get; set; }
    }
}

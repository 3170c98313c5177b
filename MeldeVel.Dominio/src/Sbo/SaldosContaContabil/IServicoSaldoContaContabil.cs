/*
 * Service contract that returns GL account balances for a single FiltroSaldoContaContabil object.
 */
using MeldeVel.Dominio.Sbo.SaldosContaContabil.Filtros;
using MeldeVel.Infra.Tipos.Extensoes;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.Sbo.SaldosContaContabil
{
    public interface IServicoSaldoContaContabil
    {
        List<SaldoContaContabil> ObterPor(FiltroSaldoContaContabil filtro);
    }
}

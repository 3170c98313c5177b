using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeDebitoCc.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.RetornosBancarios.RetornosDeDebitoCc.Filtros;

/// <summary>
/// Registered for the programs; its interface has no members yet, so neither has it.
/// </summary>
public class FiltroRetornoDeDebitoCcPorStatus : IFiltroRetornoDeDebitoCcPorStatus
{
}

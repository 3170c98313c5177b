using MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao.B1Bank;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ProcessosDeMigracao.B1Bank;

/// <summary>
/// Registered for the slips of the earlier add-on; nothing calls a member of its interface yet.
/// </summary>
public class TodosOsBoletoB1Bank : ITodosOsBoletoB1Bank
{
}

using MeldeVel.Dominio.ConciliacaoDeCartao.Equipamentos;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.Equipamentos;

/// <summary>
/// Registered for the card terminals; nothing calls a member of its interface yet.
/// </summary>
public class TodosOsEquipementoDeCartao : ITodosOsEquipementoDeCartao
{
}

/*
 * Empty class with no members, state or behavior.
 */
namespace MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

public class ContextoDoBancoDoSap
{
}

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Extencoes;

/// <summary>
/// Waits for a Service Layer call: the caller blocks until it ends, and its error reaches the
/// caller as thrown, not wrapped.
/// </summary>
public static class ExtensaoTask
{
    public static void Await(this Task tarefa) => tarefa.GetAwaiter().GetResult();
}

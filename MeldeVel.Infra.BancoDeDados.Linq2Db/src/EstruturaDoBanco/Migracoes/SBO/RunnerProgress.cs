namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO
{
    /// <summary>
    /// How many of the pending migrations have run so far.
    /// </summary>
    public class RunnerProgress
    {
        public int Current { get; set; }
        public int Total { get; set; }
    }
}

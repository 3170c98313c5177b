using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO
{
    /// <summary>
    /// The versions of the SBO migrations applied so far, kept in memory.
    /// </summary>
    public class VersionInfoSbo : IVersionInfoSbo
    {
        private readonly List<long> _versoesAplicadas = new List<long>();

        public void AddAppliedMigration(long migration) => _versoesAplicadas.Add(migration);

        public IEnumerable<long> AppliedMigrations() => _versoesAplicadas.OrderByDescending(versao => versao);

        public bool HasAppliedMigration(long migration) => _versoesAplicadas.Contains(migration);

        public long Latest() => AppliedMigrations().FirstOrDefault();
    }
}

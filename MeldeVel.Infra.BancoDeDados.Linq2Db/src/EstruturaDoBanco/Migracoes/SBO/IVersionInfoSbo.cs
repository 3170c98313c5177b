/*
 * Tracks applied SBO migration versions as long numbers: record one, list them, test one, or get
 * the latest.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO
{
    public interface IVersionInfoSbo
    {
        void AddAppliedMigration(long migration);
        IEnumerable<long> AppliedMigrations();
        bool HasAppliedMigration(long migration);
        long Latest();
    }
}

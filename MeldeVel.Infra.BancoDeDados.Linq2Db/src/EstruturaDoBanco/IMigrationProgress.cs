/*
 * Runs all migrations up or down on a supplied FluentMigrator MigrationRunner.
 */
using FluentMigrator.Runner;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco
{
    public interface IMigrationProgress
    {
        void MigrateUpAll(MigrationRunner runner);
        void MigrateDownAll(MigrationRunner runner);
    }
}

/*
 * FluentMigrator-based pre-migration runner: apply or roll back all migrations, check for pending
 * ones, or expose the runner.
 */
using FluentMigrator.Runner;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations
{
    public interface ITortaRiaCobrancaPreMigrationRunner
    {
        void MigrateUpAll();
        void MigrateDownAll();
        bool TherIsMigrationWithoutRun();
        MigrationRunner GetMigrationRunner();
    }
}

/*
 * FluentMigrator-based runner contract: apply or roll back all migrations, check for pending ones,
 * or expose the runner.
 */
using FluentMigrator.Runner;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca
{
    public interface IMeldeVelCobrancaMigrationRunner
    {
        void MigrateUpAll();
        void MigrateDownAll();
        bool TherIsMigrationWithoutRun();
        MigrationRunner GetMigrationRunner();
    }
}

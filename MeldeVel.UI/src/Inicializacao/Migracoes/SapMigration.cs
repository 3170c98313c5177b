/*
 * Runs the main and the cobrança migration runners up through IMigrationProgress, but only when at
 * least one of them reports migrations not yet run. The main runner always goes first. The
 * callback gets true both when nothing is pending and after both runs complete. An exception from
 * either run skips the callback and reaches the caller.
 */
using FluentMigrator.Runner;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;
using System;
namespace MeldeVel.UI.Inicializacao.Migracoes;

public class SapMigration
{
    private readonly IMeldeVelMigrationRunner _ecfMigrationRunner;
    private readonly IMeldeVelCobrancaMigrationRunner _meldeVelCobrancaMigrationRunner;
    private readonly IMigrationProgress _migrationProgress;


    public SapMigration(IMeldeVelMigrationRunner ecfMigrationRunner,
        IMeldeVelCobrancaMigrationRunner meldeVelCobrancaMigrationRunner, IMigrationProgress migrationProgress)
    {
        _ecfMigrationRunner = ecfMigrationRunner;
        _meldeVelCobrancaMigrationRunner = meldeVelCobrancaMigrationRunner;
        _migrationProgress = migrationProgress;
    }

    public void RunMigrationUp(Action<bool> runAfter)
    {
        // Short-circuits when neither runner has pending migrations, so MigrateUpAll is not called
        // at all.
        if (!_ecfMigrationRunner.TherIsMigrationWithoutRun() && !_meldeVelCobrancaMigrationRunner.TherIsMigrationWithoutRun())
        {
            runAfter(true);
            return;
        }

        var ecfMigrationRunner = _ecfMigrationRunner.GetMigrationRunner();
        // Each runner is fully migrated before the next one is obtained.
        _migrationProgress.MigrateUpAll(ecfMigrationRunner);
        var cobrancaMigrationRunner = _meldeVelCobrancaMigrationRunner.GetMigrationRunner();
        _migrationProgress.MigrateUpAll(cobrancaMigrationRunner);
        runAfter(true);
    }
}

/*
 * Runs FluentMigrator migrations up or down inside MigratorProgress.Run, which supplies a
 * BackgroundWorker. MigrateUpAll and MigrateDownAll both go through ExibirProgressoMigracoes. That
 * method loads the runner's migrations and keeps those not yet applied (up) or already applied
 * (down). ExecutarMigracoes then applies them one at a time while announcing progress. Errors are
 * shown in a message form, captured inside the worker delegate and rethrown to the caller once Run
 * returns.
 */
namespace MeldeVel.UI.Inicializacao.Migracoes;

using Dominio.Integridade;
using FluentMigrator;
using FluentMigrator.Infrastructure;
using FluentMigrator.Runner;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco;
using Nampula.DI;
using Nampula.UI;
using Nampula.UI.Helpers;
using SAPbobsCOM;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

internal class ExtensaoMigracoes : IMigrationProgress
{
    public void MigrateUpAll(MigrationRunner runner)
    {
        // Any exception from the worker delegate is kept in this local and thrown after
        // MigratorProgress.Run returns, so the caller sees the failure instead of it ending inside
        // the worker.
        Exception Exception = null;
        MigratorProgress.Run(worker =>
        {
            try
            {
                ExibirProgressoMigracoes(worker, runner, false);
            }
            catch (Exception ex)
            {
                Exception = ex;
            }
        });

        if (Exception != null)
            throw Exception;
    }

    /// <summary>
    /// Mirror of MigrateUpAll that takes already-applied migrations down, newest first.
    /// </summary>
    public void MigrateDownAll(MigrationRunner runner)
    {
        Exception Exception = null;
        MigratorProgress.Run(worker =>
        {
            try
            {
                ExibirProgressoMigracoes(worker, runner, true);
            }
            catch (Exception ex)
            {
                Exception = ex;
            }
        });

        if (Exception != null)
            throw Exception;
    }

    private void ExibirProgressoMigracoes(BackgroundWorker worker, MigrationRunner migrationRunner, bool down)
    {
        try
        {
            // Enables cancellation and progress reports on the worker handed in by
            // MigratorProgress.Run.
            worker.WorkerSupportsCancellation = true;
            worker.WorkerReportsProgress = true;
            // LoadMigrations returns a SortedList keyed by migration version, which the two
            // filters below rely on.
            var loadMigrations = migrationRunner.MigrationLoader.LoadMigrations();
            // Going down uses the loaded migrations that are already applied, newest first; going up
            // uses those not yet applied, in the SortedList order, which is ascending by version.
            var pendingMigrations =
                down ? MigracoesParaRemover(migrationRunner, loadMigrations).Reverse().ToList() :
                MigracoesParaExecutar(migrationRunner, loadMigrations).ToList();

            // Nothing is announced when no migration is pending. The check also keeps
            // pendingMigrations.First() in ExecutarMigracoes from failing on an empty list.
            if (pendingMigrations.Any())
                ExecutarMigracoes(worker, down, migrationRunner, pendingMigrations);
        }
        catch (Exception ex)
        {
            // The error is shown to the user here and then rethrown, so MigrateUpAll or
            // MigrateDownAll can pass it on.
            MessageExceptionForm.Show(ex);
            throw;
        }
    }

    private void ExecutarMigracoes(BackgroundWorker worker, bool down, MigrationRunner migrationRunner,
        List<KeyValuePair<long, IMigrationInfo>> pendingMigrations)
    {
        // Announces the first pending migration once before the loop, then once more for each
        // migration as it starts.
        Progresso.AnuncieProgressso(
            "Atualizando banco de dados", "... Iniciando processo ...",
            pendingMigrations.First(), pendingMigrations, worker);

        foreach (var migration in pendingMigrations)
        {
            // Cancellation is checked before each migration, so one already started finishes and
            // the rest stay pending for a later run.
            if (worker.CancellationPending)
            {
                break;
            }
            Progresso.AnuncieProgressso(
                "Atualizando banco de dados",
                $"Executando migration: {migration.Value.Version}",
                migration, pendingMigrations, worker);
            // The second argument makes FluentMigrator run each migration in its own transaction.
            if (down)
                migrationRunner.ApplyMigrationDown(migration.Value, true);
            else
                migrationRunner.ApplyMigrationUp(migration.Value, true);
        }
    }

    private IEnumerable<KeyValuePair<long, IMigrationInfo>> MigracoesParaRemover(MigrationRunner migrationRunner,
        SortedList<long, IMigrationInfo> loadMigrations)
    {
        // Checks each loaded version against the runner's version table.
        return loadMigrations.Where(migration =>
         migrationRunner.VersionLoader.VersionInfo.HasAppliedMigration(migration.Key));
    }

    private IEnumerable<KeyValuePair<long, IMigrationInfo>> MigracoesParaExecutar(MigrationRunner migrationRunner,
        SortedList<long, IMigrationInfo> loadMigrations)
    {
        return loadMigrations.Where(migration =>
            !migrationRunner.VersionLoader.VersionInfo.HasAppliedMigration(migration.Key));
    }
}

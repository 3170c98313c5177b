/*
 * Checks for pending SBO migrations and applies them, either all at once with a progress callback
 * or one IMigrationInfoSbo at a time.
 */
using System;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO
{
    public interface IMigrationRunnerSbo
    {
        bool TherIsMigrationWithoutRun();
        void MigrateUp(Action<RunnerProgress> runnProgresss, IAnnouncerSbo announcer);
        void Up(IMigrationInfoSbo migration, IAnnouncerSbo announcer);
    }
}

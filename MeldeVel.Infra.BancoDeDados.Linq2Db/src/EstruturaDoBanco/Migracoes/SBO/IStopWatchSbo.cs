/*
 * Timing contract: manual Start and Stop with ElapsedTime, or Time to measure one Action.
 */
using System;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO
{
    public interface IStopWatchSbo
    {
        void Start();
        void Stop();
        TimeSpan ElapsedTime();

        TimeSpan Time(Action action);
    }
}

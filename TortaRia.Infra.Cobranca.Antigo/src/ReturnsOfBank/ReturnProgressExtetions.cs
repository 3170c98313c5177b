/*
 * Helpers for BackgroundWorker progress. StepProgress packs the overall maximum and a formatted
 * message into a Tuple<int, string> user state, GetUserStatOrDefault reads that tuple back or
 * falls back to a default, and the cancellation check throws to stop the work.
 */
using System;

namespace TortaRia.Infra.Cobranca.Antigo.ReturnsOfBank
{
    public static class ReturnProgressExtetions
    {
        public static void StepProgress(this System.ComponentModel.BackgroundWorker worker, int percentage, int totalPercentage, string message, params object[] paramValues)
        {
            if (worker == null)
                return;

            // For example, StepProgress(w, 30, 100, "Linha {0}", 5) reports 30 with the state
            // (100, "Linha 5").
            worker.ReportProgress(
                percentage,
                new Tuple<int
                    , string>(totalPercentage, string.Format(message, paramValues)));

        }

        public static Tuple<int, string> GetUserStatOrDefault(this object userState, int defultMaximum = 100)
        {

            return userState as Tuple<int, string>
            ??
            new Tuple<int, string>(defultMaximum, "Não foi possível determinar o progresso");

        }

        public static void ThowIfTherIsCancelationPeding(this System.ComponentModel.BackgroundWorker worker)
        {
            if (worker == null)
                return;

            if (worker.CancellationPending)
                throw new Exception("Processo foi cancelado pelo usuário !");
        }

    }
}

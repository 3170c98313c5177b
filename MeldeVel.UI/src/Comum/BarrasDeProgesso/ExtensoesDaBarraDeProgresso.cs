
using System;
using System.ComponentModel;

namespace MeldeVel.UI.Comum.BarrasDeProgesso
{
    /// <summary>
    /// A worker's progress as the progress windows read it: the position, and as user state the
    /// total and the message.
    /// </summary>
    public static class ExtensoesDaBarraDeProgresso
    {
        public static void StepProgress(this BackgroundWorker worker, int posicao, int maximo, string mensagem)
        {
            if (worker == null || !worker.WorkerReportsProgress) return;
            worker.ReportProgress(posicao, Tuple.Create(maximo, mensagem));
        }

        /// <summary>
        /// The total and message a report carries; a report without them keeps the total given and
        /// shows its user state as the message.
        /// </summary>
        public static Tuple<int, string> GetUserStatOrDefault(object userState, int maximoPadrao)
        {
            return userState as Tuple<int, string> ?? Tuple.Create(maximoPadrao, userState?.ToString() ?? string.Empty);
        }
    }
}

// Stand-in for Nampula.UI (the add-on framework's screen layer, not served):
using System.Collections.Generic;
using System.ComponentModel;

namespace Nampula.UI.Helpers
{
    /// <summary>
    /// Reports a step of a list of steps to a background worker: the step's share of the list, with
    /// a title and a message for the progress window.
    /// </summary>
    public static class Progresso
    {
        public static void AnuncieProgressso<T>(string titulo, string mensagem, T item, List<T> itens, BackgroundWorker worker)
        {
            if (worker == null || !worker.WorkerReportsProgress) return;
            var posicao = itens.IndexOf(item);
            var percentual = itens.Count == 0 ? 0 : (posicao + 1) * 100 / itens.Count;
            worker.ReportProgress(percentual, new ProgressoInfo(titulo, mensagem));
        }
    }
}

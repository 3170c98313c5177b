// Stand-in for Nampula.UI (the add-on framework's screen layer, not served):
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Nampula.UI.Helpers;

namespace Nampula.UI
{
    /// <summary>
    /// Runs work on a background worker behind a modal progress window, and returns when it ends; an
    /// error of the work is thrown again here.
    /// </summary>
    public class MigratorProgress : System.Windows.Forms.Form
    {
        private readonly System.Windows.Forms.Label _message = new System.Windows.Forms.Label { Dock = DockStyle.Top, Height = 40 };
        private readonly System.Windows.Forms.ProgressBar _bar = new System.Windows.Forms.ProgressBar { Dock = DockStyle.Top };
        private readonly BackgroundWorker _worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
        private Exception _error;

        private MigratorProgress(Action<BackgroundWorker> work)
        {
            Text = "Aguarde...";
            Size = new Size(420, 130);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            ControlBox = false;
            Padding = new Padding(10);
            Controls.Add(_bar);
            Controls.Add(_message);
            _worker.DoWork += (sender, e) => work(_worker);
            _worker.ProgressChanged += (sender, e) =>
            {
                _bar.Value = Math.Max(0, Math.Min(100, e.ProgressPercentage));
                switch (e.UserState)
                {
                    case ProgressoInfo info:
                        Text = info.Titulo;
                        _message.Text = info.Mensagem;
                        break;
                    case Tuple<int, string> step:
                        _message.Text = step.Item2;
                        break;
                    case string text:
                        _message.Text = text;
                        break;
                }
            };
            _worker.RunWorkerCompleted += (sender, e) =>
            {
                _error = e.Error;
                Close();
            };
            Shown += (sender, e) => _worker.RunWorkerAsync();
        }

        public static void Run(Action<BackgroundWorker> work)
        {
            Exception error;
            using (var form = new MigratorProgress(work))
            {
                form.ShowDialog();
                error = form._error;
            }
            if (error != null) throw error;
        }
    }
}

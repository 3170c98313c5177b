/*
 * Starts a hidden explorer.exe when no process named explorer is running. One Process instance is
 * created at construction and shared by both methods, so FecharProcesso acts on whatever
 * IniciarExplorerSeNecessario set up.
 */
using System.Diagnostics;

namespace MeldeVel.UI.Comum
{
    public class AjudaExplorerWindwos
    {
        private Process Process { get; set; }

        public AjudaExplorerWindwos()
        {
            Process = new Process();
        }

        public void IniciarExplorerSeNecessario()
        {
            // Any running process named explorer counts, so the method returns without starting
            // anything.
            Process[] existingExplorer = Process.GetProcessesByName("explorer");
            if (existingExplorer.Length > 0)
                return;

            ProcessStartInfo processStartInfo = new ProcessStartInfo
            {
                WindowStyle = ProcessWindowStyle.Hidden,
                CreateNoWindow = false,
                UseShellExecute = true,
                FileName = "explorer.exe"
            };

            string systemDir = System.Environment.SystemDirectory;
            processStartInfo.Arguments = "/C start " + systemDir;
            Process.StartInfo = processStartInfo;

            Process.Start();
        }

        public void FecharProcesso()
        {
            // Close releases this component's handle on the process and does not end the started
            // explorer.
            Process.Close();
        }
    }
}

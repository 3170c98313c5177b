using System.ComponentModel;

namespace MeldeVel.Service;

/// <summary>
/// The loop that the Windows services run on their worker and the names their jobs share.
/// </summary>
public static class ProcessoDoServico
{
    /// <summary>
    /// Name, upper-cased, of the registered service parameter that limits the documents of a run.
    /// </summary>
    public static string NomeParametroLimiteDocumentoProcesso => "LimiteDocumentoProcesso".ToUpper();

    /// <summary>
    /// Port of the REST API when the registered service names none.
    /// </summary>
    public const string PortaPadraoApi = "8080";

    private const int EsperaEntreExecucoesEmMilissegundos = 1000;

    /// <summary>
    /// Calls the job over and over until the worker is asked to stop.
    /// </summary>
    public static void ExecutarInfinitamente(BackgroundWorker backgroundWorker, Action executar)
    {
        while (!backgroundWorker.CancellationPending)
        {
            executar();
            Thread.Sleep(EsperaEntreExecucoesEmMilissegundos);
        }
    }
}

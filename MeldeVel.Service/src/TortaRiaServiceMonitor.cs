/*
 * Runs the monitor as a Windows service. The constructor resolves the connection info, the log
 * processor and a LiteDB-backed logger, and binds a cancellable BackgroundWorker to
 * ExecutarMonitor. OnStart launches the worker, which passes itself and ReiniciarServicosComErro
 * to ProcessoDoServico.ExecutarInfinitamente. OnStop cancels through the same worker and waits for
 * it to finish. The restart routine takes the job list and restart-file names from Program and the
 * registered services from a LiteDB repository.
 */
using System.ComponentModel;
using System.IO;
using System.ServiceProcess;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.LogsServicos;
using MeldeVel.Service.Configuration;
using InventApp.Client.InfrasLiteDb;
using InventApp.Client.LiteDbLoggers;
using Microsoft.Extensions.Logging;

namespace MeldeVel.Service;

/// <summary>
/// Windows service that every other job depends on. It watches the restart files that a job
/// leaves next to the executable after an unexpected error and restarts the registered services
/// of that job.
/// </summary>
internal class TortaRiaServiceMonitor : ServiceBase
{
    /// <summary>
    /// Commando is the argument the registered services carry; the restart routine matches other
    /// definitions' Commando against each service's Arguments and leaves this definition out.
    /// </summary>
    public static readonly DefinicaoDeServico DefinicaoDeServico = new()
    {
        NomeDoServico = nameof(TortaRiaServiceMonitor),
        ClasseDoServico = typeof(TortaRiaServiceMonitor),
        Commando = "--monitor",
        NomeDeExibicao = "TortaRia [Monitor de Serviços]"
    };

    private readonly InventApp.Client.ServicesConnection.Service _servicoDeConexao;
    private readonly IServicoProcessamentoLogs _servicoProcessamentoLogs;
    private readonly BackgroundWorker _backgroundWorker = new() { WorkerSupportsCancellation = true };
    private readonly ILogger<TortaRiaServiceMonitor> _log;

    public TortaRiaServiceMonitor()
    {
        _servicoDeConexao = InjecaoDependenciaInfraServico.Resolve<IInformacoesAmbiente>(this).ServicoDeConexao;
        _servicoProcessamentoLogs = InjecaoDependenciaInfraServico.Resolve<IServicoProcessamentoLogs>(this);
        var todoOsEventoLogRepositorio = InjecaoDependenciaInfraServico.Resolve<RepositorioLiteDb<EventoLog>>(this);
        // Entries from Debug level upward go to the LiteDB event log repository.
        _log = LoggerFactory.Create(builder => builder.AddDbLiteProvider(todoOsEventoLogRepositorio, LogLevel.Debug))
            .CreateLogger<TortaRiaServiceMonitor>();
        // The service runs under NomeDoServico from the definition.
        ServiceName = DefinicaoDeServico.NomeDoServico;
        _backgroundWorker.DoWork += (_, _) => ExecutarMonitor();
    }

    protected override void OnStart(string[] args)
    {
        _log.LogInformation("Serviço " + _servicoDeConexao?.Name + " [INICIANDO]");
        _backgroundWorker.RunWorkerAsync();
        base.OnStart(args);
    }

    protected override void OnStop()
    {
        _log.LogInformation("Serviço " + _servicoDeConexao?.Name + " [PARANDO]");
        // CancelAsync only raises a request; the loop sleeps 200 ms at least once and polls until
        // the worker has left ExecutarMonitor, so stopping waits for the current pass.
        _backgroundWorker.CancelAsync();
        do
        {
            Thread.Sleep(200);
        } while (_backgroundWorker.IsBusy);

        base.OnStop();
    }

    private void ExecutarMonitor()
    {
        try
        {
            ProcessoDoServico.ExecutarInfinitamente(_backgroundWorker, ReiniciarServicosComErro);
        }
        catch (Exception ex)
        {
            // After an exception the worker ends; the error is logged and, when the log processor
            // resolved, also recorded under the monitor's name.
            var mensagemErro = $"Erro [{ex.Message}] ao executar o monitor [{_servicoDeConexao?.Name}]";
            _log.LogError(ex, mensagemErro);
            _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, ex, mensagemErro);
        }
    }

    /// <summary>
    /// For each job whose restart file exists, restarts the running services registered for it
    /// ("INV_" plus their Id) and removes the file.
    /// </summary>
    private void ReiniciarServicosComErro()
    {
        // The repository is resolved on every pass, so each pass reads the current registrations.
        var servicoRepositorio = InjecaoDependenciaInfraServico.Resolve<RepositorioLiteDb<InventApp.Client.ServicesConnection.Service>>(this);

        foreach (var definicao in Program.ListaDeServicos.Where(d => d != DefinicaoDeServico))
        {
            var arquivoDeReinicio = Program.ObterNomeDoArquivoDeReinicio(definicao.NomeDoServico);
            if (!File.Exists(arquivoDeReinicio))
                continue;

            _log.LogError($"Reiniciando os serviços [{definicao.NomeDeExibicao}]: {File.ReadAllText(arquivoDeReinicio)}");
            // The file is read for the log and deleted before any restart, so one restart file
            // triggers a single pass even if a restart below throws.
            File.Delete(arquivoDeReinicio);

            var servicos = servicoRepositorio.ObterQuery().Where(s => s.Arguments == definicao.Commando).ToList();
            foreach (var servico in servicos)
            {
                using var controle = new ServiceController($"INV_{servico.Id}");
                // Only running services are cycled; WaitForStatus throws if one has not stopped
                // within a minute, so Start is skipped for it along with the remaining services of
                // this pass.
                if (controle.Status != ServiceControllerStatus.Running)
                    continue;

                controle.Stop();
                controle.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromMinutes(1));
                controle.Start();
            }
        }
    }
}

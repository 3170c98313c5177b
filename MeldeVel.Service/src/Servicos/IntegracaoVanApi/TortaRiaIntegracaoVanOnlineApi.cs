/*
 * Runs as a Windows service whose background worker repeatedly asks whether it is time to run and,
 * when it is, starts a second copy of the current executable with the VAN-integration switch and
 * the connection id, blocking until that process exits. `_ultimaExecucao` carries the time of the
 * last finished launch from one cycle to the next. `ProcessarIntegracaoComVan` does the
 * integration work itself: it resolves the integration service and runs automatic return
 * processing, sending its messages through `ExibirEGravarLogDoServico`. `OnStart` starts the
 * worker, and `OnStop` requests cancellation and waits until the worker has finished.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.ServiceProcess;
using MeldeVel.Dominio;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.IntegracaosVanOnline;
using MeldeVel.Dominio.LogsServicos;
using MeldeVel.Service.Configuration;
using InventApp.Client.InfrasLiteDb;
using InventApp.Client.LiteDbLoggers;
using Microsoft.Extensions.Logging;

namespace MeldeVel.Service.Servicos.IntegracaoVanApi;

internal class TortaRiaIntegracaoVanOnlineApi : ServiceBase
{
    
    /// <summary>
    /// Registration data for this service: the command-line switch that selects it, its display
    /// name, and the monitor service it depends on, referenced by name.
    /// </summary>
    public static readonly DefinicaoDeServico DefinicaoDeServico = new()
    {
        NomeDoServico = nameof(TortaRiaIntegracaoVanOnlineApi),
        ClasseDoServico = typeof(TortaRiaIntegracaoVanOnlineApi),
        Commando = "--procIntVan",
        NomeDeExibicao = "TortaRia [Integração com VAN online via API]",
        ServicoDependencia = TortaRiaServiceMonitor.DefinicaoDeServico.NomeDoServico
    };
    
    /// <summary>
    /// Written only after a launched process has exited, and read by `EhHoraDeExecutar` to decide
    /// whether the next cycle may launch again.
    /// </summary>
    private DateTime _ultimaExecucao;
    private readonly BackgroundWorker _backgroundWorker = new() { WorkerSupportsCancellation = true };
    private IServicoProcessamentoLogs _servicoProcessamentoLogs;
    /// <summary>
    /// Switch passed to the launched process, together with the connection id, so that process runs
    /// the integration work.
    /// </summary>
    public const string ProcessoIntegracaoVanOnlineApi = "--mult-integracao-van-api";
    private readonly InventApp.Client.ServicesConnection.Service _servicoDeConexao;
    private readonly ILogger<TortaRiaIntegracaoVanOnlineApi> _log;
    private System.ComponentModel.IContainer? components = null;

    public TortaRiaIntegracaoVanOnlineApi()
    {
        var informacoesAmbiente = InjecaoDependenciaInfraServico.Resolve<IInformacoesAmbiente>(this);
        _servicoDeConexao = informacoesAmbiente.ServicoDeConexao;
        _servicoProcessamentoLogs = InjecaoDependenciaInfraServico.Resolve<IServicoProcessamentoLogs>(this);

        var todoOsEventoLogRepositorio = InjecaoDependenciaInfraServico.Resolve<RepositorioLiteDb<EventoLog>>(this);
        // Log entries at Debug level and above are written to the LiteDb event log repository.
        var loggerFactory = LoggerFactory.Create(builder => builder.AddDbLiteProvider(todoOsEventoLogRepositorio, LogLevel.Debug));
        _log = loggerFactory.CreateLogger<TortaRiaIntegracaoVanOnlineApi>();

        InitializeComponent();
        ServiceName = DefinicaoDeServico.NomeDoServico;
        // Both handlers are attached here, before `OnStart` calls `RunWorkerAsync`, so the first
        // run already reports through them.
        _backgroundWorker.DoWork += _backgroundWorker_DoWork;
        _backgroundWorker.RunWorkerCompleted += _backgroundWorker_RunWorkerCompleted;
    }
    
    private void _backgroundWorker_RunWorkerCompleted(object? sender, RunWorkerCompletedEventArgs e)
    {
        try
        {
            _log.LogInformation("Serviço de Integração com VAN online via API [Completed]");
        }
        catch (Exception ex)
        {
            var mensagem = $"Erro ao parar Serviço de Integração com VAN online via API [{ex.Message}]";
            _log.LogError(ex, mensagem);
            _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, ex, mensagem);
        }
    }

    protected override void OnStart(string[] args)
    {
        try
        {
            _log.LogInformation("Serviço de Integração com VAN online via API [INICIANDO]");
            // `RunWorkerAsync` throws if the worker is already busy; that exception is caught
            // below and logged.
            _backgroundWorker.RunWorkerAsync();
            _log.LogInformation("Serviço de Integração com VAN online via API [INICIADO]");
        }
        catch (Exception ex)
        {
            var mensagem = $"Erro ao iniciar Serviço de Integração com VAN online via API [{ex.Message}]";
            _log.LogError(ex, mensagem);
            _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, ex, mensagem);
        }
        // Runs even if starting the worker failed, so the service can still report itself as
        // started.
        base.OnStart(args);
    }

    private void _backgroundWorker_DoWork(object? sender, DoWorkEventArgs e)
    {
        try
        {
            // Receives the worker together with the per-cycle callback; any exception that escapes
            // it ends `DoWork`, after it has been logged.
            ProcessoDoServico.ExecutarInfinitamente(_backgroundWorker, ExecutarIntegracaoComVan);
        }
        catch (Exception ex)
        {
            var mensagem = $"Erro ao executar os processos Serviço de Integração com VAN online via API [{ex.Message}]";
            _log.LogError(ex, mensagem);
            _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, ex, mensagem);
        }
    }

    protected override void OnStop()
    {
        try
        {
            _log.LogInformation("Serviço de Integração com VAN online via API [PARANDO]");
            // `CancelAsync` throws when cancellation is not supported, so the flag is set just
            // before the call.
            _backgroundWorker.WorkerSupportsCancellation = true;
            _backgroundWorker.CancelAsync();
            // Polls every 200 ms until `DoWork` returns. If a launched process is being waited on,
            // stopping therefore blocks until that process exits.
            do
            {
                System.Threading.Thread.Sleep(200);
            } while (_backgroundWorker.IsBusy);
            _log.LogInformation("Serviço de Integração com VAN online via API [PARADO]");
        }
        catch (Exception ex)
        {
            var mensagem = $"Erro ao iniciar Serviço de Integração com VAN online via API [{ex.Message}]";
            _log.LogError(ex, mensagem);
            _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, ex, mensagem);
        }
        base.OnStop();
    }

    private void ExecutarIntegracaoComVan()
    {
        try
        {
            if (!TempoDeExecucaoDosServicos.EhHoraDeExecutar(_servicoDeConexao, _ultimaExecucao))
                return;
            AbrirNovoProcessoParaServico();
            // The timestamp is set only after a successful launch and exit, so intervals are
            // measured from the end of the previous run. If the launch throws, the timestamp is
            // left unchanged.
            _ultimaExecucao = DateTime.Now;
            GC.Collect();
        }
        catch (Exception ex)
        {
            var mensagem =
                $"Houve um erro ao tentar processar Serviço de Integração com VAN online via API [{ex.Message}]";
            _log.LogError(ex, mensagem);
            _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, ex, mensagem);
             GC.Collect();
        }
    }
    
    private void AbrirNovoProcessoParaServico()
    {
        // Falls back to an empty string when `MainModule` is null; `Process.Start` then throws,
        // and `ExecutarIntegracaoComVan` logs it.
        string caminhoDoProcesso = Process.GetCurrentProcess().MainModule?.FileName ?? "";

        // For connection id 42 this gives the switch followed by a space and then
        // `<ServiceIdExeArgumentName>=42`.
        var arguments = $"{ProcessoIntegracaoVanOnlineApi} {Program.ServiceIdExeArgumentName}={_servicoDeConexao.Id}";
        ProcessStartInfo psiOpt = new ProcessStartInfo(caminhoDoProcesso, arguments)
        {
            WindowStyle = ProcessWindowStyle.Maximized,
            UseShellExecute = true,
            CreateNoWindow = false,
            LoadUserProfile = true
        };
        var processo = Process.Start(psiOpt);
        if (processo == null)
        {
            _log.LogError("Não foi possível criar o novo processo para integração com VAN via API!!");
        }

        // Blocks the worker thread, so each service instance has at most one launched process at a
        // time.
        processo?.WaitForExit();
    }

    public void ProcessarIntegracaoComVan()
    {
        // Sets pt-BR for both the Windows Forms application and the current thread, so the work
        // below formats and parses with that culture.
        System.Windows.Forms.Application.CurrentCulture = new System.Globalization.CultureInfo("pt-BR");
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("pt-BR");
        
        var empresaLogada = InjecaoDependenciaInfraServico.Resolve<IEmpresaLogada>(this);
        var companyDb = empresaLogada.CompanyDb;
        
        _log.LogInformation("Iniciando os processamentos da base de dados [" + companyDb + "]");
        try
        {
            // Resolved again here, so the logger used by `ExibirEGravarLogDoServico` comes from
            // this call's own resolution.
            _servicoProcessamentoLogs = InjecaoDependenciaInfraServico.Resolve<IServicoProcessamentoLogs>(this);
            
            var servicoIntegracaoVanApi = InjecaoDependenciaInfraServico.Resolve<IServicoIntegracaoVanApi>(this);
            servicoIntegracaoVanApi.ChamadoPeloServico = true;
            // `ExibirEGravarLogDoServico` is passed as the callback through which the integration
            // reports its messages.
            servicoIntegracaoVanApi.ProcessarRetornoAutomatico(ExibirEGravarLogDoServico);
        }
        catch (Exception e)
        {
            GC.Collect();

            var mensagem = $"Erro: [{e.Message}] no processamento de retorno de Integração com VAN via API da base de dados {companyDb}";
            // The message starts with "Erro:", so the callback treats it as an error.
            ExibirEGravarLogDoServico(mensagem, e);
        }
        GC.Collect();
        _log.LogInformation("Processamentos concluídos para a base de dados [" + companyDb + "]");
    }

    private void ExibirEGravarLogDoServico(string mensagemErro, object? objException)
    {
        // Messages are sorted only by the substring "Erro:". For example, "Erro: [x] ..." is
        // recorded by the log processing service and logged as an error, while any other text is
        // logged as information.
        if (mensagemErro.Contains("Erro:"))
        {
            _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, mensagemErro, mensagemErro);

            if (objException != null)
                _log.LogError((Exception)objException, mensagemErro);
            else
                _log.LogError(mensagemErro);
        }
        else
            _log.LogInformation(mensagemErro);
    }

            
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
    
    /// <summary>
    /// Creates the container that `Dispose` releases. The constructor then overwrites `ServiceName`
    /// with the `nameof` value from `DefinicaoDeServico`.
    /// </summary>
    private void InitializeComponent() 
    { 
        this.components = new System.ComponentModel.Container(); 
        this.ServiceName = "TortaRiaIntegracaoVanOnlineApi"; 
    }
}

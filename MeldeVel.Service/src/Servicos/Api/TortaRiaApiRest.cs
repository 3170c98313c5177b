/*
 * Runs a Windows service that hosts the self-hosted Nancy HTTP API. OnStart builds the URL from
 * the connection settings and starts a NancyHost. OnStop stops and drops the host, then waits
 * until the background worker is idle. Logging goes through a Microsoft.Extensions.Logging logger
 * backed by a LiteDB event-log repository, and failures are also handed to the log-processing
 * service. Start and stop errors are logged and not rethrown, so the base OnStart and OnStop still
 * run.
 */
using InventApp.Client.InfrasLiteDb;
using InventApp.Client.LiteDbLoggers;
using InventApp.Client.ServicesConnection;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.LogsServicos;
using MeldeVel.Service.Configuration;
using Microsoft.Extensions.Logging;
using Nancy.Hosting.Self;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.ServiceProcess;
using System.Windows.Forms;

namespace MeldeVel.Service.Servicos.Api;

internal class TortaRiaApiRest : ServiceBase
{
    /// <summary>
    /// Registration data for this service: its command-line switch, display name and the monitor
    /// service it depends on.
    /// </summary>
    public static readonly DefinicaoDeServico DefinicaoDeServico = new()
    {
        NomeDoServico = nameof(TortaRiaApiRest),
        ClasseDoServico = typeof(TortaRiaApiRest),
        Commando = "--apiRest",
        NomeDeExibicao = "TortaRia [API Rest]",
        ServicoDependencia = TortaRiaServiceMonitor.DefinicaoDeServico.NomeDoServico
    };

    private NancyHost? _host;

    private readonly InventApp.Client.ServicesConnection.Service _servicoDeConexao;

    private readonly IServicoProcessamentoLogs _servicoProcessamentoLogs;

    private readonly ILogger<TortaRiaApiRest> _log;

    private const string PrefixoTodosHosts = "0.0";
    
    /// <summary>
    /// No DoWork handler is attached in this class, so IsBusy stays false unless the worker is
    /// started. In that case OnStop's wait loop ends after a single sleep.
    /// </summary>
    private readonly BackgroundWorker _backgroundWorker = new BackgroundWorker
    {
        WorkerSupportsCancellation = true
    };

    private readonly string _localhost = "localhost";

    private System.ComponentModel.IContainer? components = null;

    public TortaRiaApiRest()
    {
        var informacoesAmbiente = InjecaoDependenciaInfraServico.Resolve<IInformacoesAmbiente>(this);

        _servicoDeConexao = informacoesAmbiente.ServicoDeConexao;

        _servicoProcessamentoLogs = InjecaoDependenciaInfraServico.Resolve<IServicoProcessamentoLogs>(this);

        var todoOsEventoLogRepositorio = InjecaoDependenciaInfraServico.Resolve<RepositorioLiteDb<EventoLog>>(this);

        // The logger writes Debug level and above into the LiteDB EventoLog repository.
        var factory = LoggerFactory.Create(loggingBuilder => loggingBuilder.AddDbLiteProvider(todoOsEventoLogRepositorio, LogLevel.Debug));

        _log = factory.CreateLogger<TortaRiaApiRest>();

        InitializeComponent();

        // Must come after InitializeComponent, which sets a different ServiceName that this
        // assignment replaces.
        ServiceName = DefinicaoDeServico.NomeDoServico;

        _backgroundWorker.RunWorkerCompleted += _backgroundWorker_RunWorkerCompleted;
    }

    private void _backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        try
        {
            _log?.LogInformation("Serviço de Api Rest  [Completed]");
        }
        catch (Exception excp)
        {
            var msgErro = "Erro ao parar Serviço de Api Rest [" + excp.Message + "]";

            _log?.LogError(excp, msgErro);

            _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, excp, msgErro);
        }
    }

    protected override void OnStart(string[] args)
    {
        try
        {
            _log?.LogInformation("Serviço de Api Rest [INICIANDO]");

            StartApiRest();

            _log?.LogInformation("Serviço de Api Rest  [INICIADO]");
        }
        catch (Exception exp)
        {
            var msgErro = "Erro ao iniciar Serviço de Api Rest [" + exp.Message + "]";

            _log?.LogError(exp, msgErro);

            _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, exp, msgErro);
        }

        // Runs even when startup failed, because the catch above does not rethrow.
        base.OnStart(args);
    }

    protected override void OnStop()
    {
        try
        {
            _log?.LogInformation("Serviço de Api Rest  [PARANDO]");

            _backgroundWorker.WorkerSupportsCancellation = true;

            _backgroundWorker.CancelAsync();

            // Stopping and nulling the host lets a later StartApiRest create a new one, since that
            // method returns early while _host is set.
            if (_host != null)
            {
                _host.Stop();
                _host = null;
            }

            // The do-while always sleeps at least once (200 ms), then keeps polling every 200 ms
            // while the worker is busy.
            do
            {
                Thread.Sleep(200);
            }
            while (_backgroundWorker.IsBusy);

            _log?.LogInformation("Serviço de Api Rest  [PARADO]");
        }
        catch (Exception exp)
        {
            var msgErro = "Erro ao iniciar Serviço de Api Rest [" + exp.Message + "]";

            _log?.LogError(exp, msgErro);

            _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, exp, msgErro);

            _host?.Dispose();
        }

        base.OnStop();
    }

    private void StartApiRest()
    {
        try
        {
            // Both the WinForms culture and the thread culture are set to pt-BR, so formatting on
            // this thread uses pt-BR.
            Application.CurrentCulture = new CultureInfo("pt-BR");

            CultureInfo.CurrentCulture = new CultureInfo("pt-BR");

            // A second start is a no-op while a host exists.
            if (_host != null) return;

            // The port falls back to ProcessoDoServico.PortaPadraoApi when the connection has
            // none. Convert.ToInt32 throws on a non-numeric value, and the catch below logs it.
            var portaDaApi = Convert.ToInt32(_servicoDeConexao.Port?.ToString() ?? ProcessoDoServico.PortaPadraoApi);
            // A null Host counts as empty for the prefix check, so it does not match and leaves
            // the host part of the URL empty.
            var host = (_servicoDeConexao.Host ?? "").StartsWith(PrefixoTodosHosts) ? _localhost : _servicoDeConexao.Host;
            var url = $"{_servicoDeConexao.Schema}://{host}:{portaDaApi}";
            
            _log?.LogInformation("Iniciando a API em " + url);

            // CreateAutomatically lets Nancy try to add the URL reservation itself. Exceptions
            // Nancy does not handle are routed to LogarExceptionDaAplicacao.
            var nancyHostconfiguration = new HostConfiguration
            {
                UrlReservations = new UrlReservations { CreateAutomatically = true },
                UnhandledExceptionCallback = LogarExceptionDaAplicacao
            };

            _host = new NancyHost(nancyHostconfiguration, new Uri(url));
            _host.Start();

            _log?.LogInformation("API iniciada com sucesso");

            GC.Collect(0);
        }
        catch (Exception exp)
        {
            var msgErro = "Houve um erro ao tentar processar Serviço de Api Rest [" + exp.Message + "]";

            _log?.LogError(exp, msgErro);

            _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, exp, msgErro);
        }
    }

    /// <summary>
    /// Logs only the message of an exception Nancy did not handle, without the exception object or
    /// its stack trace.
    /// </summary>
    private void LogarExceptionDaAplicacao(Exception obj) => _log.LogError("AppError : " + obj.Message);

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();

        ServiceName = "TortaRiaGeracaoDeBoleto";
    }
}

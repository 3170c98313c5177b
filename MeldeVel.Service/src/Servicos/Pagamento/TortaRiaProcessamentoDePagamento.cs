/*
 * Runs automatic payment generation as a Windows service. OnStart starts a BackgroundWorker whose
 * DoWork hands ExecutarProcessamentoDePagamento to ProcessoDoServico.ExecutarInfinitamente. Each
 * call asks TempoDeExecucaoDosServicos whether it is time, given the last run. When it is, the
 * same executable is relaunched with ProcessoGerarPagamento and the connection id, and the service
 * waits for that child before recording the run time. ProcessarPagamentoAutomatico does the
 * payment work: it checks the GerarPagamentoAutomatico parameter, runs
 * IServicoDePagamento.ProcessamentoAutomatico with a logging callback and then disconnects the DI
 * API.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Forms;
using InventApp.Client.InfrasLiteDb;
using InventApp.Client.LiteDbLoggers;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Contratos.Filtros;
using MeldeVel.Service.Configuration;
using InventApp.Client.ServicesConnection;
using Microsoft.Extensions.Logging;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.LogsServicos;

namespace MeldeVel.Service.Servicos.Pagamento;

class TortaRiaProcessamentoDePagamento : ServiceBase
{
    /// <summary>
    /// Registration data for this service. ServicoDependencia names the TortaRiaServiceMonitor
    /// service as its dependency. ProcessoGerarPagamento, not Commando, is the argument given to
    /// the spawned child process.
    /// </summary>
    public static readonly DefinicaoDeServico DefinicaoDeServico =
        new()
        {
            NomeDoServico = "TortaRiaProcessamentoDePagamento",
            ClasseDoServico = typeof(TortaRiaProcessamentoDePagamento),
            Commando = "--procPag",
            NomeDeExibicao = "TortaRia [Processamento de Pagamento]",
            ServicoDependencia = TortaRiaServiceMonitor.DefinicaoDeServico.NomeDoServico
        };

    /// <summary>
    /// First argument of the child command line. For connection id 7 the arguments are
    /// "--mult-processar-pag", a space, then Program.ServiceIdExeArgumentName followed by "=7".
    /// </summary>
    public const string ProcessoGerarPagamento = "--mult-processar-pag";

    private readonly InventApp.Client.ServicesConnection.Service _servicoDeConexao;
    /// <summary>
    /// Starts at DateTime.MinValue and is passed to EhHoraDeExecutar. It is updated only after a
    /// child process has been started and waited for, so a run that throws keeps the previous value
    /// for the next check.
    /// </summary>
    private DateTime _ultimaExecucao;
    private readonly BackgroundWorker _backgroundWorker = new() { WorkerSupportsCancellation = true };
    readonly ILogger<TortaRiaProcessamentoDePagamento> _log;
    private IServicoProcessamentoLogs? _servicoProcessamentoLogs;
    private IContainer? components = null;

    public TortaRiaProcessamentoDePagamento()
    {
        // Dependencies are resolved with this instance as context. The connection service supplies
        // both the schedule input and the Id forwarded to the child.
        var informacoesAmbiente = InjecaoDependenciaInfraServico.Resolve<IInformacoesAmbiente>(this);
        _servicoDeConexao = informacoesAmbiente.ServicoDeConexao;
        _servicoProcessamentoLogs = InjecaoDependenciaInfraServico.Resolve<IServicoProcessamentoLogs>(this);
        var todoOsEventoLogRepositorio = InjecaoDependenciaInfraServico.Resolve<RepositorioLiteDb<EventoLog>>(this);
        // The logger writes its entries into the LiteDB EventoLog repository resolved above.
        var loggerFactory = LoggerFactory.Create(c => c.AddDbLiteProvider(todoOsEventoLogRepositorio));
        _log = loggerFactory.CreateLogger<TortaRiaProcessamentoDePagamento>();

        InitializeComponent();
        // This runs after InitializeComponent, which assigns a different name, so the definition's
        // NomeDoServico is the ServiceName that stands.
        ServiceName = DefinicaoDeServico.NomeDoServico;

        _backgroundWorker.DoWork += _backgroundWorker_DoWork;
        _backgroundWorker.RunWorkerCompleted += _backgroundWorker_RunWorkerCompleted;
    }

    private void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
    {
        try
        {
            // Runs on the worker thread, and the worker itself is passed along with the callback.
            // Any exception escaping here is logged and ends DoWork, which ends the worker.
            ProcessoDoServico.ExecutarInfinitamente(_backgroundWorker, ExecutarProcessamentoDePagamento);
        }
        catch (Exception exception)
        {
            var mensagem = $"Erro ao executar os processos Serviço de Processamento de Pagamento Automático [{exception.Message}]";
            _log.LogError(exception, mensagem);
            _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, exception, mensagem);
        }
    }

    private void _backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        try
        {
            _log.LogInformation("Serviço de Processamento de Pagamento Automático [Completed]");
        }
        catch (Exception exception)
        {
            var mensagem = $"Erro ao parar Serviço de Processamento de Pagamento Automático [{exception.Message}]";
            _log.LogError(exception, mensagem);
            _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, exception, mensagem);
        }
    }

    private void ExecutarProcessamentoDePagamento()
    {
        try
        {
            // Not yet time: return without launching anything and without touching
            // _ultimaExecucao.
            if (!TempoDeExecucaoDosServicos.EhHoraDeExecutar(_servicoDeConexao, _ultimaExecucao))
                return;

            AbrirNovoProcessoParaServico();
            // This is set only after WaitForExit returns, so the interval is measured from the end
            // of a run, not its start.
            _ultimaExecucao = DateTime.Now;
            // The catch also calls GC.Collect, so a collection is forced after every launch
            // attempt, whether it succeeds or fails.
            GC.Collect();
        }
        catch (Exception exception)
        {
            var mensagem = $"Houve um erro ao tentar processar Serviço de Processamento de Pagamento Automático [{exception.Message}]";
            _log.LogError(exception, mensagem);
            _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, exception, mensagem);
            GC.Collect();
        }
    }

    private void AbrirNovoProcessoParaServico()
    {
        // Relaunches the running executable. If MainModule is null the path is empty,
        // Process.Start throws, and the caller's catch logs it.
        var executavel = Process.GetCurrentProcess().MainModule?.FileName ?? "";
        var argumentos = $"{ProcessoGerarPagamento} {Program.ServiceIdExeArgumentName}={_servicoDeConexao.Id}";

        // UseShellExecute is true, so the child starts through the shell in a visible, maximized
        // window.
        var psi = new ProcessStartInfo(executavel, argumentos)
        {
            WindowStyle = ProcessWindowStyle.Maximized,
            UseShellExecute = true,
            CreateNoWindow = false,
            LoadUserProfile = true
        };
        // With shell execution Start can return null when no new process is created. In that case
        // the error is logged and WaitForExit is skipped through the null-conditional call.
        var process = Process.Start(psi);
        if (process == null)
        {
            _log.LogError("Não foi possível criar o novo processo para o processamento de Pagamento Automático!!");
        }
        // Blocks the worker thread until the child ends, so this service never has two children
        // running at once.
        process?.WaitForExit();
    }

    protected override void OnStart(string[] args)
    {
        try
        {
            _log.LogInformation("Serviço de Processamento de Pagamento Automático[INICIANDO]");
            // Returns at once, and the loop runs on a pool thread. RunWorkerAsync throws if the
            // worker is already busy, and that lands in the catch below.
            _backgroundWorker.RunWorkerAsync();
            _log.LogInformation("Serviço de Processamento de Pagamento Automático[INICIADO]");
        }
        catch (Exception exception)
        {
            var mensagem = $"Erro ao iniciar Serviço de Processamento de Pagamento Automático [{exception.Message}]";
            _log.LogError(exception, mensagem);
            _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, exception, mensagem);
        }
        base.OnStart(args);
    }

    protected override void OnStop()
    {
        try
        {
            _log.LogInformation("Serviço de Processamento de Pagamento Automático [PARANDO]");
            _backgroundWorker.WorkerSupportsCancellation = true;
            // Requests cancellation, then polls every 200 ms until IsBusy is false, so OnStop
            // blocks until DoWork has returned.
            _backgroundWorker.CancelAsync();
            do
            {
                Thread.Sleep(200);
            }
            while (_backgroundWorker.IsBusy == true);
            _log.LogInformation("Serviço de Processamento de Pagamento Automático [PARADO]");
        }
        catch (Exception exception)
        {
            var mensagem = $"Erro ao iniciar Serviço de Processamento de Pagamento Automático [{exception.Message}]";
            _log.LogError(exception, mensagem);
            _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, exception, mensagem);
        }
        base.OnStop();
    }

    public void ProcessarPagamentoAutomatico()
    {
        // Culture is set on both the WinForms Application and the current thread, so
        // culture-dependent formatting here follows pt-BR.
        Application.CurrentCulture = new CultureInfo("pt-BR");
        CultureInfo.CurrentCulture = new CultureInfo("pt-BR");

        var empresaLogada = InjecaoDependenciaInfraServico.Resolve<IEmpresaLogada>(this);
        // The company database name is used only to tag the log messages in this method.
        var baseDeDados = empresaLogada.CompanyDb;

        _log.LogInformation($"Iniciando os processamentos de Pagamento da base de dados [{baseDeDados}]");

        try
        {
            var parametroIntegracao = InjecaoDependenciaInfraServico.Resolve<ITodosOsParametros>(this);
            var parametro = parametroIntegracao.Obter();

            // Returning here also skips the closing log and DesconectarDiApi, because those sit
            // after the try block.
            if (!parametro.GerarPagamentoAutomatico)
            {
                _log.LogInformation($"Flag de gerar Pagamento Automático não ativada para a base de dados [{baseDeDados}]");
                return;
            }

            var servicoDePagamento = InjecaoDependenciaInfraServico.Resolve<IServicoDePagamento>(this);

            // Set before ProcessamentoAutomatico runs. The callback sends every message it reports
            // through ExibirEGravarLogDoServico.
            servicoDePagamento.ChamadoPeloServico = true;
            servicoDePagamento.ProcessamentoAutomatico((mensagemErro, objException) => ExibirEGravarLogDoServico(mensagemErro, objException));
        }
        catch (Exception exception)
        {
            var mensagem = $"Erro [{exception.Message}] no processamento de Pagamento da base de dados {baseDeDados}";
            _log.LogError(exception, mensagem);
            _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, exception, mensagem);
            GC.Collect();
        }

        // Reached after success or after a caught exception, so the DI API is disconnected in both
        // cases.
        _log.LogInformation($"Processamentos concluídos para a base de dados [{baseDeDados}]");
        var setStartup = InjecaoDependenciaInfraServico.Resolve<ISetStartup>(this);
        setStartup.DesconectarDiApi();
        GC.Collect();
    }

    private void ExibirEGravarLogDoServico(string mensagemErro, object? objException)
    {
        // The match is an ordinal, case-sensitive substring test. "Erro: conta inválida" is
        // recorded in IServicoProcessamentoLogs and logged as an error, while "Pagamento gerado"
        // is only logged as information.
        if (mensagemErro.Contains("Erro:"))
        {
            _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, mensagemErro, mensagemErro);
            // The exception overload is used when an exception came with the message.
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
        // components is the container created in InitializeComponent.
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        components = new Container();
        ServiceName = "TortaRiaProcessamentoDeRemessaPagamento";
    }
}

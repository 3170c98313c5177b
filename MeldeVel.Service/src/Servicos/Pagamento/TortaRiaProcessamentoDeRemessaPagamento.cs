/*
 * Runs automatic payment-remittance processing as a Windows service driven by a BackgroundWorker.
 * DoWork hands ExecutarProcessamentoDeRemessa to ProcessoDoServico.ExecutarInfinitamente. Whenever
 * TempoDeExecucaoDosServicos says it is time, the current executable is relaunched with
 * ProcessoRemessaPagamento and the connection id, and the service waits for that child before
 * storing the run time. ProcessarRemessaPagamento loads the contracts flagged for automatic
 * remittance and passes them to IServicoDeOrdemDePagamento.ProcessamentoAutomatico with a logging
 * callback, then disconnects the DI API. OnStop cancels the worker and blocks until it is idle.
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
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.LogsServicos;

namespace MeldeVel.Service.Servicos.Pagamento;

class TortaRiaProcessamentoDeRemessaPagamento : ServiceBase
{
    /// <summary>
    /// Service registration data. ServicoDependencia points at the TortaRiaServiceMonitor service
    /// name. The spawned child receives ProcessoRemessaPagamento rather than Commando.
    /// </summary>
    public static readonly DefinicaoDeServico DefinicaoDeServico =
        new()
        {
            NomeDoServico = "TortaRiaProcessamentoDeRemessaDePagamento",
            ClasseDoServico = typeof(TortaRiaProcessamentoDeRemessaPagamento),
            Commando = "--procRemesPag",
            NomeDeExibicao = "TortaRia [Processamento de Remessa de Pagamento]",
            ServicoDependencia = TortaRiaServiceMonitor.DefinicaoDeServico.NomeDoServico
        };

    /// <summary>
    /// Leads the child's arguments. For connection id 3 the command line is
    /// "--mult-processar-remessa-pag", a space, then Program.ServiceIdExeArgumentName followed by
    /// "=3".
    /// </summary>
    public const string ProcessoRemessaPagamento = "--mult-processar-remessa-pag";

    private readonly InventApp.Client.ServicesConnection.Service _servicoDeConexao;
    /// <summary>
    /// DateTime.MinValue until the first child run completes. It is the reference time given to
    /// EhHoraDeExecutar.
    /// </summary>
    private DateTime _ultimaExecucao;
    readonly ILogger<TortaRiaProcessamentoDeRemessaPagamento> _log;
    /// <summary>
    /// Assigned in the constructor and assigned again inside ProcessarRemessaPagamento. It may be
    /// null, so every use is null-conditional.
    /// </summary>
    private IServicoProcessamentoLogs? _servicoProcessamentoLogs;
    private readonly BackgroundWorker _backgroundWorker = new() { WorkerSupportsCancellation = true };
    private IContainer? components = null;

    public TortaRiaProcessamentoDeRemessaPagamento()
    {
        // The connection service obtained here provides both the schedule input and the Id placed
        // on the child command line.
        var informacoesAmbiente = InjecaoDependenciaInfraServico.Resolve<IInformacoesAmbiente>(this);
        _servicoDeConexao = informacoesAmbiente.ServicoDeConexao;
        _servicoProcessamentoLogs = InjecaoDependenciaInfraServico.Resolve<IServicoProcessamentoLogs>(this);
        var todoOsEventoLogRepositorio = InjecaoDependenciaInfraServico.Resolve<RepositorioLiteDb<EventoLog>>(this);
        // The logger persists its entries through the LiteDB EventoLog repository resolved just
        // above.
        var loggerFactory = LoggerFactory.Create(c => c.AddDbLiteProvider(todoOsEventoLogRepositorio));
        _log = loggerFactory.CreateLogger<TortaRiaProcessamentoDeRemessaPagamento>();

        InitializeComponent();
        // Assigned after InitializeComponent so that this name replaces the one
        // InitializeComponent sets.
        ServiceName = DefinicaoDeServico.NomeDoServico;

        _backgroundWorker.DoWork += _backgroundWorker_DoWork;
        _backgroundWorker.RunWorkerCompleted += _backgroundWorker_RunWorkerCompleted;
    }

    private void _backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        try
        {
            _log.LogInformation("Serviço de Processamento de Remessa de Pagamento [Completed]");
        }
        catch (Exception exception)
        {
            var mensagem = $"Erro ao parar Serviço de Processamento de Remessa de Pagamento [{exception.Message}]";
            _log.LogError(exception, mensagem);
            _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, exception, mensagem);
        }
    }

    protected override void OnStart(string[] args)
    {
        try
        {
            _log.LogInformation("Serviço de Processamento de Remessa de Pagamento[INICIANDO]");
            // Starts DoWork on a pool thread and returns. A second call while the worker is busy
            // throws, and the catch logs that.
            _backgroundWorker.RunWorkerAsync();
            _log.LogInformation("Serviço de Processamento de Remessa de Pagamento[INICIADO]");
        }
        catch (Exception exception)
        {
            var mensagem = $"Erro ao iniciar Serviço de Processamento de Remessa de Pagamento [{exception.Message}]";
            _log.LogError(exception, mensagem);
            _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, exception, mensagem);
        }
        base.OnStart(args);
    }

    private void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
    {
        try
        {
            // The worker is passed in together with the callback. If anything escapes, it is
            // logged and DoWork returns, which stops the worker.
            ProcessoDoServico.ExecutarInfinitamente(_backgroundWorker, ExecutarProcessamentoDeRemessa);
        }
        catch (Exception exception)
        {
            var mensagem = $"Erro ao executar os processos Serviço de Processamento de Remessa de Pagamento [{exception.Message}]";
            _log.LogError(exception, mensagem);
            _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, exception, mensagem);
        }
    }

    protected override void OnStop()
    {
        try
        {
            _log.LogInformation("Serviço de Processamento de Remessa de Pagamento [PARANDO]");
            _backgroundWorker.WorkerSupportsCancellation = true;
            // After CancelAsync, OnStop sleeps in 200 ms steps until IsBusy turns false, so the
            // stop waits for DoWork to return.
            _backgroundWorker.CancelAsync();
            do
            {
                Thread.Sleep(200);
            }
            while (_backgroundWorker.IsBusy == true);
            _log.LogInformation("Serviço de Processamento de Remessa de Pagamento [PARADO]");
        }
        catch (Exception exception)
        {
            var mensagem = $"Erro ao iniciar Serviço de Processamento de Remessa de Pagamento [{exception.Message}]";
            _log.LogError(exception, mensagem);
            _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, exception, mensagem);
        }
        base.OnStop();
    }

    private void ExecutarProcessamentoDeRemessa()
    {
        try
        {
            // Outside the execution window the method simply returns, leaving _ultimaExecucao
            // unchanged.
            if (!TempoDeExecucaoDosServicos.EhHoraDeExecutar(_servicoDeConexao, _ultimaExecucao))
                return;

            AbrirNovoProcessoParaServico();
            // Stored only after the child has exited, so the next check measures from when the run
            // finished. A failed launch throws before this line and keeps the older time.
            _ultimaExecucao = DateTime.Now;
            GC.Collect();
        }
        catch (Exception exception)
        {
            var mensagem = $"Houve um erro ao tentar processar Serviço de Processamento de Remessa de Pagamento [{exception.Message}]";
            _log.LogError(exception, mensagem);
            _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, exception, mensagem);
            GC.Collect();
        }
    }
    private void AbrirNovoProcessoParaServico()
    {
        // Uses the path of the running executable. A null MainModule leaves it empty,
        // Process.Start then throws, and ExecutarProcessamentoDeRemessa catches it.
        var executavel = Process.GetCurrentProcess().MainModule?.FileName ?? "";
        var argumentos = $"{ProcessoRemessaPagamento} {Program.ServiceIdExeArgumentName}={_servicoDeConexao.Id}";

        // Shell execution with a maximized, visible window.
        var psi = new ProcessStartInfo(executavel, argumentos)
        {
            WindowStyle = ProcessWindowStyle.Maximized,
            UseShellExecute = true,
            CreateNoWindow = false,
            LoadUserProfile = true
        };
        // Start may return null when the shell creates no new process. That case is logged, and
        // the null-conditional call skips the wait.
        var process = Process.Start(psi);
        if (process == null)
        {
            _log.LogError("Não foi possível criar o novo processo para o processamento da Remessa de Pagamento !!");
        }
        // Blocks until the child exits, so this service runs at most one remittance child at a
        // time.
        process?.WaitForExit();
    }

    public void ProcessarRemessaPagamento()
    {
        // pt-BR is applied to both the WinForms Application and the current thread culture.
        Application.CurrentCulture = new CultureInfo("pt-BR");
        CultureInfo.CurrentCulture = new CultureInfo("pt-BR");

        var empresaLogada = InjecaoDependenciaInfraServico.Resolve<IEmpresaLogada>(this);
        // The database name serves only to label the log messages.
        var baseDeDados = empresaLogada.CompanyDb;

        _log.LogInformation($"Iniciando os processamentos da base de dados [{baseDeDados}]");

        try
        {
            var servicoContrato = InjecaoDependenciaInfraServico.Resolve<IServicoDoContrato>(this);
            // Resolved again here, so later logging in this method uses this instance.
            _servicoProcessamentoLogs = InjecaoDependenciaInfraServico.Resolve<IServicoProcessamentoLogs>(this);
            var servicoDeOrdemDePagamento = InjecaoDependenciaInfraServico.Resolve<IServicoDeOrdemDePagamento>(this);

            // Only contracts whose ProcessamentoRemessaAutomatico flag is set are processed.
            var contratos = servicoContrato.ObterPor(new FiltroContratoDePagamento { ProcessamentoRemessaAutomatico = true });
            // Set before the empty check, so it is assigned even when no contract is found.
            servicoDeOrdemDePagamento.ChamadoPeloServico = true;

            // With no contracts the method returns here. That also skips the closing log and
            // DesconectarDiApi, which follow the try block.
            if (!contratos.Any())
            {
                _log.LogInformation($"Nenhum contrato configurado para processar Remessa pelo serviço na base de dados [{baseDeDados}]");
                return;
            }

            // The callback forwards each reported message to ExibirEGravarLogDoServico for
            // classification.
            servicoDeOrdemDePagamento.ProcessamentoAutomatico(contratos, (mensagemErro, objException) => ExibirEGravarLogDoServico(mensagemErro, objException));
        }
        catch (Exception exception)
        {
            var mensagem = $"Erro [{exception.Message}] no processamento da remessa de pagamento da base de dados {baseDeDados}";
            _log.LogError(exception, mensagem);
            _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, exception, mensagem);
            GC.Collect();
        }

        // Reached after success or after a caught exception, so DesconectarDiApi runs in either
        // case but not after the early return.
        _log.LogInformation($"Processamentos concluídos para a base de dados [{baseDeDados}]");

        var setStartup = InjecaoDependenciaInfraServico.Resolve<ISetStartup>(this);
        setStartup.DesconectarDiApi();
        GC.Collect();
    }

    private void ExibirEGravarLogDoServico(string mensagemErro, object? objException)
    {
        // An ordinal, case-sensitive "Erro:" test decides the level. "Erro: contrato 5 sem banco"
        // is persisted and logged as an error, while "Remessa gerada" is only logged as
        // information.
        if (mensagemErro.Contains("Erro:"))
        {
            _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, mensagemErro, mensagemErro);
            // When an exception accompanies the message it is cast and passed to the exception
            // overload.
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
        // Disposes the container created in InitializeComponent before the base disposal.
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

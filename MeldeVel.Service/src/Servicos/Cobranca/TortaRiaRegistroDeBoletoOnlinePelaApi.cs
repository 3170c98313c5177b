/*
 * Runs a Windows service that, on a schedule, has boletos registered online through the API by
 * launching a child copy of the current executable. The background worker loops through
 * ProcessoDoServico.ExecutarInfinitamente, calling ExecutarRegistroOnlineDeBoletoPelaApi. That
 * method checks the schedule against _ultimaExecucao, starts the child with the
 * --mult-registro-online-api switch and the connection id, and blocks until the child exits.
 * ProcessarRegistroOnlineViaApi performs the registration itself: it picks active API-registering
 * contracts for the configured companies and hands each one to the boleto service. OnStop cancels
 * the worker and waits for it to finish.
 */
using InventApp.Client.InfrasLiteDb;
using InventApp.Client.LiteDbLoggers;
using InventApp.Client.ServicesConnection;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.LogsServicos;
using MeldeVel.Service.Configuration;
using Microsoft.Extensions.Logging;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.ServiceProcess;
using System.Windows.Forms;

namespace MeldeVel.Service.Servicos.Cobranca;

internal class TortaRiaRegistroDeBoletoOnlinePelaApi : ServiceBase
{
    public static readonly DefinicaoDeServico DefinicaoDeServico = new()
    {
        NomeDoServico = nameof(TortaRiaRegistroDeBoletoOnlinePelaApi),
        ClasseDoServico = typeof(TortaRiaRegistroDeBoletoOnlinePelaApi),
        Commando = "--registroCobrancaAPI",
        NomeDeExibicao = "TortaRia [Registro Online de Cobrança pela API]",
        ServicoDependencia = TortaRiaServiceMonitor.DefinicaoDeServico.NomeDoServico
    };

    private readonly IServicoProcessamentoLogs _servicoProcessamentoLogs;

    /// <summary>
    /// Command-line switch passed to the child process together with the service id argument.
    /// </summary>
    public const string ProcessoRegistroDeBoletoOnlinePelaApi = "--mult-registro-online-api";

    /// <summary>
    /// Time of the last attempt, read by the schedule check. It starts as DateTime.MinValue, so the
    /// first check compares against that value.
    /// </summary>
    private DateTime _ultimaExecucao;

    private readonly InventApp.Client.ServicesConnection.Service _servicoDeConexao;

    private readonly ILogger<TortaRiaRegistroDeBoletoOnlinePelaApi> _log;

    /// <summary>
    /// CancelAsync in OnStop throws InvalidOperationException unless WorkerSupportsCancellation is
    /// true.
    /// </summary>
    private readonly BackgroundWorker _backgroundWorker = new()
    {
        WorkerSupportsCancellation = true
    };

    private System.ComponentModel.IContainer? components = null;

    public TortaRiaRegistroDeBoletoOnlinePelaApi()
    {
        var informacoesAmbiente = InjecaoDependenciaInfraServico.Resolve<IInformacoesAmbiente>(this);

        _servicoDeConexao = informacoesAmbiente.ServicoDeConexao;

        _servicoProcessamentoLogs = InjecaoDependenciaInfraServico.Resolve<IServicoProcessamentoLogs>(this);

        var todoOsEventoLogRepositorio = InjecaoDependenciaInfraServico.Resolve<RepositorioLiteDb<EventoLog>>(this);

        var factory = LoggerFactory.Create(loggingBuilder => loggingBuilder.AddDbLiteProvider(todoOsEventoLogRepositorio, LogLevel.Debug));

        _log = factory.CreateLogger<TortaRiaRegistroDeBoletoOnlinePelaApi>();

        InitializeComponent();

        // Must come after InitializeComponent, which sets a different ServiceName that this
        // assignment replaces.
        ServiceName = DefinicaoDeServico.NomeDoServico;

        _backgroundWorker.DoWork += _backgroundWorker_DoWork;

        _backgroundWorker.RunWorkerCompleted += _backgroundWorker_RunWorkerCompleted;

        _servicoProcessamentoLogs = InjecaoDependenciaInfraServico.Resolve<IServicoProcessamentoLogs>(this);
    }

    private void _backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        try
        {
            _log?.LogInformation("Serviço de Registro Online de Boleto pela API [Completed]");
        }
        catch (Exception excp)
        {
            var msgErro = "Erro ao parar Serviço de Registro Online de Boleto pela API [" + excp.Message + "]";

            _log?.LogError(excp, msgErro);

            _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, excp, msgErro);
        }
    }

    protected override void OnStart(string[] args)
    {
        try
        {
            _log?.LogInformation("Serviço de Registro Online de Boleto pela API [INICIANDO]");

            // Starts DoWork on a thread-pool thread, so OnStart returns without waiting for the
            // loop.
            _backgroundWorker.RunWorkerAsync();

            _log?.LogInformation("Serviço de Registro Online de Boleto pela API [INICIADO]");
        }
        catch (Exception excp)
        {
            var msgErro = "Erro ao iniciar serviço [" + excp.Message + "]";

            _log?.LogError(excp, msgErro);

            _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, excp, msgErro);
        }

        // Runs even when the worker failed to start, because the catch above does not rethrow.
        base.OnStart(args);
    }

    private void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
    {
        try
        {
            // Hands the worker and the scheduled step to the shared loop. An exception escaping
            // the loop is logged here, DoWork then returns, and RunWorkerCompleted is raised.
            ProcessoDoServico.ExecutarInfinitamente(_backgroundWorker, ExecutarRegistroOnlineDeBoletoPelaApi);
        }
        catch (Exception exp)
        {
            var msgErro = "Erro ao executar os processos [" + exp.Message + "]";

            _log?.LogError(exp, msgErro);

            _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, exp, msgErro);
        }
    }

    protected override void OnStop()
    {
        try
        {
            _log?.LogInformation("Serviço de Registro Online de Boleto pela API [PARANDO]");

            _backgroundWorker.WorkerSupportsCancellation = true;

            _backgroundWorker.CancelAsync();

            // Blocks the stop call, polling every 200 ms, until DoWork has returned. A child
            // process being waited on in AbrirNovoProcessoParaServico keeps the worker busy until
            // that process exits.
            do
            {
                Thread.Sleep(200);
            }
            while (_backgroundWorker.IsBusy);

            _log?.LogInformation("Serviço de Registro Online de Boleto pela API [PARADO]");
        }
        catch (Exception exp)
        {
            var msgErro = "Erro ao iniciar serviço [" + exp.Message + "]";

            _log?.LogError(exp, msgErro);

            _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, exp, msgErro);
        }

        base.OnStop();
    }

    private void ExecutarRegistroOnlineDeBoletoPelaApi()
    {
        try
        {
            // Returns without touching _ultimaExecucao when it is not yet time, so the next pass
            // of the loop checks again.
            if (!TempoDeExecucaoDosServicos.EhHoraDeExecutar(_servicoDeConexao, _ultimaExecucao)) return;

            AbrirNovoProcessoParaServico();

            // Set only after the child process has exited, because AbrirNovoProcessoParaServico
            // waits for it.
            _ultimaExecucao = DateTime.Now;
        }
        catch (Exception exp)
        {
            // Stamped on failure too, so the schedule check also counts from a failed attempt.
            _ultimaExecucao = DateTime.Now;

            var msgErro = "Houve um erro ao tentar processar [" + exp.Message + "]";

            _log?.LogError(exp, msgErro);

            _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, exp, msgErro);
        }
    }

    private void AbrirNovoProcessoParaServico()
    {
        // Relaunches the same executable. If MainModule is unavailable the path is empty,
        // Process.Start then throws, and the caller logs the exception and stamps _ultimaExecucao.
        var arquivoExecutavelSistema = Process.GetCurrentProcess().MainModule?.FileName ?? "";
        // For example, a connection Id of 7 gives the switch followed by the value of
        // Program.ServiceIdExeArgumentName and "=7".
        var parametro = $"{ProcessoRegistroDeBoletoOnlinePelaApi} {Program.ServiceIdExeArgumentName}={_servicoDeConexao.Id}";
        // With UseShellExecute the child starts through the shell, in a maximized visible window,
        // with the user profile loaded.
        var processStartInfo = new ProcessStartInfo(arquivoExecutavelSistema, parametro)
        {
            WindowStyle = ProcessWindowStyle.Maximized,
            UseShellExecute = true,
            CreateNoWindow = false,
            LoadUserProfile = true
        };

        var novoProcessoParaServico = Process.Start(processStartInfo);

        // Process.Start can return null when no new process is started. That case is only logged,
        // and the wait below is skipped.
        if (novoProcessoParaServico == null)
        {
            _log?.LogError("Não foi possível criar o novo processo para registro online via API!!");
        }

        novoProcessoParaServico?.WaitForExit(); // Aguarda o processo finalizar
    }

    public void ProcessarRegistroOnlineViaApi()
    {
        Application.CurrentCulture = new CultureInfo("pt-BR");

        CultureInfo.CurrentCulture = new CultureInfo("pt-BR");

        // The company id comes from the logged-company configuration. Only companies found in the
        // local database under that id are processed.
        var empresaIdDaConfig = InjecaoDependenciaInfraServico.Resolve<IEmpresaLogada>(this).CompanyDb;

        var servicoDeEmpresaLocal = InjecaoDependenciaInfraServico.Resolve<IServicoDeEmpresaLocal>(this);

        var empresasNoBanco = servicoDeEmpresaLocal.ObterPor(empresaIdDaConfig);

        // With no company found, the method returns before any contract is read and before
        // DesconectarDiApi is called.
        if (!empresasNoBanco.Any())
        {
            _log?.LogInformation($"Nenhum empresa esta configurada no banco de dados [{empresaIdDaConfig}]!");
            return;
        }

        var servicoDeContratoBancario = InjecaoDependenciaInfraServico.Resolve<IServicoDeContratoBancario>(this);

        var servicoDeBoletoDeCobranca = InjecaoDependenciaInfraServico.Resolve<IServicoDeBoletoDeCobranca>(this);

        var servicoDeRetornoDeCobranca = InjecaoDependenciaInfraServico.Resolve<IServicoDeRetornoDeCobranca>(this);

        var empresasIds = empresasNoBanco.Select(e => e.Codigo).ToList();

        // Selects only active contracts flagged for API registration, loaded with their lines.
        var filtroContrato = new FiltroContratoBancario
        {
            RegistraBoletoPelaApi = true,
            ComLinhas = true,
            Ativo = true
        };

        var todosOsContratos = servicoDeContratoBancario.ObterPor(filtroContrato);

        // Keeps the contracts owned directly by one of the companies.
        var contratos = todosOsContratos.Where(c => empresasIds.Contains(c.EmpresaId)).ToList();

        // Finds contracts that list one of the companies among their linked Empresas, even when
        // another company owns them.
        var contratosPorEmpresas = todosOsContratos.Where(x => x.Empresas.Any(e => empresasIds.Contains(e.EmpresaCodigo))).ToList();

        // Merges the linked list into the owned list by Codigo, so a contract matching both ways
        // appears once. For example, owned {1,2} and linked {2,3} give {1,2,3}.
        contratosPorEmpresas.ForEach(x =>
        {
            if (contratos.All(c => c.Codigo != x.Codigo))
                contratos.Add(x);
        });

        todosOsContratos = contratos;

        // With no matching contract, the method returns before DesconectarDiApi is called.
        if (!todosOsContratos.Any())
        {
            _log?.LogInformation("Nenhum contrato bancário esta configurado para o Registro Online de Boleto pela API");
            return;
        }

        foreach (var contrato in todosOsContratos)
        {
            // The flag is set on the single boleto service instance that every contract in the
            // loop shares.
            servicoDeBoletoDeCobranca.ChamadoPeloServico = true;

            try
            {
                // Progress and error messages from the registration come back through
                // ExibirEGravarLogDoServico.
                servicoDeBoletoDeCobranca.RegistrarCobrancaOnlineApiPeloServico(contrato, servicoDeRetornoDeCobranca, ExibirEGravarLogDoServico);
            }
            catch (Exception exp)
            {
                var msgErro = "Houve um erro ao tentar processar [" + exp.Message + "]";

                _log?.LogError(exp, msgErro);

                _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, exp, msgErro);
            }
        }

        var setStartup = InjecaoDependenciaInfraServico.Resolve<ISetStartup>(this);

        // Runs only after every contract has been processed; an exception from a contract is
        // logged and does not skip it.
        setStartup.DesconectarDiApi();

        GC.Collect(0);
    }

    /// <summary>
    /// Messages containing "Erro:" go to the log-processing service and are logged as errors, with
    /// the exception when one is given. All other messages are logged as information. A non-null
    /// objException must be an Exception, or the cast throws InvalidCastException.
    /// </summary>
    private void ExibirEGravarLogDoServico(string mensagemErro, object? objException)
    {
        if (mensagemErro.Contains("Erro:"))
        {
            _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, mensagemErro, mensagemErro);

            if (objException != null)
            {
                var msgErro = mensagemErro;

                _log?.LogError((Exception) objException, msgErro);
            }
            else
                _log?.LogError(mensagemErro);
        }
        else
            _log?.LogInformation(mensagemErro);
    }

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

        ServiceName = "TortaRiaGeracaoDeRemessaDeCobranca";
    }
}

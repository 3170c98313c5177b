/*
 * A Windows service that runs billing-slip generation outside its own process. The constructor
 * resolves its dependencies, builds a logger and wires the BackgroundWorker events. OnStart starts
 * the worker, which runs ExecutarGeracaoDeBoleto in a repeating loop. When the schedule allows,
 * that method relaunches the current executable with the --mult-geracao-cobranca flag and the
 * connection service id, then waits for the child to exit. ProcessarGeracaoCobranca is the public
 * routine that does the work per enabled company: it fetches documents, checks the license and
 * generates the slips. _servicoDeConexao and _ultimaExecucao are the state shared across these
 * methods.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.ServiceProcess;
using System.Windows.Forms;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Servicos;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Licenciamentos;
using MeldeVel.Dominio.LogsServicos;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Service.Configuration;
using InventApp.Client.InfrasLiteDb;
using InventApp.Client.LiteDbLoggers;
using InventApp.Client.ServicesConnection;
using Microsoft.Extensions.Logging;

namespace MeldeVel.Service.Servicos.Cobranca;

using WinServiceThread = Thread;

internal class TortaRiaGeracaoDeBoleto : ServiceBase
{
    private readonly IServicoProcessamentoLogs _servicoProcessamentoLogs;
    /// <summary>
    /// First argument given to the child process in AbrirNovoProcessoParaServico.
    /// </summary>
    public const string ProcessoGeracaoDeBoletoDeCobranca = "--mult-geracao-cobranca";
    /// <summary>
    /// Time of the last launch attempt, passed to EhHoraDeExecutar; it stays DateTime.MinValue
    /// until the first attempt.
    /// </summary>
    private DateTime _ultimaExecucao;
    /// <summary>
    /// Set in the constructor and set again in ProcessarGeracaoCobranca; several messages below
    /// dereference it with !.
    /// </summary>
    private InventApp.Client.ServicesConnection.Service? _servicoDeConexao;
    /// <summary>
    /// Cancellation support lets the CancelAsync call in OnStop be accepted.
    /// </summary>
    private readonly BackgroundWorker _backgroundWorker = new() { WorkerSupportsCancellation = true };
    private readonly ILogger<TortaRiaGeracaoDeBoleto> _log;

    public static readonly DefinicaoDeServico DefinicaoDeServico = new()
    {
        NomeDoServico = nameof(TortaRiaGeracaoDeBoleto),
        ClasseDoServico = typeof(TortaRiaGeracaoDeBoleto),
        Commando = "--geraCobranca",
        NomeDeExibicao = "TortaRia [Geração de Cobrança]",
        ServicoDependencia = TortaRiaServiceMonitor.DefinicaoDeServico.NomeDoServico
    };

    public TortaRiaGeracaoDeBoleto()
    {
        var informacoesAmbiente = InjecaoDependenciaInfraServico.Resolve<IInformacoesAmbiente>(this);
        _servicoDeConexao = informacoesAmbiente.ServicoDeConexao;
        _servicoProcessamentoLogs = InjecaoDependenciaInfraServico.Resolve<IServicoProcessamentoLogs>(this);
        var servicoBoletoCobrancaArquivosErrors = InjecaoDependenciaInfraServico
            .Resolve<RepositorioLiteDb<EventoLog>>(this);
        // Every message from _log goes to the LiteDb EventoLog repository, at Debug level and
        // above.
        var loggerFactory = LoggerFactory.Create(builder =>
                builder.AddDbLiteProvider(servicoBoletoCobrancaArquivosErrors, LogLevel.Debug))
            ;
        _log = loggerFactory.CreateLogger<TortaRiaGeracaoDeBoleto>();
        InitializeComponent();
        // The handlers are attached here, before OnStart can call RunWorkerAsync.
        _backgroundWorker.DoWork += _backgroundWorker_DoWork;
        _backgroundWorker.RunWorkerCompleted += _backgroundWorker_RunWorkerCompleted;
    }

    private void _backgroundWorker_RunWorkerCompleted(object? sender, RunWorkerCompletedEventArgs e)
    {
        try
        {
            _log.LogInformation("Serviço " + _servicoDeConexao?.Name + " [Completed]");
        }
        catch (Exception ex)
        {
            var mensagemErro = $"Erro [{ex.Message}] ao parar o serviço [{_servicoDeConexao?.Name}]";
            _log.LogError(ex, mensagemErro);
            _servicoProcessamentoLogs?.GravarLogCasoNecessario(_servicoDeConexao?.Name!, ex, ex.Message);
        }
    }

    protected override void OnStart(string[] args)
    {
        try
        {
            _log.LogInformation("Serviço " + _servicoDeConexao?.Name + " [INICIANDO]");
            // RunWorkerAsync returns at once, so OnStart does not block while the loop runs. If
            // the worker is already busy it throws InvalidOperationException, which the catch
            // below logs.
            _backgroundWorker.RunWorkerAsync();
            _log.LogInformation("Serviço " + _servicoDeConexao?.Name + " [INICIADO]");
        }
        catch (Exception ex)
        {
            var mensagemErro = $"Erro [{ex.Message}] ao iniciar o serviço [{_servicoDeConexao?.Name}]";
            _log.LogError(ex, mensagemErro);
            _servicoProcessamentoLogs?.GravarLogCasoNecessario(_servicoDeConexao?.Name!, ex, mensagemErro);
        }

        // Runs even when starting failed, because the exception was caught above.
        base.OnStart(args);
    }

    private void _backgroundWorker_DoWork(object? sender, DoWorkEventArgs e)
    {
        try
        {
            // The worker is passed with the callback. An exception escaping the loop ends DoWork,
            // and RunWorkerCompleted then fires.
            ProcessoDoServico.ExecutarInfinitamente(_backgroundWorker, ExecutarGeracaoDeBoleto);
        }
        catch (Exception ex)
        {
            var mensagemErro = $"Erro [{ex.Message}] ao executar os processos do serviço [{_servicoDeConexao?.Name}]";
            _log.LogError(ex, mensagemErro);
            _servicoProcessamentoLogs?.GravarLogCasoNecessario(_servicoDeConexao?.Name!, ex, mensagemErro);
        }
    }

    protected override void OnStop()
    {
        try
        {
            _log.LogInformation("Serviço " + _servicoDeConexao?.Name + " [PARANDO]");
            // Already true from the field initializer; setting it again keeps CancelAsync valid.
            _backgroundWorker.WorkerSupportsCancellation = true;
            _backgroundWorker.CancelAsync();
            // Polls every 200 ms. OnStop returns only after the worker stops being busy, with no
            // upper bound on the wait.
            do
            {
                WinServiceThread.Sleep(200);
            } while (_backgroundWorker.IsBusy);

            _log.LogInformation("Serviço " + _servicoDeConexao?.Name + " [PARADO]");
        }
        catch (Exception ex)
        {
            var mensagemErro = $"Erro [{ex.Message}] ao parar o Serviço [{_servicoDeConexao?.Name}]";
            _log.LogError(ex, mensagemErro);
            _servicoProcessamentoLogs?.GravarLogCasoNecessario(_servicoDeConexao?.Name!, ex, mensagemErro);
        }

        base.OnStop();
    }

    private void ExecutarGeracaoDeBoleto()
    {
        try
        {
            // When it is not yet time, the method returns and _ultimaExecucao is left unchanged.
            if (!TempoDeExecucaoDosServicos.EhHoraDeExecutar(_servicoDeConexao!, _ultimaExecucao))
                return;

            // This call blocks until the child exits, so the timestamp below marks the end of the
            // run, not its start.
            AbrirNovoProcessoParaServico();
            _ultimaExecucao = DateTime.Now;
        }
        catch (Exception ex)
        {
            // Updated on failure as well, so the next schedule check measures from the failed
            // attempt.
            _ultimaExecucao = DateTime.Now;
            var mensagemErro = $"Erro [{ex.Message}] ao tentar processar no serviço [{_servicoDeConexao!.Name}]";
            _log.LogError(ex, mensagemErro);
            GravarLogErroServico(mensagemErro);
        }
    }

    private void AbrirNovoProcessoParaServico()
    {
        // Path of the running executable, or an empty string if MainModule is null.
        var meuCaminho = Process.GetCurrentProcess().MainModule?.FileName ?? "";
        // With service Id 7 the arguments read "--mult-geracao-cobranca
        // {ServiceIdExeArgumentName}=7".
        var parametros = $"{ProcessoGeracaoDeBoletoDeCobranca} {Program.ServiceIdExeArgumentName}={_servicoDeConexao!.Id}";

        // Shell execute with a visible, maximized window and the user profile loaded.
        var processInfo = new ProcessStartInfo(meuCaminho, parametros)
        {
            WindowStyle = ProcessWindowStyle.Maximized,
            UseShellExecute = true,
            CreateNoWindow = false,
            LoadUserProfile = true,
        };

        var novoProcesso = Process.Start(processInfo);
        // Process.Start can return null when no new process was started. That case is only logged,
        // so the caller still records the attempt time.
        if (novoProcesso == null)
        {
            var erroMensagem = "Não foi possível criar o novo processo para o serviço [" + _servicoDeConexao.Name + "]";
            _log.LogError(erroMensagem);
        }

        // Blocks the worker thread until the child process ends.
        novoProcesso?.WaitForExit();
    }

    public void ProcessarGeracaoCobranca()
    {
        try
        {
             // pt-BR is set for both the WinForms Application and the current thread, so
             // formatting and parsing later in this run use Brazilian conventions.
             Application.CurrentCulture = new CultureInfo("pt-BR");
            CultureInfo.CurrentCulture = new CultureInfo("pt-BR");
            
            _servicoDeConexao = InjecaoDependenciaInfraServico.Resolve<IInformacoesAmbiente>(this)
                .ServicoDeConexao
                ;
            
            // 0 when the service has no limit parameter; see ObterLimiteNotaPorProcesso.
            var limiteNotaPorProcesso = ObterLimiteNotaPorProcesso();
            var companyDb = InjecaoDependenciaInfraServico.Resolve<IEmpresaLogada>(this)
                .CompanyDb
                ;
            var servicoDeEmpresaLocal = InjecaoDependenciaInfraServico.Resolve<IServicoDeEmpresaLocal>(this);
            var empresas = servicoDeEmpresaLocal.ObterPor(companyDb);
            
            // There are two separate empty checks, one before and one after filtering by
            // ServicoHabilitado, each with its own message. Both return before DesconectarDiApi
            // runs.
            if (!empresas.Any())
            {
                _log.LogInformation("Nenhum empresa esta configurada no banco de dados [" + companyDb + "]!");
                return;
            }

            var servicoDeBoletoDeCobranca = InjecaoDependenciaInfraServico.Resolve<IServicoDeBoletoDeCobranca>(this);
            var servicoDeDocumentoImpressao = InjecaoDependenciaInfraServico.Resolve<IServicoDeDocumentoImpressao>(this);
            var validadorDeLicenca = InjecaoDependenciaInfraServico.Resolve<IValidadorDeLicenca>(this);
            
            empresas = empresas.Where(x => x.ServicoHabilitado).ToList();

            if (!empresas.Any())
            {
                _log.LogInformation("Nenhum empresa esta configurada para os serviços automáticos de geração de cobranças");
                return;
            }
            
            foreach (var empresa in empresas)
            {
                var documentos = servicoDeDocumentoImpressao
                    .ObterDocumentosParaProcesso(empresa, ProcessoDoServicoEnum.GeracaoDeBoleto, true, limiteNotaPorProcesso);

                if (!documentos.Any())
                {
                    _log.LogInformation($"Nenhum documento encontrado na empresa [{empresa.Codigo} - {empresa.NomeDaEmpresa}] para geração de cobrança");
                    continue;
                }

                try
                {
                    // The license is checked per company using a one-element collection. A failure
                    // skips only this company, is logged at Information level, and the loop
                    // continues.
                    validadorDeLicenca.VerificarLicenciamento([
                        new EmpresaLicenciamento
                        {
                            CodigoDaFilial = empresa.CodigoDaFilial,
                            BancoDeDados = empresa.BancoDeDados,
                        }
                    ]);
                }
                catch (Exception e)
                {
                    _log.LogInformation(e, $"Erro[{e.Message}] na processamento de geração de cobrança no servico {_servicoDeConexao.Name}]");
                    continue;
                }

                // Counts distinct (EmpresaId, TipoDeDocumentoEnum, DocumentoId) triples. Anonymous
                // types compare by value, so GroupBy removes duplicates: three documents, two
                // sharing the same triple, give 2.
                _log.LogInformation($"[{documentos.Select(d => new
                {
                    FilialId = d.EmpresaId,
                    d.TipoDeDocumentoEnum,
                    d.DocumentoId,
                }).GroupBy(d => d).Select(d=> d.Key).ToList().Count}] novo(s) documento(s)  incluído(s) na fila");
                
                _log.LogInformation($"Iniciando geração de cobranças da empresa [{empresa.Codigo} - {empresa.NomeDaEmpresa}]");
                // Set before each call. ExibirEGravarLogDoServico is passed as the callback that
                // receives progress and error messages.
                servicoDeBoletoDeCobranca.ChamadoPeloServico = true;
                servicoDeBoletoDeCobranca.GerarBoletoPeloServico(empresa, documentos, true, ExibirEGravarLogDoServico);
            }
            
            // Reached only after every enabled company has been visited. It disconnects the DI API
            // and then runs a generation-0 collection.
            var configurarStartup = InjecaoDependenciaInfraServico.Resolve<ISetStartup>(this);
            configurarStartup.DesconectarDiApi();
            GC.Collect(0);
        }
        catch (Exception e)
        {
            // Any failure outside the per-company license check ends the whole run, logged at
            // Information level.
            _log.LogInformation(e, $"Erro[{e.Message}] na processamento de geração de cobrança no servico {_servicoDeConexao?.Name}]");
        }
    }

    private int ObterLimiteNotaPorProcesso()
    {
        // The parameter name is upper-cased and compared with
        // NomeParametroLimiteDocumentoProcesso; the first match wins.
        var parametro = _servicoDeConexao!.Parametros?
                .FirstOrDefault(p => p.Nome?.ToUpper() == ProcessoDoServico.NomeParametroLimiteDocumentoProcesso)
            ;

        var quantidadeDocumentosPorProcesso = parametro?.Valor?
                .SomenteNumeros()
            ;

        // With no parameter or no value, decimal.Zero formatted with the invariant culture gives
        // "0", which To<int> turns into 0.
        return (quantidadeDocumentosPorProcesso ?? decimal.Zero.ToString(CultureInfo.InvariantCulture))
            .To<int>()
            ;
    }

    /// <summary>
    /// Messages containing "Erro:" go to the processing log and are logged as errors; all other
    /// messages are logged as information.
    /// </summary>
    private void ExibirEGravarLogDoServico(string mensagemErro, object? objException)
    {
        if (mensagemErro.Contains("Erro:"))
        {
            _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, mensagemErro, mensagemErro);
            if (objException is not null)
            {
                // The cast assumes any non-null objException is an Exception.
                var exception = (Exception)objException;
                _log.LogError(exception,  mensagemErro );
            }
            else
                _log.LogError(mensagemErro);

            return;
        }

        _log.LogInformation(mensagemErro);
    }

    private void GravarLogErroServico(string mensagemErro)
    {
        // Records the message with an empty string as the second argument, under the connection
        // service name.
        _servicoProcessamentoLogs?.GravarLogCasoNecessario(_servicoDeConexao!.Name!, "",  mensagemErro);
    }

    #region Component Designer generated code

    private IContainer? components = null;

    /// <summary>
    /// Frees the designer container only on an explicit dispose, then defers to ServiceBase.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// ServiceName is set from the class name, matching DefinicaoDeServico.NomeDoServico.
    /// </summary>
    private void InitializeComponent()
    {
        components = new Container();
        ServiceName = nameof(TortaRiaGeracaoDeBoleto);
    }

    #endregion
}

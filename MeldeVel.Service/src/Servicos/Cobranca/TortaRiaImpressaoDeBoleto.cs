/*
 * Runs as a Windows service that, when its timing check allows, starts another copy of its own
 * executable with a print switch and the connection id, then waits for that copy to exit. OnStart
 * starts a BackgroundWorker whose DoWork hands ExecutarImpressaoDeBoleto to
 * ProcessoDoServico.ExecutarInfinitamente, so each timing check and child launch happens on the
 * worker thread. ProcessarImpressaoBoleto does the printing itself: it finds the companies flagged
 * for automatic printing, then fetches and prints boletos and DANFEs for each one. OnStop cancels
 * the worker and blocks until it is no longer busy.
 */
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.DanfesEXmls;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Empresa.Filtro;
using MeldeVel.Dominio.CobrancaBancaria.Servicos;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.LogsServicos;
using MeldeVel.Service.Configuration;
using InventApp.Client.InfrasLiteDb;
using InventApp.Client.LiteDbLoggers;
using InventApp.Client.ServicesConnection;
using Microsoft.Extensions.Logging;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.ServiceProcess;

namespace MeldeVel.Service.Servicos.Cobranca;

internal class TortaRiaImpressaoDeBoleto : ServiceBase
{
    /// <summary>
    /// Nullable, and every use goes through ?., so recording to it is skipped when it resolves to
    /// null.
    /// </summary>
    private readonly IServicoProcessamentoLogs? _servicoProcessamentoLogs;
    private readonly ILogger<TortaRiaImpressaoDeBoleto> _log;
    /// <summary>
    /// Cancellation support is required by the CancelAsync call in OnStop.
    /// </summary>
    private readonly BackgroundWorker _backgroundWorker = new() { WorkerSupportsCancellation = true };
    /// <summary>
    /// Registration data for this service; ServicoDependencia names the monitor service's own
    /// NomeDoServico.
    /// </summary>
    public static readonly DefinicaoDeServico DefinicaoDeServico = new()
    {
        NomeDoServico = nameof(TortaRiaImpressaoDeBoleto),
        ClasseDoServico = typeof(TortaRiaImpressaoDeBoleto),
        Commando = "--impressaoboleto",
        NomeDeExibicao = "TortaRia [Impressão de Boleto de Cobrança]",
        ServicoDependencia = TortaRiaServiceMonitor.DefinicaoDeServico.NomeDoServico,
    };

    /// <summary>
    /// Command-line switch placed first in the child process arguments built by
    /// AbrirNovoProcessoParaServico.
    /// </summary>
    public const string ProcessoImpressaoDeBoleto = "--mult-impressao-cobranca";
    /// <summary>
    /// Starts as DateTime.MinValue and is handed to the timing check; it is updated after both a
    /// finished launch and a failed one.
    /// </summary>
    private DateTime _ultimaExecucao;
    private readonly InventApp.Client.ServicesConnection.Service _servicoDeConexao;

    public TortaRiaImpressaoDeBoleto()
    {
        var servico = InjecaoDependenciaInfraServico.Resolve<IInformacoesAmbiente>(this);
        _servicoDeConexao = servico.ServicoDeConexao;
        _servicoProcessamentoLogs = InjecaoDependenciaInfraServico.Resolve<IServicoProcessamentoLogs>(this);

        var todoOsEventoLogRepositorio = InjecaoDependenciaInfraServico.Resolve<RepositorioLiteDb<InventApp.Client.
            LiteDbLoggers.EventoLog>>(this);
        // Log entries go to the LiteDb event log repository at Debug level and above.
        var loggerFactory = LoggerFactory.Create(builder => builder.AddDbLiteProvider(todoOsEventoLogRepositorio, LogLevel.Debug));
        _log = loggerFactory.CreateLogger<TortaRiaImpressaoDeBoleto>();

        InitializeComponent();
        // Set after InitializeComponent so the nameof value replaces the literal assigned there.
        ServiceName = DefinicaoDeServico.NomeDoServico;

        _backgroundWorker.DoWork += _backgroundWorker_DoWork;
        _backgroundWorker.RunWorkerCompleted += _backgroundWorker_RunWorkerCompleted;
    }

    /// <summary>
    /// Raised once DoWork returns, meaning the endless loop has ended or its exception was caught
    /// and logged in DoWork.
    /// </summary>
    private void _backgroundWorker_RunWorkerCompleted(object? sender, RunWorkerCompletedEventArgs e)
    {
        try
        {
            _log.LogInformation("Serviço de Impressão de Boleto [Completed]");
        }
        catch (Exception exc)
        {
            var mensagem = $"Erro ao parar Impressão de Boleto [{exc.Message}]";
            _log.LogError(exc, mensagem);
            _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, exc, mensagem, "");
        }
    }

    /// <summary>
    /// Start errors, including RunWorkerAsync throwing when the worker is already busy, are logged
    /// and swallowed, so base.OnStart still runs.
    /// </summary>
    protected override void OnStart(string[] args)
    {
        try
        {
            _log.LogInformation("Serviço de Impressão de Boleto [INICIANDO]");
            _backgroundWorker.RunWorkerAsync();
            _log.LogInformation("Serviço de Impressão de Boleto [INICIADO]");
        }
        catch (Exception exc)
        {
            var mensagem = $"Erro ao iniciar serviço [{exc.Message}]";
            _log.LogError(exc, mensagem);
            _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, exc, mensagem, "");
        }

        base.OnStart(args);
    }

    /// <summary>
    /// Runs on a thread-pool thread; catching here lets the worker finish normally so
    /// RunWorkerCompleted and the IsBusy poll in OnStop see it end.
    /// </summary>
    private void _backgroundWorker_DoWork(object? sender, DoWorkEventArgs e)
    {
        try
        {
            ProcessoDoServico.ExecutarInfinitamente(_backgroundWorker, ExecutarImpressaoDeBoleto);
        }
        catch (Exception exc)
        {
            var mensagem = $"Erro ao executar os processos [{exc.Message}]";
            _log.LogError(exc, mensagem);
            _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, exc, mensagem, "");
        }
    }

    private void ExecutarImpressaoDeBoleto()
    {
        try
        {
            // When no run is due, this returns without touching _ultimaExecucao.
            if (!TempoDeExecucaoDosServicos.EhHoraDeExecutar(_servicoDeConexao, _ultimaExecucao)) return;
            AbrirNovoProcessoParaServico();
            // Reached only after the child process has exited, because
            // AbrirNovoProcessoParaServico waits for it.
            _ultimaExecucao = DateTime.Now;
        }
        catch (Exception exc)
        {
            // Also stamped on failure, so the timing check treats a failed launch the same as a
            // completed run.
            _ultimaExecucao = DateTime.Now;
            var mensagem = $"Houve um erro ao tentar processar [{exc.Message}]";
            _log.LogError(exc, mensagem);
            _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, exc, mensagem, "");
        }
    }

    private void AbrirNovoProcessoParaServico()
    {
        // Falls back to an empty path if the main module is unavailable; Process.Start then
        // throws, and ExecutarImpressaoDeBoleto catches it.
        var filePath = Process.GetCurrentProcess()?.MainModule?.FileName ?? "";
        // For a connection Id of 7 this gives the switch followed by a space and
        // ServiceIdExeArgumentName=7.
        var processo = $"{ProcessoImpressaoDeBoleto} {Program.ServiceIdExeArgumentName}={_servicoDeConexao.Id}";

        var processInfo = new ProcessStartInfo(filePath, processo)
        {
            WindowStyle = ProcessWindowStyle.Maximized,
            UseShellExecute = true,
            CreateNoWindow = false,
            LoadUserProfile = true,
        };
        // With shell execute, Process.Start can return null when no new process is started, so
        // only the error is logged.
        var process = Process.Start(processInfo);
        if (process == null)
        {
            _log.LogError("Não foi possível criar o novo processo para impressao de cobranca!");

        }
        // Blocks the worker thread until the child ends, so launches never overlap and OnStop also
        // waits for a running child.
        process?.WaitForExit();
    }

    public void ProcessarImpressaoBoleto()
    {
        // Both the WinForms culture and the thread culture are set to pt-BR, which governs how
        // numbers and dates are formatted during printing.
        System.Windows.Forms.Application.CurrentCulture = new CultureInfo("pt-BR");
        CultureInfo.CurrentCulture = new CultureInfo("pt-BR");

        var databaseName = InjecaoDependenciaInfraServico.Resolve<IEmpresaLogada>(this).CompanyDb;
        var servicoDeEmpresaLocal = InjecaoDependenciaInfraServico.Resolve<IServicoDeEmpresaLocal>(this);
        var filtroEmpresaLocal = new FiltroEmpresaLocal
        {
            ImpressaoAutomatica = true,
            BancoDeDados = databaseName,
        };
        // Only companies in the logged-in company's database with automatic printing turned on are
        // returned; none means nothing else runs, not even the DI API disconnect.
        var empresas = servicoDeEmpresaLocal.ObterPor(filtroEmpresaLocal);
        if (!empresas.Any())
        {
            _log.LogInformation("Nenhum empresa configurada para impressão automática no banco de dados [" + databaseName + "]!");
            return;
        }

        var servicoDeCobrancaBoleto = InjecaoDependenciaInfraServico.Resolve<IServicoDeBoletoDeCobranca>(this);
        var servicoDeDocumentoImpressao = InjecaoDependenciaInfraServico.Resolve<IServicoDeDocumentoImpressao>(this);
        var servicoDeDanfeXml = InjecaoDependenciaInfraServico.Resolve<IServicoDeDanfeXml>(this);

        foreach (var empresa in empresas)
        {
            try
            {
                // Empty defaults let the Any checks below work when a company has a print flag
                // turned off.
                List<DocumentoOuParcela> documentos = new();
                List<BoletoDeCobranca> boletos = new();
                if (empresa.ImpressaoBoleto)
                {
                    boletos = servicoDeCobrancaBoleto.ObterBoletosParaProcesso(empresa, ProcessoDoServicoEnum.ImprimirBoleto);
                }

                if (empresa.ImpressaoDeDanfe)
                {
                    _log.LogInformation($"Buscando os documento(s) ou DANFE disponível para impressão [{empresa.Codigo} - {empresa.NomeDaEmpresa}]");
                    documentos = servicoDeDocumentoImpressao.ObterDocumentosParaProcesso(empresa, ProcessoDoServicoEnum.ImprimirDanfe, true);
                    string mensagemDeLog = !documentos.Any() ? $"Nenhum Documento ou DANFE disponível para impressão para a empresa [{empresa.Codigo} - {empresa.NomeDaEmpresa}]" : 
                        $"Documentos encontrado para impressão [{string.Join(",", documentos.Select(c => c.DocumentoId))}] [{empresa.Codigo} - {empresa.NomeDaEmpresa}]";
                    _log.LogInformation(mensagemDeLog);
                }

                if (!boletos.Any() && !documentos.Any())
                {
                    _log.LogInformation($"Nenhum boleto ou DANFE disponível para impressão na empresa [{empresa.Codigo} - {empresa.NomeDaEmpresa}]");
                    continue;
                }

                if (boletos.Any())
                {
                    _log.LogInformation($"Iniciando a impressão de boletos da empresa [{empresa.Codigo} - {empresa.NomeDaEmpresa}]");

                    // These settings are assigned on the shared service for every company before
                    // printing.
                    servicoDeCobrancaBoleto.ChamadoPeloServico = true;
                    servicoDeCobrancaBoleto.LogDeErroServico = ExibirEGravarLogDoServico;
                    // Passing null as the second argument leaves its meaning to the boleto
                    // service; the carnê layout follows the company's own flag.
                    servicoDeCobrancaBoleto.ImprimirBoletos(boletos, null, empresa, ehCarne: empresa.ImprimirBoletoEmCarne);

                    _log.LogInformation($"Impressão de boletos realizado com sucesso, da empresa [{empresa.Codigo} - {empresa.NomeDaEmpresa}]");
                }
                else
                {
                    _log.LogInformation($"Nenhum boleto encontrado para impressão, na empresa [{empresa.Codigo} - {empresa.NomeDaEmpresa}]");
                }

                // With DANFE printing off, documentos is always empty, so this skips the "none
                // found" log.
                if (!empresa.ImpressaoDeDanfe) continue;

                if (documentos.Any())
                {
                    _log.LogInformation($"Iniciando a impressão de DANFEs para a empresa [{empresa.Codigo} - {empresa.NomeDaEmpresa}]");

                    servicoDeDanfeXml.ImprimirDanfe(empresa, documentos, ExibirEGravarLogDoServico);

                    _log.LogInformation($"Impressão de DANFEs realizada com sucesso, para a empresa [{empresa.Codigo} - {empresa.NomeDaEmpresa}]");
                }
                else
                {
                    _log.LogInformation($"Nenhum DANFE encontrado para impressão na empresa [{empresa.Codigo} - {empresa.NomeDaEmpresa}]");
                }
            }
            catch (Exception exc)
            {
                // A failure affects only the current company: it is logged here but not sent to
                // the processing-log service, and the loop moves on.
                string mensagemErro = $"Erro: na impressão [{exc.Message}]";
                _log.LogError(exc, mensagemErro);
            }
        }

        // Runs after every company has been tried, whether its printing failed or not.
        var iSetStartup = InjecaoDependenciaInfraServico.Resolve<ISetStartup>(this);
        iSetStartup.DesconectarDiApi();
        // Collects only generation 0.
        GC.Collect(0);
    }

    /// <summary>
    /// Callback handed to the boleto and DANFE services: messages without "Erro:" are logged as
    /// information, while messages containing it are also recorded through the processing-log
    /// service.
    /// </summary>
    private void ExibirEGravarLogDoServico(string mensagemErro, object? objException)
    {
        if (!mensagemErro.Contains("Erro:"))
        {
            _log.LogInformation(mensagemErro);
            return;
        }
        _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, mensagemErro, mensagemErro, "");
        if (objException != null)
            _log.LogError((Exception)objException, mensagemErro);
        else
            _log.LogError(mensagemErro);
    }

    protected override void OnStop()
    {
        try
        {
            _log.LogInformation("Serviço de Impressão de Boleto [PARANDO]");
            _backgroundWorker.WorkerSupportsCancellation = true;
            _backgroundWorker.CancelAsync();
            // Polls every 200 ms, sleeping at least once even when the worker is already idle; the
            // loop ends only after DoWork returns.
            do
            {
                Thread.Sleep(200);
            } while (_backgroundWorker.IsBusy);
            _log.LogInformation("Serviço de Impressão de Boleto [PARADO]");
        }
        catch (Exception exc)
        {
            var mensagem = $"Erro ao iniciar serviço [{exc.Message}]";
            _log.LogError(exc, mensagem);
            _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, exc, mensagem, "");
        }

        base.OnStop();
    }

    /// <summary>
    /// Created in InitializeComponent and disposed in Dispose when disposing is true.
    /// </summary>
    private IContainer components = null;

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
        components = new Container();
        ServiceName = "TortaRiaImpressaoDeBoleto";
    }
}

/*
 * Runs as a Windows service that repeatedly launches a copy of its own executable on a background
 * worker. Each copy gets a return-reading switch and this connection's id, and the worker waits
 * for it to exit. TempoDeExecucaoDosServicos.EhHoraDeExecutar decides when to launch, using the
 * time of the last finished run kept in _ultimaExecucao. ProcessarRetornoPagamento runs one pass
 * over the logged-in database: for each contract set to process returns by the service, it imports
 * files, validates open returns and then posts validated ones. A failing return is marked as an
 * error and the pass continues with the others. Failures go to a LiteDb-backed logger and, where
 * needed, to IServicoProcessamentoLogs.
 */
using MeldeVel.Dominio.Comum;
using InventApp.Client.LiteDbLoggers;
using InventApp.Client.ServicesConnection;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System.ComponentModel;
using System.Diagnostics;
using System.ServiceProcess;
using System.Windows.Forms;
using MeldeVel.Dominio;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.LogsServicos;
using MeldeVel.Dominio.ParametroGerais;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.RetornoDePagamento;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Service.Configuration;
using InventApp.Client.InfrasLiteDb;
using MeldeVel.Dominio.Licenciamentos;
using MeldeVel.Service.Servicos.Licenciamento;
using System.Globalization;

namespace MeldeVel.Service.Servicos.Pagamento;


internal class TortaRiaProcessamentoDeRetornoDePagamento : ServiceBase
{
    /// <summary>
    /// Describes the service to the host: its name, class, command-line switch "--procRetPag",
    /// display name, and a dependency on the monitor service's name.
    /// </summary>
    public static readonly DefinicaoDeServico DefinicaoDeServico = new()
    {
        NomeDoServico = "TortaRiaProcessamentoDeRetornoDePagamento",
        ClasseDoServico = typeof(TortaRiaProcessamentoDeRetornoDePagamento),
        Commando = "--procRetPag",
        NomeDeExibicao = "TortaRia [Processamento de Retorno de Pagamento]",
        ServicoDependencia = TortaRiaServiceMonitor.DefinicaoDeServico.NomeDoServico
    };

    /// <summary>
    /// Holds the end time of the last successful child run. It stays at DateTime's default until
    /// the first run completes.
    /// </summary>
    private DateTime _ultimaExecucao;
    /// <summary>
    /// Cancellation is enabled here and again in OnStop before CancelAsync, which would throw
    /// without it.
    /// </summary>
    private readonly BackgroundWorker _backgroundWorker = new() { WorkerSupportsCancellation = true };
    /// <summary>
    /// Nullable and reassigned in ProcessarRetornoPagamento, so every use goes through "?.".
    /// </summary>
    private IServicoProcessamentoLogs? _servicoProcessamentoLogs;
    private readonly InventApp.Client.ServicesConnection.Service _servicoDeConexao;
    private readonly ILogger<TortaRiaProcessamentoDeRetornoDePagamento> _log;
    /// <summary>
    /// The switch passed to the launched copy of this executable, followed by the service id
    /// argument.
    /// </summary>
    public const string ProcessoLeituraRetornoPagamento = "--mult-retorno-pag-leitura";

    public TortaRiaProcessamentoDeRetornoDePagamento()
    {
        var ambiente = InjecaoDependenciaInfraServico.Resolve<IInformacoesAmbiente>(this);
        _servicoDeConexao = ambiente.ServicoDeConexao;

        _servicoProcessamentoLogs =
            InjecaoDependenciaInfraServico.Resolve<IServicoProcessamentoLogs>(this);

        var todoOsEventoLogRepositorio =
            InjecaoDependenciaInfraServico.Resolve<RepositorioLiteDb<EventoLog>>(this);

        // Logs at Debug level and above are written to the LiteDb EventoLog repository.
        var loggerFactory = LoggerFactory.Create(builder =>
            builder.AddDbLiteProvider(todoOsEventoLogRepositorio, LogLevel.Debug));
        _log = loggerFactory.CreateLogger<TortaRiaProcessamentoDeRetornoDePagamento>();
        InitializeComponent();
        // Replaces the literal that InitializeComponent set with the name from DefinicaoDeServico.
        ServiceName = DefinicaoDeServico.NomeDoServico;
        _backgroundWorker.DoWork += _backgroundWorker_DoWork;
        _backgroundWorker.RunWorkerCompleted += _backgroundWorker_RunWorkerCompleted;
    }

    /// <summary>
    /// Runs after DoWork returns, whether it finished normally or its exception was caught.
    /// </summary>
    private void _backgroundWorker_RunWorkerCompleted(object? sender, RunWorkerCompletedEventArgs e)
    {
        try
        {
            _log.LogInformation("Serviço de Processamento de Retorno de Pagamento [Completed]");
        }
        catch (Exception exception)
        {
            var mensagemErro = "Erro ao parar Serviço de Processamento de Retorno de Pagamento [" + exception.Message + "]";
            _log.LogError(exception, mensagemErro);
            _servicoProcessamentoLogs?.GravarLogCasoNecessario(
                DefinicaoDeServico.NomeDoServico,
                exception,
                mensagemErro);
        }
    }

    protected override void OnStart(string[] args)
    {
        try
        {
            _log.LogInformation("Serviço de Processamento de Retorno de Pagamento[INICIANDO]");
            // RunWorkerAsync throws if the worker is already busy. That error is caught below, and
            // base.OnStart still runs.
            _backgroundWorker.RunWorkerAsync();
            _log.LogInformation("Serviço de Processamento de Retorno de Pagamento[INICIADO]");
        }
        catch (Exception exception)
        {
            var mensagemErro = "Erro ao iniciar Serviço de Processamento de Retorno de Pagamento [" + exception.Message + "]";
            _log.LogError(exception, mensagemErro);
            _servicoProcessamentoLogs?.GravarLogCasoNecessario(
                DefinicaoDeServico.NomeDoServico,
                exception,
                mensagemErro);
        }
        base.OnStart(args);
    }

    private void _backgroundWorker_DoWork(object? sender, DoWorkEventArgs e)
    {
        try
        {
            // Hands the worker and the per-tick callback to
            // ProcessoDoServico.ExecutarInfinitamente. An exception escaping it is logged, and
            // DoWork then returns, which ends the worker.
            ProcessoDoServico.ExecutarInfinitamente(_backgroundWorker, ExecutarProcessamentoDeRetorno);
        }
        catch (Exception exception)
        {
            var mensagemErro = "Erro ao executar os processos Serviço de Processamento de Retorno de Pagamento [" + exception.Message + "]";
            _log.LogError(exception, mensagemErro);
            _servicoProcessamentoLogs?.GravarLogCasoNecessario(
                DefinicaoDeServico.NomeDoServico,
                exception,
                mensagemErro);
        }
    }

    protected override void OnStop()
    {
        try
        {
            _log.LogInformation("Serviço de Processamento de Retorno de Pagamento [PARANDO]");

            // CancelAsync throws when cancellation is not supported, so the flag is set again
            // before the call.
            _backgroundWorker.WorkerSupportsCancellation = true;
            _backgroundWorker.CancelAsync();
            // Blocks OnStop, sleeping 200 ms at a time, until DoWork has returned. The loop always
            // sleeps at least once, even if the worker is already idle.
            do
            {
                Thread.Sleep(200);
            } while (_backgroundWorker.IsBusy);
            _log.LogInformation("Serviço de Processamento de Retorno de Pagamento [PARADO]");
        }
        catch (Exception exception)
        {
            var mensagemErro = "Erro ao iniciar Serviço de Processamento de Retorno de Pagamento [" + exception.Message + "]";
            _log.LogError(exception, mensagemErro);
            _servicoProcessamentoLogs?.GravarLogCasoNecessario(
                DefinicaoDeServico.NomeDoServico,
                exception,
                mensagemErro);
        }

        base.OnStop();
    }

    /// <summary>
    /// Called on each tick. Returns early when it is not time yet, and otherwise runs one child
    /// process to completion.
    /// </summary>
    private void ExecutarProcessamentoDeRetorno()
    {
        try
        {
            if (!TempoDeExecucaoDosServicos.EhHoraDeExecutar(_servicoDeConexao, _ultimaExecucao))
                return;

            AbrirNovoProcessoParaServico();
            // Set only after the child has exited, so the timing counts from the end of a run. If
            // the launch throws, the value is unchanged and a later tick can try again.
            _ultimaExecucao = DateTime.Now;
            GC.Collect();
        }
        catch (Exception exception)
        {
            var mensagemErro = $"Houve um erro ao tentar processar Serviço de Processamento de Retorno de Pagamento [{exception.Message}]";
            _log.LogError(exception, mensagemErro);
            _servicoProcessamentoLogs?.GravarLogCasoNecessario(
                DefinicaoDeServico.NomeDoServico,
                exception,
                mensagemErro);

            GC.Collect();
        }
    }

    private void AbrirNovoProcessoParaServico()
    {
        // If MainModule is null the path is empty, and Process.Start then throws.
        // ExecutarProcessamentoDeRetorno catches that.
        var caminho = Process.GetCurrentProcess().MainModule?.FileName ?? "";
        // For example, with Id 7 the arguments are "--mult-retorno-pag-leitura", then
        // Program.ServiceIdExeArgumentName, "=" and "7".
        var argumentos = $"{ProcessoLeituraRetornoPagamento} {Program.ServiceIdExeArgumentName}={_servicoDeConexao.Id}";
        ProcessStartInfo procInfo = new ProcessStartInfo(caminho, argumentos)
        {
            WindowStyle = ProcessWindowStyle.Maximized,
            UseShellExecute = true,
            CreateNoWindow = false,
            LoadUserProfile = true
        };
        // With UseShellExecute set to true, Process.Start can return null when no new process is
        // started.
        var proc = Process.Start(procInfo);


        if (proc == null)
        {
            _log.LogError("Não foi possível criar o novo processo para o processamento do retorno !!");
        }

        // Blocks the worker until the child exits, so only one child runs at a time.
        proc?.WaitForExit();
    }

    /// <summary>
    /// Runs one complete pass for the current database. It resolves its own services rather than
    /// using the constructor's, except for the connection service and the logger.
    /// </summary>
    public void ProcessarRetornoPagamento()
    {
        // Sets both the application culture and the thread culture to pt-BR, so parsing and
        // formatting during processing follow that culture.
        Application.CurrentCulture = new System.Globalization.CultureInfo("pt-BR");
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("pt-BR");

        // The same limit is passed to import and to both status queries.
        var quantidadeDeNotasParaImportacao = ObterLimiteNotaPorProcesso();

        var bancoDeDadosAtual = InjecaoDependenciaInfraServico.Resolve<IEmpresaLogada>(this).CompanyDb;

        _log.LogInformation("Iniciando os processamentos da base de dados [" + bancoDeDadosAtual + "]");

        // Resolved outside the try block so both the error path and the normal ending can call
        // DesconectarDiApi.
        var startup = InjecaoDependenciaInfraServico.Resolve<ISetStartup>(this);

        try
        {
            var todosOsRetornoDePagamento = InjecaoDependenciaInfraServico.Resolve<ITodosOsRetornoDePagamento>(this);
            var servicoRetornoDePagamento = InjecaoDependenciaInfraServico.Resolve<IServicoDeRetornoDePagamento>(this);
            var todosOsContratos = InjecaoDependenciaInfraServico.Resolve<ITodosOsContratos>(this);

            _servicoProcessamentoLogs = InjecaoDependenciaInfraServico.Resolve<IServicoProcessamentoLogs>(this);

            var todosOsContratosQueProcessaRetornoPeloServico = todosOsContratos.ObterTodosQueProcessaRetornoPeloServico();
            // Set again before every call on the service, so each call sees it as true even if an
            // earlier call changed it.
            servicoRetornoDePagamento.ChamadoPeloServico = true;

            // When no general parameters exist, a default with one attempt is used.
            var configuracaoGeral = InjecaoDependenciaInfraServico.Resolve<ITodosOsParametrosGerais>(this).Obter() ??
                                    new ParametroGeral
                                    {
                                        NrTentativaProcessamentoRetorno = 1
                                    };
            // Values below 1 become 1: for example 0 or -2 give 1, and 3 stays 3.
            int tentativaProcessarRetorno = configuracaoGeral.NrTentativaProcessamentoRetorno < 1 ? 1.To<int>() : configuracaoGeral.NrTentativaProcessamentoRetorno;

            // Returning here skips the closing log, DesconectarDiApi and GC.Collect at the end of
            // the method.
            if (!todosOsContratosQueProcessaRetornoPeloServico.Any())
            {
                _log.LogInformation("Nenhum contrato configurado para processar retorno pelo serviço na base de dados [" + bancoDeDadosAtual + "]");
                return;
            }

            // Import, validation and posting run in that order for each contract. An import
            // failure is logged, and validation and posting still run for that contract.
            foreach (var contrato in todosOsContratosQueProcessaRetornoPeloServico)
            {
                try
                {
                    _log.LogInformation($"Importando arquivos do contrato [{contrato.DescricaoComContaEBanco}] da base de dados [{bancoDeDadosAtual}]");
                    servicoRetornoDePagamento.ChamadoPeloServico = true;
                    servicoRetornoDePagamento.ProcessarRetornoAutomatico(contrato, ExibirEGravarLogDoServico, quantidadeDeNotasParaImportacao);
                    _log.LogInformation($"Arquivos do contrato [{contrato.DescricaoComContaEBanco}] da base de dados [{bancoDeDadosAtual}], importados com sucesso!");
                }
                catch (Exception exception)
                {
                    var mensagemErro = $"Erro [{exception.Message}] processo de importação de arquivos para contrato [{contrato.DescricaoComContaEBanco}] da base de dados [{bancoDeDadosAtual}]";
                    _log.LogError(exception, mensagemErro);
                    _servicoProcessamentoLogs?.GravarLogCasoNecessario(
                        DefinicaoDeServico.NomeDoServico,
                        exception,
                        mensagemErro);
                }

                #region Validação de Retorno

                // Fetches open returns for this contract, bounded by the per-process limit and the
                // attempt count.
                var todosOsRetornoDePagamentos =
                    todosOsRetornoDePagamento
                    .ObterTodasPorStatus(StatusDoRetornoDeOrdemDePagamento.Aberto, contrato.Codigo, quantidadeDeNotasParaImportacao, tentativaProcessarRetorno);

                if (todosOsRetornoDePagamentos.Any())
                {
                    todosOsRetornoDePagamentos
                        .ForEach(retorno =>
                        {
                            try
                            {
                                _log.LogInformation($"Validando o arquivo [{retorno.Descricao}] do [{contrato.DescricaoComContaEBanco}] da base de dados [{bancoDeDadosAtual}]");
                                servicoRetornoDePagamento.ChamadoPeloServico = true;
                                // Each return is validated on its own, so a failure marks only
                                // that return as an error.
                                servicoRetornoDePagamento.Validar(new List<RetornoDeOrdemDePagamento> { retorno }, null);
                                _log.LogInformation($"Arquivo [{retorno.Descricao}] do contrato [{contrato.DescricaoComContaEBanco}] da base de dados [{bancoDeDadosAtual}], validados com sucesso!");
                            }
                            catch (Exception exception)
                            {
                                var mensagemErro = $"Erro [{exception.Message}] ba validação do retorno [{retorno.Codigo}] de pagamento do contrato [{contrato.DescricaoComContaEBanco}] da base de dados {bancoDeDadosAtual}";
                                _log.LogError(exception, mensagemErro);
                                _servicoProcessamentoLogs?.GravarLogCasoNecessario(
                                    DefinicaoDeServico.NomeDoServico,
                                    exception,
                                    mensagemErro);

                                servicoRetornoDePagamento.ChamadoPeloServico = true;
                                servicoRetornoDePagamento.AtualizarStatusRetornoComoErroNoProcessamento(new List<RetornoDeOrdemDePagamento> { retorno });
                            }
                        });
                }

                #endregion

                #region Baixa de Pagamento

                // Queried after validation, so returns validated just above are included in
                // posting.
                var retornoComEstado = todosOsRetornoDePagamento
                    .ObterTodasPorStatus(StatusDoRetornoDeOrdemDePagamento.Validado, contrato.Codigo, quantidadeDeNotasParaImportacao, tentativaProcessarRetorno);
                // With nothing validated, the summary log is skipped and the next contract starts.
                if (!retornoComEstado.Any())
                {
                    continue;
                }
                _log.LogInformation($"Processando as baixas dos arquivos do contrato [{contrato.DescricaoComContaEBanco}] da base de dados [{bancoDeDadosAtual}]");

                // Reset for each contract. It is set inside the lambda and decides the summary
                // wording.
                var houveErro = false;
                retornoComEstado.ForEach(retorno =>
                  {
                      try
                      {
                          _log.LogInformation($"Processando o arquivo [{retorno.Descricao}] do [{contrato.DescricaoComContaEBanco}] da base de dados [{bancoDeDadosAtual}]");
                          servicoRetornoDePagamento.ChamadoPeloServico = true;
                          // The same callback used during import receives the service's messages
                          // and sorts them into errors and information.
                          servicoRetornoDePagamento.Processar(new List<RetornoDeOrdemDePagamento> { retorno }, ExibirEGravarLogDoServico);
                      }
                      catch (Exception exception)
                      {
                          var mensagemErro = $"Erro [{exception.Message}] no processamento de retorno [{retorno.Codigo}] de pagamento do contrato [{contrato.DescricaoComContaEBanco}] da base de dados {bancoDeDadosAtual}";
                          _log.LogError(exception, mensagemErro);
                          _servicoProcessamentoLogs?.GravarLogCasoNecessario(
                              DefinicaoDeServico.NomeDoServico,
                              exception,
                              mensagemErro);

                          servicoRetornoDePagamento.ChamadoPeloServico = true;
                          servicoRetornoDePagamento.AtualizarStatusRetornoComoErroNoProcessamento(new List<RetornoDeOrdemDePagamento> { retorno });
                          houveErro = true;
                      }
                  });

                var msgProcessamento = houveErro ? "Erro" : "Sucesso";
                var mensagemErroParaRetorno = $"Baixas dos arquivos do contrato [{contrato.DescricaoComContaEBanco}] da base de dados [{bancoDeDadosAtual}], processadas com {msgProcessamento}!";
                _log.LogInformation(mensagemErroParaRetorno);
                // Only a failed batch is recorded, with an empty string as the second argument.
                if (houveErro)
                    _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, "", mensagemErroParaRetorno);
                #endregion
            }
        }
        catch (Exception exception)
        {
            // Reached when an exception escapes the per-contract handlers, for example while
            // resolving services or fetching returns. The remaining contracts are then skipped.
            var mensagemErro = "Erro [" + exception.Message + "] no processamento de retorno de pagamento da base de dados " + bancoDeDadosAtual;
            _log.LogError(exception, mensagemErro);
            _servicoProcessamentoLogs?.GravarLogCasoNecessario(
                DefinicaoDeServico.NomeDoServico,
                exception,
                mensagemErro);
            // Disconnects here, and execution then continues to the common ending below.
            startup.DesconectarDiApi();
            GC.Collect();
        }

        _log.LogInformation("Processamentos concluídos para a base de dados [" + bancoDeDadosAtual + "]");
        startup.DesconectarDiApi();
        GC.Collect();
    }

    /// <summary>
    /// Looks up the connection parameter whose name, upper-cased, matches
    /// ProcessoDoServico.NomeParametroLimiteDocumentoProcesso.
    /// </summary>
    private int ObterLimiteNotaPorProcesso()
    {
        var parametro =
             _servicoDeConexao.Parametros?.FirstOrDefault(p =>
                 p.Nome?.ToUpper() == ProcessoDoServico.NomeParametroLimiteDocumentoProcesso);

        // Uses the parameter value passed through SomenteNumeros, or "0" when the parameter or its
        // value is missing.
        var parametroValor = (parametro?.Valor)?.SomenteNumeros() ?? decimal.Zero.ToString(CultureInfo.InvariantCulture);

        // For example, a missing parameter gives "0", which converts to 0.
        var limite = parametroValor.To<int>();

        return limite;
    }

    /// <summary>
    /// Callback passed to the return service for its messages. Only messages containing "Erro:"
    /// count as errors.
    /// </summary>
    private void ExibirEGravarLogDoServico(string mensagemErro, object? objException)
    {
        if (mensagemErro.Contains("Erro:"))
        {
            // The message is passed as both of the last two arguments.
            _servicoProcessamentoLogs?.GravarLogCasoNecessario(
                DefinicaoDeServico.NomeDoServico,
                mensagemErro,
                mensagemErro);

            // A non-null objException is cast, so it must be an Exception or the cast throws.
            if (objException != null)
                _log.LogError((Exception)objException, mensagemErro);
            else _log.LogError(mensagemErro);
        }
        else _log.LogInformation(mensagemErro);

    }

    #region Mera burocrata

    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer? components = null;

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        // Disposes the designer container only on an explicit dispose, and always calls the base
        // class.
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        ServiceName = "TortaRiaProcessamentoDeRetornoDePagamento";
    }

    #endregion

    #endregion
}

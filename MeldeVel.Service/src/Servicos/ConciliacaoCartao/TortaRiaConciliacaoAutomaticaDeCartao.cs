/*
 * Runs card reconciliation as a Windows service. A background worker repeatedly checks whether it
 * is time to run. When it is, the worker starts a second copy of the current executable with the
 * reconciliation argument and the connection's service id, and blocks until that process exits.
 * The public ProcessarConciliacaoAutomaticaCartao does the reconciliation: for each consolidator
 * flagged for service reconciliation it loads sales and payment movements, validates and settles
 * them, logs per-movement errors and marks every loaded movement as processed. The constructor
 * sets up the connection service, the logger and the worker handlers before OnStart launches the
 * worker, and OnStop cancels the worker and waits for it.
 */
using System.Diagnostics;
using System.Globalization;
using System.Windows.Forms;
using System.ComponentModel;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.DependencyInjection;
using MeldeVel.Service.Configuration;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ConsolidadorCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao.Filtro;
using MeldeVel.Dominio.LogsServicos;
using InventApp.Client.ServicesConnection;
using InventApp.Client.InfrasLiteDb;
using InventApp.Client.LiteDbLoggers;

namespace MeldeVel.Service.Servicos.ConciliacaoCartao;

/// <summary>
/// Windows service whose real work runs on the BackgroundWorker, so the OnStart and OnStop
/// callbacks return without running reconciliation themselves.
/// </summary>
internal class TortaRiaConciliacaoAutomaticaDeCartao : System.ServiceProcess.ServiceBase
{
    /// <summary>
    /// First command-line argument given to the child process built in
    /// AbrirNovoProcessoParaServico.
    /// </summary>
    public const string ProcessoConciliacaoAutomaticaCartao = "--mult-conciliacao-automatica-cartao";
    /// <summary>
    /// NomeDoServico becomes ServiceName and is also the source name passed to every
    /// GravarLogCasoNecessario call in this class.
    /// </summary>
    public static readonly DefinicaoDeServico DefinicaoDeServico = new()
    {
        NomeDoServico = "TortaRiaConciliacaoAutomaticaDeCartao",
        ClasseDoServico = typeof(TortaRiaConciliacaoAutomaticaDeCartao),
        Commando = "--procConcAutCartao",
        NomeDeExibicao = "TortaRia [Conciliação Automática de Cartão]",
        ServicoDependencia = TortaRiaServiceMonitor.DefinicaoDeServico.NomeDoServico
    };

    /// <summary>
    /// Starts as DateTime.MinValue and is updated only after a child process has been launched and
    /// waited on without an exception.
    /// </summary>
    private DateTime _ultimaExecucao;

    private readonly InventApp.Client.ServicesConnection.Service _servicoDeConexao;
    private readonly IServicoProcessamentoLogs? _servicoProcessamentoLogs;
    private readonly ILogger _log;
    /// <summary>
    /// Cancellation support must be on, because CancelAsync in OnStop throws
    /// InvalidOperationException otherwise.
    /// </summary>
    private readonly BackgroundWorker _backgroundWorker = new() { WorkerSupportsCancellation =  true };

    private System.ComponentModel.IContainer? components = null;

    public TortaRiaConciliacaoAutomaticaDeCartao()
    {
        // Dependencies are resolved with this instance as the argument, both here and in
        // ProcessarConciliacaoAutomaticaCartao.
        var informacoesAmbiente = InjecaoDependenciaInfraServico.Resolve<IInformacoesAmbiente>(this);
        _servicoDeConexao = informacoesAmbiente.ServicoDeConexao;
        _servicoProcessamentoLogs = InjecaoDependenciaInfraServico.Resolve<IServicoProcessamentoLogs>(this);

        var logRepositorio = InjecaoDependenciaInfraServico.Resolve<RepositorioLiteDb<EventoLog>>(this);
        // The logger writes to the LiteDb EventoLog repository and keeps Debug level and above.
        var loggerFactory = LoggerFactory.Create(builder => builder.AddDbLiteProvider(logRepositorio, LogLevel.Debug));
        _log = loggerFactory.CreateLogger<TortaRiaConciliacaoAutomaticaDeCartao>();

        // InitializeComponent sets a different ServiceName, so the assignment below must come
        // after it to leave the definition's name in place.
        InitializeComponent();

        ServiceName = DefinicaoDeServico.NomeDoServico;

        // Handlers are attached in the constructor, before OnStart can call RunWorkerAsync.
        _backgroundWorker.DoWork += _backgroundWorker_DoWork;
        _backgroundWorker.RunWorkerCompleted += _backgroundWorker_RunWorkerCompleted;
    }

    /// <summary>
    /// Runs once DoWork returns, whether the loop ended or its exception was caught and logged in
    /// DoWork.
    /// </summary>
    private void _backgroundWorker_RunWorkerCompleted(object? sender, RunWorkerCompletedEventArgs e)
    {
        try
        {
            _log.LogInformation("Serviço de Conciliação Automática de Cartão [Completed]");
        }
        catch (Exception exception)
        {
            var mensagem = $"Erro ao parar Serviço de Conciliação Automática de Cartão [{exception.Message}]";
            _log.LogError(exception, mensagem);
            _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, exception, mensagem);
        }
    }

    protected override void OnStart(string[] args)
    {
        try
        {
            _log.LogInformation("Serviço de Conciliação Automática de Cartão [INICIANDO]");
            // RunWorkerAsync throws InvalidOperationException if the worker is already busy; that
            // is logged in the catch, and base.OnStart still runs.
            _backgroundWorker.RunWorkerAsync();
            _log.LogInformation("Serviço de Conciliação Automática de Cartão [INICIADO]");
        }
        catch (Exception exception)
        {
            var mensagem = $"Erro ao iniciar serviço Serviço de Conciliação Automática de Cartão [{exception.Message}]";
            _log.LogError(exception, mensagem);
            _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, exception, mensagem);
        }

        base.OnStart(args);
    }

    private void _backgroundWorker_DoWork(object? sender, DoWorkEventArgs e)
    {
        try
        {
            // If an exception escapes this loop, it is logged and DoWork returns. Nothing here
            // restarts the worker, so the service keeps running without doing reconciliation.
            ProcessoDoServico.ExecutarInfinitamente(_backgroundWorker, ExecutarConciliacaoAutomaticaDeCartao);
        }
        catch (Exception exception)
        {
            var mensagem = $"Erro ao executar os processos Serviço de Conciliação Automática de Cartão [{exception.Message}]";
            _log.LogError(exception, mensagem);
            _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, exception, mensagem);
        }
    }

    protected override void OnStop()
    {
        try
        {
            _log.LogInformation("Serviço de Conciliação Automática de Cartão [PARANDO]");

            // Set again so that CancelAsync cannot throw for lack of cancellation support.
            _backgroundWorker.WorkerSupportsCancellation = true;
            _backgroundWorker.CancelAsync();

            // Polls every 200 ms until DoWork has returned. This includes time spent waiting for a
            // running child process, so stopping lasts until that process exits.
            do
            {
                System.Threading.Thread.Sleep(200);
            } while (_backgroundWorker.IsBusy);
            _log.LogInformation("Serviço de Conciliação Automática de Cartão [PARADO]");
        }
        catch (Exception exception)
        {
            var mensagem = $"Erro ao iniciar serviço Serviço de Conciliação Automática de Cartão [{exception.Message}]";
            _log.LogError(exception, mensagem);
            _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, exception, mensagem);
        }

        base.OnStop();
    }

    private void ExecutarConciliacaoAutomaticaDeCartao()
    {
        try
        {
            // Compares the last-run time against the connection's schedule; on the first pass that
            // time is DateTime.MinValue.
            if (!TempoDeExecucaoDosServicos.EhHoraDeExecutar(_servicoDeConexao, _ultimaExecucao))
                return;

            AbrirNovoProcessoParaServico();
            // Recorded after the child process exits, so the interval is counted from the end of a
            // run. If the launch throws, the old time is kept for the next check.
            _ultimaExecucao = System.DateTime.Now;
        }
        catch (Exception exception)
        {
            var mensagem = $"Houve um erro ao tentar processar Serviço de Conciliação Automática de Cartão [{exception.Message}]";
            _log.LogError(exception, mensagem);
            _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, exception, mensagem);

            // Forces a collection after a failed cycle before control returns to the loop.
            GC.Collect();
        }
    }

    private void AbrirNovoProcessoParaServico()
    {
        // Relaunches this same executable. The path falls back to an empty string when no main
        // module is available.
        var caminhoDoExe = Process.GetCurrentProcess().MainModule?.FileName ?? "";
        // With a connection Id of 7, the arguments are the constant above, a space, then
        // Program.ServiceIdExeArgumentName followed by "=7".
        var argumentos = $"{ProcessoConciliacaoAutomaticaCartao} {Program.ServiceIdExeArgumentName}={_servicoDeConexao.Id}";
        var startInfo = new System.Diagnostics.ProcessStartInfo(caminhoDoExe, argumentos)
        {
            WindowStyle = System.Diagnostics.ProcessWindowStyle.Maximized,
            UseShellExecute = true,
            CreateNoWindow = false,
            LoadUserProfile = true
        };

        // With UseShellExecute set, Process.Start can return null when no new process is created.
        // That case is logged and the wait is skipped, but the caller still records the run time.
        var process = Process.Start(startInfo);
        if (process == null)
        {
            _log.LogError("Não foi possível criar o novo processo para o processamento de conciliação de cartão !!");
        }

        // Blocks the worker thread until the child exits, so two reconciliation processes are
        // never started by this loop at the same time.
        process?.WaitForExit();
    }

    public void ProcessarConciliacaoAutomaticaCartao()
    {
        // Sets pt-BR for both the WinForms application culture and the current thread culture
        // before any formatting or parsing below.
        Application.CurrentCulture = new CultureInfo("pt-BR");
        CultureInfo.CurrentCulture = new CultureInfo("pt-BR");

        // The company database name is read once and used only in the log messages.
        var bancoDeDadosAtual = InjecaoDependenciaInfraServico.Resolve<IEmpresaLogada>(this).CompanyDb;
        _log.LogInformation($"Iniciando os processamentos da base de dados [{bancoDeDadosAtual}]");
        try
        {
            // One limit, read from the connection parameters, is used for every consolidator's
            // queries.
            var limiteDeRegistrosPorProcesso = ObterLimiteDeRegistrosPorProcesso();

            var todosConsolidadorDeCartao = InjecaoDependenciaInfraServico.Resolve<ITodosConsolidadorDeCartao>(this);
            var servicoDeMovimentoDeCartao = InjecaoDependenciaInfraServico.Resolve<IServicoDeMovimentoDeCartao>(this);
            // Only consolidators with ConciliarPeloServico set take part in the loop.
            var consolidadores = todosConsolidadorDeCartao.ObterTodos().Where(x => x.ConciliarPeloServico).ToList();
            servicoDeMovimentoDeCartao.ChamadoPeloServico = true;

            // This return leaves before the closing steps below, so GC.Collect and
            // DesconectarDiApi do not run on this path.
            if (!consolidadores.Any())
            {
                _log.LogInformation($"Nenhum Consolidador configurado para Conciliação Automática de Cartão pelo serviço na base de dados [{bancoDeDadosAtual}]");
                return;
            }

            foreach (var consolidador in consolidadores)
            {
                // This call is outside the inner try. An exception here goes to the outer catch,
                // which skips the remaining consolidators and leaves this consolidator's movements
                // unmarked.
                var movimentos = ObterMovimentoParaConciliar(bancoDeDadosAtual, limiteDeRegistrosPorProcesso, servicoDeMovimentoDeCartao, consolidador);

                try
                {
                    // The continue still runs the finally block, which then receives an empty
                    // list.
                    if (!movimentos.Any())
                    {
                        _log.LogInformation($"Nenhum movimento encontrado para a conciliação Consolidador [{consolidador.Codigo} - {consolidador.Nome}] da base de dados [{bancoDeDadosAtual}]");
                        continue;
                    }

                    _log.LogInformation($"Realizando a identificação dos comprovantes do extrato da adquirente para o Consolidador [{consolidador.Codigo} - {consolidador.Nome}] da base de dados [{bancoDeDadosAtual}]");

                    // The combined list is split by origin, matching the two queries:
                    // ManualViaArquivo rows go to sales validation and AutomaticaViaArquivo rows
                    // go to payment validation.
                    var vendasSelecionadas = servicoDeMovimentoDeCartao.ValidaConciliacaoAutomaticaDeVenda(movimentos.Where(c => c.OrigemEnum == TipoDeConciliacao.ManualViaArquivo).ToList(), default);
                    var recebimentoSelecionados = servicoDeMovimentoDeCartao.ValidaConciliacaoAutomaticaDePagamento(movimentos.Where(c => c.OrigemEnum == TipoDeConciliacao.AutomaticaViaArquivo).ToList(), default);

                    // When nothing is selected, this is only logged; the finally block still marks
                    // the loaded movements.
                    if(!vendasSelecionadas.Any() && !recebimentoSelecionados.Any()) 
                        _log.LogInformation($"Nenhum movimento de extrato da adquirente foi identificado na conciliação, para o Consolidador [{consolidador.Codigo} - {consolidador.Nome}] da base de dados [{bancoDeDadosAtual}]");

                    if (vendasSelecionadas.Any())
                    {
                        _log.LogInformation($"Conciliação de Cartão Vendas, para o Consolidador [{consolidador.Codigo} - {consolidador.Nome}] da base de dados [{bancoDeDadosAtual}]");
                        servicoDeMovimentoDeCartao.ProcessarConciliacaoDeVenda(vendasSelecionadas);
                    }

                    if (recebimentoSelecionados.Any())
                    {
                        _log.LogInformation($"Conciliação de Cartão Pagamentos, para o Consolidador [{consolidador.Codigo} - {consolidador.Nome}] da base de dados [{bancoDeDadosAtual}]");

                        var movimentosComErro = new List<MovimentoDeCartao>();
                        // The callee fills movimentosComErro; each entry is logged and recorded
                        // below without stopping the loop.
                        servicoDeMovimentoDeCartao.ProcessarConciliacaoDePagamento(recebimentoSelecionados, true, movimentoComErro: movimentosComErro);

                        // A movement that could not be settled or deposited comes back with its error in Observacoes.
                        foreach (var movimentoComErro in movimentosComErro)
                        {
                            var mensagem = $"Erro [{movimentoComErro.Observacoes}] na Conciliação do movimento [{movimentoComErro.Id}] comprovante [{movimentoComErro.NumeroDoComprovante}], conciliação de cartão do Consolidador [{consolidador.Codigo} - {consolidador.Nome}] da base de dados [{bancoDeDadosAtual}]";
                            _log.LogError(mensagem);
                            _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, movimentoComErro.Observacoes, mensagem);
                        }
                    }
                }
                catch (Exception exception)
                {
                    // Failures while processing one consolidator are logged here, and the loop
                    // moves on to the next consolidator.
                    var mensagem = $"Erro na Conciliação dos movimentos, conciliação de cartão do Consolidador [{consolidador.Codigo} - {consolidador.Nome}] da base de dados [{bancoDeDadosAtual}]";
                    _log.LogError(exception, mensagem);
                    _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, exception, mensagem);
                }
                finally
                {
                    _log.LogInformation($"Finalizando a Conciliação dos movimentos para o Consolidador [{consolidador.Codigo} - {consolidador.Nome}] da base de dados [{bancoDeDadosAtual}]");
                    // Marks every loaded movement, including ones not selected, ones that failed,
                    // and all of them when processing threw.
                    servicoDeMovimentoDeCartao.AtualizarMovimentoProcessadoPeloServico(movimentos);
                    _log.LogInformation($"Fim da Conciliação dos movimentos para o Consolidador [{consolidador.Codigo} - {consolidador.Nome}] da base de dados [{bancoDeDadosAtual}]");
                }
            }
        }
        catch (Exception exception)
        {
            // Reached only when a failure occurs outside the per-consolidator try, such as while
            // reading the limit, resolving services or loading movements.
            GC.Collect();

            var mensagem = $"Erro [{exception.Message}] na Conciliação Automática de Cartão da base de dados {bancoDeDadosAtual}";
            _log.LogError(exception, mensagem);
            _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, exception, mensagem);
        }

        // Runs after both a normal finish and the outer catch, but not after the early return.
        GC.Collect();
        _log.LogInformation($"Processamentos concluídos para a base de dados [{bancoDeDadosAtual}]");

        var setStartup = InjecaoDependenciaInfraServico.Resolve<ISetStartup>(this);
        // Disconnects at the end of the run through the resolved ISetStartup.
        setStartup.DesconectarDiApi();
    }

    private List<MovimentoDeCartao> ObterMovimentoParaConciliar(
        string bancoDeDadosAtual,
        int limiteDeRegistrosPorProcesso,
        IServicoDeMovimentoDeCartao servicoDeMovimentoDeCartao,
        ConsolidadorDeCartao consolidador)
    {
        // A single filter object is reused for both queries. The first query asks for status 0
        // sales of origin ManualViaArquivo, filtered by transaction date.
        var filtroMovimentoDeVendaDeCartao = new FiltroMovimentoDeCartao
        {
            ConsolidadorCodigo = consolidador.Codigo,
            ProcessoConciliacaoServicoEnum = ProcessoConciliacaoServicoEnum.ServicoConciliacaoAutomatica,
            StatusIds = new List<int> { 0 },
            Origem = TipoDeConciliacao.ManualViaArquivo.To<int>(),
            QuantidadeDeRegistros = limiteDeRegistrosPorProcesso
        };

        // With DiasParaConciliacaoAutomatica of 3, the range runs from today minus three days to
        // today, both as midnight values.
        var dataInicio = DateTime.Today.AddDays(consolidador.DiasParaConciliacaoAutomatica * -1);
        var dataTermino = DateTime.Today;

        filtroMovimentoDeVendaDeCartao.DataTransacaoInicio = dataInicio;
        filtroMovimentoDeVendaDeCartao.DataTransacaoTermino = dataTermino;

        // Set again here, on the same service instance that the caller has already flagged.
        servicoDeMovimentoDeCartao.ChamadoPeloServico = true;
        _log.LogInformation($"Buscando os movimentos de Cartão do Consolidador [{consolidador.Codigo} - {consolidador.Nome}] da base de dados [{bancoDeDadosAtual}]");
        var movimentos = servicoDeMovimentoDeCartao.ObterMovimentoParaConciliacaoAutomatica(filtroMovimentoDeVendaDeCartao);

        // Clears the transaction-date range so that the second query filters only by debit/credit
        // date.
        filtroMovimentoDeVendaDeCartao.DataTransacaoTermino = default;
        filtroMovimentoDeVendaDeCartao.DataTransacaoInicio = default;

        filtroMovimentoDeVendaDeCartao.Origem = TipoDeConciliacao.AutomaticaViaArquivo.To<int>();
        filtroMovimentoDeVendaDeCartao.DataDebitoCreditoInicio = dataInicio;
        filtroMovimentoDeVendaDeCartao.DataDebitoCreditoTermino = dataTermino;

        // Payment movements are appended to the sales list. Each query is given the same
        // QuantidadeDeRegistros limit.
        movimentos.AddRange(servicoDeMovimentoDeCartao.ObterMovimentoParaConciliacaoAutomatica(filtroMovimentoDeVendaDeCartao));

        return movimentos;
    }

    private int ObterLimiteDeRegistrosPorProcesso()
    {
        // Uppercases each parameter name before comparing it with the constant. A null parameter
        // list or no match yields null.
        var parametro = _servicoDeConexao.Parametros?.FirstOrDefault(p => p.Nome?.ToUpper() == ProcessoDoServico.NomeParametroLimiteDocumentoProcesso);
        // A missing parameter or value falls back to the string "0", so the limit becomes 0.
        var valorNumerico = parametro?.Valor?.SomenteNumeros() ?? decimal.Zero.ToString(CultureInfo.InvariantCulture);
        var limiteDeRegistrosPorProcessoBancoDados = valorNumerico.To<int>();
        return limiteDeRegistrosPorProcessoBancoDados;
    }

    /// <summary>
    /// Disposes the component container only on explicit disposal, then lets ServiceBase release
    /// its own resources.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Creates the container disposed in Dispose and sets an initial ServiceName, which the
    /// constructor then replaces.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        ServiceName = "TortaRiaImportacaoRetornoConciliacaoCartao";
    }
}

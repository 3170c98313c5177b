/*
 * Runs a Windows service that periodically starts a separate copy of the current executable to
 * import, process and reconcile bank statements, and holds the routine that does that work.
 * OnStart launches a BackgroundWorker whose DoWork hands ExecutarProcessamentoDeRetorno to
 * ProcessoDoServico.ExecutarInfinitamente. Each call checks the schedule against _ultimaExecucao,
 * spawns the child process and blocks until it exits. ProcessarExtratoBancario walks every bank
 * configuration flagged for service processing. For each bank it imports statements, processes the
 * Aberto ones and, when automatic reconciliation is enabled, reconciles the Processado ones.
 * OnStop cancels the worker and polls until it is idle.
 */
using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;
using MeldeVel.Dominio.ConciliacaoBancaria.Enums;
using MeldeVel.Dominio.ConciliacaoBancaria.Processamento;
using MeldeVel.Dominio.ConciliacaoBancaria.Processamento.Filtros;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.LogsServicos;
using MeldeVel.Dominio.ParametroGerais;
using MeldeVel.Infra.Conciliacao;
using MeldeVel.Infra.Tipos.Extensoes;
using InventApp.Client.InfrasLiteDb;
using InventApp.Client.LiteDbLoggers;
using Microsoft.Extensions.Logging;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.ServiceProcess;
using System.Windows.Forms;
using MeldeVel.Service.Servicos;
using MeldeVel.Service.Configuration;
using System.Threading;

namespace MeldeVel.Service.Servicos.ConciliacaoBancaria
{
    class TortaRiaProcessamentoDeExtrato : ServiceBase
    {
        /// <summary>
        /// Switch passed first on the child process command line by AbrirNovoProcessoParaServico,
        /// followed by the service id argument.
        /// </summary>
        public const string ProcessoLeituraExtrato = "--mult-extrato-leitura";

        /// <summary>
        /// Registration data for this service: its name (the class name), the command-line switch,
        /// a display name, and a dependency on the monitor service, which is named through that
        /// service's own definition.
        /// </summary>
        public static readonly DefinicaoDeServico DefinicaoDeServico =
            new()
            {
                NomeDoServico = nameof(TortaRiaProcessamentoDeExtrato),
                ClasseDoServico = typeof(TortaRiaProcessamentoDeExtrato),
                Commando = "--procExtBan",
                NomeDeExibicao = "TortaRia [Processamento de Extrato Bancário]",
                ServicoDependencia = TortaRiaServiceMonitor.DefinicaoDeServico.NomeDoServico,
            };

        /// <summary>
        /// Time of the last child run that finished without an exception; it stays
        /// DateTime.MinValue until the first such run and is the reference passed to the schedule
        /// check.
        /// </summary>
        private DateTime _ultimaExecucao;
        private readonly InventApp.Client.ServicesConnection.Service _servicoDeConexao;
        private readonly IServicoProcessamentoLogs _servicoProcessamentoLogs;
        /// <summary>
        /// Cancellation support is enabled here, so OnStop can call CancelAsync.
        /// </summary>
        private readonly BackgroundWorker _backgroundWorker = new() { WorkerSupportsCancellation = true };
        private readonly ILogger<TortaRiaProcessamentoDeExtrato> _log;
        private IContainer components = null;


        /// <summary>
        /// Resolves dependencies from the service container, builds a logger that writes Debug and
        /// above to the LiteDb event repository, and wires the worker events so they are in place
        /// before OnStart runs the worker.
        /// </summary>
        public TortaRiaProcessamentoDeExtrato()
        {
            var informacoesAmbiente = InjecaoDependenciaInfraServico.Resolve<IInformacoesAmbiente>(this);
            _servicoDeConexao = informacoesAmbiente.ServicoDeConexao;
            _servicoProcessamentoLogs = InjecaoDependenciaInfraServico.Resolve<IServicoProcessamentoLogs>(this);
            var loggerRepositorio = InjecaoDependenciaInfraServico.Resolve<RepositorioLiteDb<EventoLog>>(this);

            var factory = LoggerFactory.Create(
                c => c.AddDbLiteProvider(loggerRepositorio, LogLevel.Debug)
            );
            _log = factory.CreateLogger<TortaRiaProcessamentoDeExtrato>();

            InitializeComponent();
            ServiceName = DefinicaoDeServico.NomeDoServico;
            _backgroundWorker.DoWork += _backgroundWorker_DoWork;
            _backgroundWorker.RunWorkerCompleted += _backgroundWorker_RunWorkerCompleted;
        }


        /// <summary>
        /// Only logs completion. Exceptions from the work loop are already caught in DoWork, so
        /// e.Error is not expected to carry them here.
        /// </summary>
        private void _backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                _log.LogInformation("Serviço de Processamento de Extrato Bancário [Completed]");
            }
            catch (Exception exception)
            {
                var msgErro = $"Erro ao parar Serviço de Processamento de Extrato Bancário [{exception.Message}]";
                _log.LogError(exception, msgErro);
                _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, exception, msgErro);
            }
        }

        /// <summary>
        /// RunWorkerAsync returns at once and the loop runs on a pool thread. If the worker is
        /// already busy it throws InvalidOperationException, which the catch below logs.
        /// </summary>
        protected override void OnStart(string[] args)
        {
            try
            {
                _log.LogInformation("Serviço de Processamento de Extrato Bancário [INICIANDO]");
                _backgroundWorker.RunWorkerAsync();
                _log.LogInformation("Serviço de Processamento de Extrato Bancário[INICIADO]");
            }
            catch (Exception exception)
            {
                var msgErro = $"Erro ao iniciar Serviço de Processamento de Extrato Bancário [{exception.Message}]";
                _log.LogError(exception, msgErro);
                _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, exception, msgErro);
            }

            // Reached even when starting the worker failed, so the service still reports as
            // started.
            base.OnStart(args);
        }

        /// <summary>
        /// Any exception that escapes the loop ends DoWork. It is logged, the worker completes, and
        /// nothing restarts the loop until the service is restarted.
        /// </summary>
        private void _backgroundWorker_DoWork(object? sender, DoWorkEventArgs e)
        {
            try
            {
                ProcessoDoServico.ExecutarInfinitamente(_backgroundWorker, ExecutarProcessamentoDeRetorno);
            }
            catch (Exception exception)
            {
                var msgErro = $"Erro ao executar os processos Serviço de Processamento de Extrato Bancário [{exception.Message}]";
                _log.LogError(exception, msgErro);
                _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, exception, msgErro);
            }
        }

        /// <summary>
        /// Stopping blocks the service control thread until DoWork returns. CancelAsync only sets
        /// CancellationPending, so the stop completes only once the loop run by DoWork observes
        /// that flag. A child process being waited on is not interrupted.
        /// </summary>
        protected override void OnStop()
        {
            try
            {
                _log.LogInformation("Serviço de Processamento de Extrato Bancário [PARANDO]");
                _backgroundWorker.WorkerSupportsCancellation = true;
                _backgroundWorker.CancelAsync();

                // Polls every 200 ms; the loop body runs at least once, even if the worker is
                // already idle.
                do
                {
                    Thread.Sleep(200); // Tempo para o Workker parar
                } while (_backgroundWorker.IsBusy);

                _log.LogInformation("Serviço de Processamento de Extrato Bancário [PARADO]");
            }
            catch (Exception exception)
            {
                var msgErro = $"Erro ao para o Serviço de Processamento de Extrato Bancário [{exception.Message}]";
                _log.LogError(exception, msgErro);
                _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, exception, msgErro);
            }

            base.OnStop();
        }

        /// <summary>
        /// One tick of the loop. It does nothing until the schedule allows it, then runs a whole
        /// pass in a child process. The timestamp is updated only after the child exits normally,
        /// so a failed launch leaves _ultimaExecucao unchanged for the next schedule check.
        /// </summary>
        private void ExecutarProcessamentoDeRetorno()
        {
            try
            {
                if (!TempoDeExecucaoDosServicos.EhHoraDeExecutar(_servicoDeConexao, _ultimaExecucao)) return;

                AbrirNovoProcessoParaServico();

                _ultimaExecucao = DateTime.Now;
            }
            catch (Exception exception)
            {
                var msgErro = $"Houve um erro ao tentar processar Serviço de Processamento de Extrato Bancário [{exception.Message}]";
                _log.LogError(exception, msgErro);
                _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, exception, msgErro);
            }
        }

        /// <summary>
        /// Performs a full pass over the current company database: import, then processing, then
        /// optional reconciliation, per bank. Failures for a single bank or a single statement are
        /// logged and the pass continues with the rest.
        /// </summary>
        public void ProcessarExtratoBancario()
        {
            // Both the Application and thread cultures are set to pt-BR, so formatting and parsing
            // on this thread use Brazilian conventions, such as the comma decimal separator.
            Application.CurrentCulture = new System.Globalization.CultureInfo("pt-BR");
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("pt-BR");

            // Resolved outside the try, so a failure here propagates to the caller instead of
            // being logged below.
            var bancoDeDadosAtual = InjecaoDependenciaInfraServico.Resolve<IEmpresaLogada>(this).CompanyDb;
            _log.LogInformation($"Iniciando os processamentos da base de dados [{bancoDeDadosAtual}]");

            try
            {
                var servicoDeProcessamentoDeExtrato = InjecaoDependenciaInfraServico.Resolve<IServicoDeProcessamentoDeExtrato>(this);
                var servicoDeExtratoConfiguracao = InjecaoDependenciaInfraServico.Resolve<IServicoDeExtratoConfiguracao>(this);
                var processaExtratoFiltroPorBanco = InjecaoDependenciaInfraServico.Resolve<IFiltraExtratoProcessamentoPorBanco>(this);
                var processaExtratoFiltroPorStatus = InjecaoDependenciaInfraServico.Resolve<IFiltraExtratoProcessamentoPorStatus>(this);
                var servicoProcessamentoLogs = InjecaoDependenciaInfraServico.Resolve<IServicoProcessamentoLogs>(this);
                var parametroGerais = InjecaoDependenciaInfraServico.Resolve<ITodosOsParametrosGerais>(this);

                // Missing general parameters fall back to one attempt.
                var parametroGeral = parametroGerais.Obter() ?? new ParametroGeral { NrTentativaProcessamentoRetorno = 1 };
                // Floors the retry limit at 1. For example, a configured value of 0 becomes 1.
                // With a limit of 3, an errored statement with 2 attempts is still selected, while
                // one with 3 is skipped.
                var nrTentativaProcessamentoRetorno = parametroGeral.NrTentativaProcessamentoRetorno < 1 ? 1.To<int>() : parametroGeral.NrTentativaProcessamentoRetorno;

                servicoDeProcessamentoDeExtrato.ChamdoPeloServico = true;
                // Only configurations with ProcessarPeloServico set are handled; the boolean and
                // null arguments are passed unchanged to ObterTodos.
                var configuracoes = servicoDeExtratoConfiguracao
                    .ObterTodos(true, true, false, null)
                    .Where(x => x.ProcessarPeloServico)
                    .ToList();
                if (!configuracoes.Any())
                {
                    _log.LogInformation($"Nenhum banco configurado para processar extrato bancário pelo serviço na base de dados [{bancoDeDadosAtual}]");
                    return;
                }

                // Each bank is handled in order: import, process Aberto items, then reconcile
                // Processado items if enabled.
                foreach (var configuracao in configuracoes)
                {
                    // The two filter objects are single instances shared across iterations; their
                    // properties are overwritten per bank and the list keeps references to them.
                    var listaFiltro = new System.Collections.Generic.List<IFiltraExtratoProcessamento>();
                    processaExtratoFiltroPorBanco.BancoCodigo = configuracao.BancoCodigo;
                    listaFiltro.Add(processaExtratoFiltroPorBanco);
                    // Resetting to Aberto is required because the reconciliation step below
                    // changes this same filter to Processado for the previous bank.
                    processaExtratoFiltroPorStatus.StatusIds = new System.Collections.Generic.List<int> { (int)ExtratoProcessamentoStatusEnum.Aberto };
                    listaFiltro.Add(processaExtratoFiltroPorStatus);

                    try
                    {
                        _log.LogInformation($"Importando arquivos do Banco [{configuracao.BancoCodigo} - {configuracao.BancoNome}] da base de dados [{bancoDeDadosAtual}]");
                        // Chooses the import path per configuration: an online API when
                        // ExtratoOnlineApi is set, otherwise the file-based import.
                        if (configuracao.ExtratoOnlineApi)
                        {
                            servicoDeProcessamentoDeExtrato.ImportacaoAutomaticaPorApi(configuracao, ExibirEGravarLogDoServico);
                        }
                        else
                        {
                            servicoDeProcessamentoDeExtrato.ImportacaoAutomatica(configuracao, ExibirEGravarLogDoServico, null);
                        }
                    }
                    catch (Exception exception)
                    {
                        var msgErro = $"Erro [{exception.Message}] ao Importando arquivos do Banco [{configuracao.BancoCodigo} - {configuracao.BancoNome}] da base de dados [{bancoDeDadosAtual}]";
                        _log.LogError(exception, msgErro);
                        _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, exception, msgErro);
                    }
                    // Re-reads, after the import, the statements for this bank still in Aberto
                    // status, which includes those just imported. An item that previously failed
                    // is kept only while its attempt count is below the limit; items with no error
                    // flag are always kept.
                    var extratoProcessamentos = servicoDeProcessamentoDeExtrato
                        .ObterPor(listaFiltro.ToArray())
                        .Where(x => !x.ErroDeProcessamento || x.NrTentativaProcessamento < nrTentativaProcessamentoRetorno)
                        .ToList();

                    // Each statement is processed in its own one-element list, so an exception
                    // affects only that statement.
                    extratoProcessamentos.ForEach(r =>
                    {
                        try
                        {
                            _log.LogInformation($"Processamento do arquivo [{r.Descricao}] de extratos do banco [{configuracao.BancoCodigo} - {configuracao.BancoNome}] da base de dados [{bancoDeDadosAtual}]");
                            servicoDeProcessamentoDeExtrato.Processar(new System.Collections.Generic.List<ExtratoProcessamento> { r }, null, ExibirEGravarLogDoServico);

                            var msgRetorno = $"Baixas do arquivo [{r.Descricao}] do banco [{configuracao.BancoNome}] da base de dados [{bancoDeDadosAtual}], processadas com sucesso!";
                            _log.LogInformation(msgRetorno);
                        }
                        catch (Exception exception)
                        {
                            var msgErro = $"Erro [{exception.Message}] no processamento de extrato [{r.Id}] da base de dados {bancoDeDadosAtual}";
                            servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, exception, msgErro);
                            _log.LogError(exception, msgErro);
                            // Marks the item as errored while keeping it in Aberto, so the
                            // next run selects it again through the retry-count filter above
                            // instead of dropping it.
                            servicoDeProcessamentoDeExtrato.AtualizarStatusExtratoComoErroNoProcessamento(new System.Collections.Generic.List<ExtratoProcessamento> { r }, ExtratoProcessamentoStatusEnum.Aberto);
                        }
                    });

                    // Reconciliation runs only for banks with ConciliacaoAutomatica enabled.
                    if (!configuracao.ConciliacaoAutomatica)
                        continue;

                    // Mutating the shared status filter changes the list built above, so ToArray
                    // on the next line queries Processado statements for the same bank with the
                    // same retry rule.
                    processaExtratoFiltroPorStatus.StatusIds = new System.Collections.Generic.List<int> { (int)ExtratoProcessamentoStatusEnum.Processado };
                    var lstExtratoProcessamento = servicoDeProcessamentoDeExtrato
                        .ObterPor(listaFiltro.ToArray())
                        .Where(x => !x.ErroDeProcessamento || x.NrTentativaProcessamento < nrTentativaProcessamentoRetorno)
                        .ToList();

                    if (!lstExtratoProcessamento.Any())
                        continue;

                    lstExtratoProcessamento.ForEach(r =>
                    {
                        try
                        {
                            _log.LogInformation($"Conciliando o arquivo [{r.Descricao}] do banco [{configuracao.BancoCodigo} - {configuracao.BancoNome}] da base de dados [{bancoDeDadosAtual}]");

                            servicoDeProcessamentoDeExtrato.Reconciliar(new System.Collections.Generic.List<ExtratoProcessamento> { r }, null, ExibirEGravarLogDoServico);

                            _log.LogInformation($"Conciliando do arquivo [{r.Descricao}] do banco [{configuracao.BancoCodigo} - {configuracao.BancoNome}] da base de dados [{bancoDeDadosAtual}] realizada");
                        }
                        catch (Exception exception)
                        {
                            var msgErro = $"Erro [{exception.Message}] na conciliação de extrato [{r.Id}] da base de dados {bancoDeDadosAtual}";
                            servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, exception, msgErro);
                            _log.LogError(exception, msgErro);
                            // Keeps a failed reconciliation in Processado with the error flag set,
                            // so it is picked up again until the attempt limit is reached.
                            servicoDeProcessamentoDeExtrato.AtualizarStatusExtratoComoErroNoProcessamento(new System.Collections.Generic.List<ExtratoProcessamento> { r }, ExtratoProcessamentoStatusEnum.Processado);
                        }
                    });
                }
            }
            catch (Exception exception)
            {
                _log.LogError(exception, $"Erro [{exception.Message}] no processamento de Extrato Bancário da base de dados {bancoDeDadosAtual}");
            }

            // Runs after a pass that completes or fails inside the try, disconnecting the DI API
            // session and forcing a garbage collection.
            var setStartup = InjecaoDependenciaInfraServico.Resolve<ISetStartup>(this);
            setStartup.DesconectarDiApi();
            GC.Collect();
        }

        /// <summary>
        /// Callback given to the import and processing calls. Messages containing "Erro:" are
        /// recorded through GravarLogCasoNecessario and logged as errors; any other message is
        /// logged as information. objException must be null or an Exception, because it is cast
        /// directly.
        /// </summary>
        private void ExibirEGravarLogDoServico(string mensagemErro, object objException)
        {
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

        /// <summary>
        /// Starts another instance of the running executable with the read switch and this
        /// connection's id, for example "--mult-extrato-leitura" followed by the id argument set to
        /// _servicoDeConexao.Id. It then waits with no timeout, so runs never overlap.
        /// </summary>
        private void AbrirNovoProcessoParaServico()
        {
            // If the module file name is unavailable, the empty string makes Process.Start throw.
            // That exception reaches the catch in ExecutarProcessamentoDeRetorno.
            var processEXE = Process.GetCurrentProcess().MainModule?.FileName ?? "";
            var processArgumentos = $"{ProcessoLeituraExtrato} {Program.ServiceIdExeArgumentName}={_servicoDeConexao.Id}";

            var processStartInfo = new ProcessStartInfo(processEXE, processArgumentos)
            {
                WindowStyle = ProcessWindowStyle.Maximized,
                UseShellExecute = true,
                CreateNoWindow = false,
                LoadUserProfile = true
            };

            // With UseShellExecute, Process.Start can return null when no new process is started;
            // that case is only logged and the method returns without waiting.
            var process = Process.Start(processStartInfo);

            if (process == null)
            {
                _log.LogError("Não foi possível criar o novo processo para o processamento de extrato !!");
            }
            process?.WaitForExit();
        }

        /// <summary>
        /// Disposes the component container created in InitializeComponent before the base
        /// ServiceBase cleanup.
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
        /// Sets the same service name as the constructor, which assigns nameof of this class right
        /// after this call.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ServiceName = "TortaRiaProcessamentoDeExtrato";
        }

    }
}

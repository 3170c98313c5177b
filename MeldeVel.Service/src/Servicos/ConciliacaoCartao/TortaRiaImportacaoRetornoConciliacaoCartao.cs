/*
 * Runs a Windows service that, each time a schedule check allows, starts a new copy of the current
 * executable with an import switch and waits for it to exit. That child process runs
 * ProcessarImportacaoRetornoCartao, which imports card reconciliation returns for every
 * consolidator flagged for service import and then approves the resulting imports. OnStart starts
 * a BackgroundWorker whose DoWork passes the worker and ExecutarImportacaoDeRetorno to
 * ProcessoDoServico.ExecutarInfinitamente. OnStop cancels the worker and polls until it is idle.
 * Errors at each level are logged to a LiteDb-backed logger and passed to the log-processing
 * service, and are not rethrown.
 */
using MeldeVel.Dominio.LogsServicos;
using MeldeVel.Service.Configuration;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Management;
using System.Threading;
using System.Windows.Forms;
using MeldeVel.Dominio.Comum;
using InventApp.Client;
using MeldeVel.Dominio.ContextoDaAplicacao;
using InventApp.Client.ServicesConnection;
using InventApp.Client.InfrasLiteDb;
using InventApp.Client.LiteDbLoggers;
using Microsoft.Extensions.Logging;

namespace MeldeVel.Service.Servicos.ConciliacaoCartao
{
    internal class TortaRiaImportacaoRetornoConciliacaoCartao : System.ServiceProcess.ServiceBase
    {
        /// <summary>
        /// First argument given to the child process started by AbrirNovoProcessoParaServico; it is
        /// a different switch from the Commando value in the service definition below.
        /// </summary>
        public const string ProcessoImportacaoRetornoConciliacaoCartao = "--mult-importacao-retorno-cartao";

        /// <summary>
        /// Service name, class, command switch and display name, plus a dependency on the monitor
        /// service by its name.
        /// </summary>
        public static readonly DefinicaoDeServico DefinicaoDeServico = new DefinicaoDeServico()
        {
            NomeDoServico = "TortaRiaImportacaoRetornoConciliacaoCartao",
            ClasseDoServico = typeof(TortaRiaImportacaoRetornoConciliacaoCartao),
            Commando = "--procRetConcCartao",
            NomeDeExibicao = "TortaRia [Importação de Retorno de Conciliação de Cartão]",
            ServicoDependencia = TortaRiaServiceMonitor.DefinicaoDeServico.NomeDoServico
        };

        /// <summary>
        /// Cancellation support must be on for OnStop's CancelAsync, which throws
        /// InvalidOperationException otherwise.
        /// </summary>
        private readonly BackgroundWorker _backgroundWorker = new BackgroundWorker
        {
            WorkerSupportsCancellation = true
        };

        /// <summary>
        /// Starts at DateTime.MinValue and is set only after a child process has been launched and
        /// waited on, so the schedule check measures from the end of the last run.
        /// </summary>
        private DateTime _ultimaExecucao;
        private readonly InventApp.Client.ServicesConnection.Service _servicoDeConexao;
        private readonly IServicoProcessamentoLogs _servicoProcessamentoLogs;
        private readonly Microsoft.Extensions.Logging.ILogger<TortaRiaImportacaoRetornoConciliacaoCartao> _log;

        public TortaRiaImportacaoRetornoConciliacaoCartao()
        {
            // Dependencies are resolved with this instance, and the connection service is taken
            // from the environment information for later schedule checks and the child's argument.
            var informacoesAmbiente = InjecaoDependenciaInfraServico.Resolve<IInformacoesAmbiente>(this);

            _servicoDeConexao = informacoesAmbiente.ServicoDeConexao;
            _servicoProcessamentoLogs = InjecaoDependenciaInfraServico.Resolve<IServicoProcessamentoLogs>(this);

            var todoOsEventoLogRepositorio = InjecaoDependenciaInfraServico.Resolve<RepositorioLiteDb<EventoLog>>(this);
            // The logger factory gets a provider that writes EventoLog entries into the resolved
            // LiteDb repository, so every _log call below ends up there.
            var loggerFactory = Microsoft.Extensions.Logging.LoggerFactory.Create(c => c.AddDbLiteProvider(todoOsEventoLogRepositorio));
            _log = loggerFactory.CreateLogger<TortaRiaImportacaoRetornoConciliacaoCartao>();

            // InitializeComponent sets a literal service name that the next line overwrites with
            // the definition's name, which is the same text.
            InitializeComponent();
            ServiceName = DefinicaoDeServico.NomeDoServico;
            // Both handlers are attached here so they are in place before OnStart calls
            // RunWorkerAsync.
            _backgroundWorker.DoWork += _backgroundWorker_DoWork;
            _backgroundWorker.RunWorkerCompleted += _backgroundWorker_RunWorkerCompleted;
        }

        /// <summary>
        /// Raised when DoWork returns, including after its own catch has handled an error. It only
        /// records completion.
        /// </summary>
        private void _backgroundWorker_RunWorkerCompleted(object? sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            try
            {
                _log.LogInformation("Serviço de Importação de Retorno de Conciliação de Cartão [Completed]");
            }
            catch (Exception ex)
            {
                var mensagem = "Erro ao parar Serviço de Importação de Retorno de Conciliação de Cartão [" + ex.Message + "]";
                _log.LogError(ex, mensagem);
                _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, ex, mensagem);
            }
        }

        protected override void OnStart(string[] args)
        {
            try
            {
                _log.LogInformation("Serviço de Importação de Retorno de Conciliação de Cartão [INICIANDO]");
                // Returns at once and runs DoWork on a pool thread. It throws
                // InvalidOperationException if the worker is already busy, which the catch below
                // logs.
                _backgroundWorker.RunWorkerAsync();
                _log.LogInformation("Serviço de Importação de Retorno de Conciliação de Cartão [INICIADO]");
            }
            catch (Exception ex)
            {
                var mensagem = "Erro ao iniciar Serviço de Importação de Retorno de Conciliação de Cartão [" + ex.Message + "]";
                _log.LogError(ex, mensagem);
                _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, ex, mensagem);
            }
            // Reached even after a failure above, so the service still reports itself as started.
            base.OnStart(args);
        }

        private void _backgroundWorker_DoWork(object? sender, DoWorkEventArgs e)
        {
            try
            {
                // Control stays here for as long as ExecutarInfinitamente runs. An exception
                // escaping it ends DoWork and so ends the worker until the service restarts.
                ProcessoDoServico.ExecutarInfinitamente(
                    _backgroundWorker,
                    ExecutarImportacaoDeRetorno
                );
            }
            catch (Exception ex)
            {
                var mensagem = "Erro ao executar os processos Serviço de Importação de Retorno de Conciliação de Cartão [" + ex.Message + "]";
                _log.LogError(ex, mensagem);
                _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, ex, mensagem);
            }
        }

        protected override void OnStop()
        {
            try
            {
                _log.LogInformation("Serviço de Importação de Retorno de Conciliação de Cartão [PARANDO]");
                _backgroundWorker.WorkerSupportsCancellation = true;
                // CancelAsync only sets CancellationPending, so the loop below waits for
                // ExecutarInfinitamente to notice it and return. The do-while always sleeps at
                // least 200 ms and has no timeout, so OnStop blocks while a child process is still
                // running.
                _backgroundWorker.CancelAsync();
                do
                {
                    Thread.Sleep(200);
                }
                while (_backgroundWorker.IsBusy);
                _log.LogInformation("Serviço de Importação de Retorno de Conciliação de Cartão [PARADO]");
            }
            catch (Exception ex)
            {
                var mensagem = "Erro ao iniciar Serviço de Importação de Retorno de Conciliação de Cartão [" + ex.Message + "]";
                _log.LogError(ex, mensagem);
                _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, ex, mensagem);
            }
            base.OnStop();
        }

        private void ExecutarImportacaoDeRetorno()
        {
            try
            {
                // Returning early leaves _ultimaExecucao unchanged, so the next call repeats the
                // same check.
                if (!TempoDeExecucaoDosServicos.EhHoraDeExecutar(_servicoDeConexao, _ultimaExecucao))
                    return;
                // Blocks until the child exits. The timestamp is set afterwards, and also when no
                // process could be created. An exception skips the update, so the next check can
                // retry.
                AbrirNovoProcessoParaServico();
                _ultimaExecucao = DateTime.Now;
            }
            catch (Exception ex)
            {
                var mensagem = "Houve um erro ao tentar processar Serviço de Importação de Retorno de Conciliação de Cartão [" + ex.Message + "]";
                _log.LogError(ex, mensagem);
                _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, ex, mensagem);
                GC.Collect();
            }
        }

        private void AbrirNovoProcessoParaServico()
        {
            // If MainModule is null the path is empty, Process.Start then throws, and
            // ExecutarImportacaoDeRetorno catches it.
            string targetExec = (Process.GetCurrentProcess().MainModule?.FileName ?? "");
            // For connection Id 42 this gives "--mult-importacao-retorno-cartao
            // <ServiceIdExeArgumentName>=42", joined with a single space.
            string argument = String.Join(" ", ProcessoImportacaoRetornoConciliacaoCartao, $"{Program.ServiceIdExeArgumentName}={_servicoDeConexao.Id}");

            var processInfo = new ProcessStartInfo(targetExec, argument)
            {
                WindowStyle = ProcessWindowStyle.Maximized,
                UseShellExecute = true,
                CreateNoWindow = false,
                LoadUserProfile = true
            };

            // With shell execute, Process.Start can return null when no new process is created.
            // That case is logged, and the null-conditional call below skips waiting.
            Process? localProcess = Process.Start(processInfo);
            if (localProcess == null)
            {
                _log.LogError("Não foi possível criar o novo processo para o importação de retorno de cartão !!");
            }
            localProcess?.WaitForExit();
        }

        /// <summary>
        /// Runs inside the child process. It sets the pt-BR culture on both the application and the
        /// current thread before any import work, and reads the company database name, which is
        /// used only in log messages.
        /// </summary>
        public void ProcessarImportacaoRetornoCartao()
        {
            Application.CurrentCulture = new CultureInfo("pt-BR");
            CultureInfo.CurrentCulture = new CultureInfo("pt-BR");
            var dB = InjecaoDependenciaInfraServico.Resolve<IEmpresaLogada>(this).CompanyDb;
            _log.LogInformation("Iniciando os processamentos da base de dados [" + dB + "]");
            try
            {
                var todosConsolidador = InjecaoDependenciaInfraServico.Resolve<Dominio.ConciliacaoDeCartao.ConsolidadorCartao.ITodosConsolidadorDeCartao>(this);
                var servicoImportacao = InjecaoDependenciaInfraServico.Resolve<Dominio.ConciliacaoDeCartao.ImportacaoMovimentoCartao.IServicoDeImportacaoDeMovimentoDeCartao>(this);
                // Only consolidators with ImportacaoPeloServico set are processed. An empty list
                // logs a message and returns before the final cleanup below, including the DI API
                // disconnect.
                var consolidados = todosConsolidador.ObterTodos().Where(x => x.ImportacaoPeloServico).ToList();

                if (!consolidados.Any())
                {
                    _log.LogInformation("Nenhum Consolidador configurado para importação de retorno de conciliação de Cartão pelo serviço na base de dados [" + dB + "]");
                    return;
                }

                foreach (var consolidado in consolidados)
                {
                    try
                    {
                        // Both settings are reassigned on each pass on the same import service
                        // instance, and the callback routes the importer's messages through
                        // ExibirEGravarLogDoServico.
                        servicoImportacao.ChamadoPeloServico = true;
                        _log.LogInformation($"Importando do Retorno de Cartão do Consolidador [{consolidado.Codigo} - {consolidado.Nome}] da base de dados [{dB}]");
                        servicoImportacao.LogDeErroServico = ExibirEGravarLogDoServico;
                        // The automatic import returns the ids of the imports it created. These
                        // are loaded again and approved one by one.
                        var idsImportacao = servicoImportacao.ImportacaoAutomatica(consolidado);
                        _log.LogInformation($"Importando do Retorno de Cartão [{consolidado.Codigo} - {consolidado.Nome}] da base de dados [{dB}], importados com sucesso!");

                        _log.LogInformation($"Aprovandos os movimentos de Cartão [{consolidado.Codigo} - {consolidado.Nome}] da base de dados [{dB}]");
                        var importacoesDeMovimentos = servicoImportacao.ObterPor(idsImportacao);

                        foreach (var importacao in importacoesDeMovimentos)
                        {
                            try
                            {
                                // A failed approval is logged and the loop moves on to the next
                                // import, so one bad import does not block the rest.
                                servicoImportacao.Aprovar(importacao);
                            } catch (Exception ext) 
                            {
                                _log.LogError(ext, ext.Message);
                                _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, ext, ext.Message);

                            }

                        }
                        _log.LogInformation($"Movimentos de Cartão [{consolidado.Codigo} - {consolidado.Nome}] da base de dados [{dB}], aprovado com sucesso!");

                    }
                    catch (Exception exc)
                    {
                        // Catching per consolidator means an error on one is logged and the next
                        // consolidator is still processed.
                        var mensagem = $"Erro ao importar o retorno de conciliação de cartão do Consolidador [{consolidado.Codigo} - {consolidado.Nome}] da base de dados [{dB}]";
                        _log.LogError(exc, mensagem);
                        _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, exc, mensagem);

                    }
                }
            }
            catch (Exception ex)
            {
                GC.Collect();
                var mensagem = "Erro [" + ex.Message + "] na Importação de Retorno de Cartão de Crédito da base de dados " + dB;
                _log.LogError(ex, mensagem);
                _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, ex, mensagem);
            }

            // Runs after both the success and error paths. DesconectarDiApi is outside any try, so
            // an exception from it leaves this method.
            GC.Collect();
            _log.LogInformation("Processamentos concluídos para a base de dados [" + dB + "]");
            var serviceStart = InjecaoDependenciaInfraServico.Resolve<ISetStartup>(this);
            serviceStart.DesconectarDiApi();
        }

        /// <summary>
        /// Importer callback. An empty message with an exception is logged locally under the
        /// exception's message only. A message containing "Erro:" goes to the log-processing
        /// service and is logged as an error. Anything else is logged as information. objException
        /// is cast to Exception, so it must be an Exception or null.
        /// </summary>
        private void ExibirEGravarLogDoServico(string mensagemErro, object? objException)
        {
            if (string.IsNullOrEmpty(mensagemErro) && objException != null)
            {
                var exception = (Exception)objException;
                mensagemErro = exception.Message;
                _log.LogError(exception, mensagemErro);
            }
            else if (mensagemErro.Contains("Erro:"))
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

        #region Crie o serviço

        private System.ComponentModel.IContainer? components = null;

        /// <summary>
        /// Standard designer disposal: the components container is disposed only on explicit
        /// disposal, never from a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            ServiceName = "TortaRiaImportacaoRetornoConciliacaoCartao";
        }

        #endregion
    }
}

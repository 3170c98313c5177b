/*
 * Runs as a Windows service that, whenever the schedule says it is due, starts a new copy of the
 * current executable with a bank-collection-return switch and waits for it to exit. OnStart starts
 * a BackgroundWorker whose DoWork hands ExecutarProcessamentoDeRetorno to
 * ProcessoDoServico.ExecutarInfinitamente. That callback checks
 * TempoDeExecucaoDosServicos.EhHoraDeExecutar against _ultimaExecucao before spawning the child.
 * ProcessarRetornoDeCobranca does the processing itself: it loads the logged-in database's
 * companies, then their active automatic-return contracts, and processes each one. OnStop cancels
 * the worker and blocks until it is idle, and every stage logs its errors to the LiteDb logger and
 * the processing-log service.
 */
using InventApp.Client.InfrasLiteDb;
using InventApp.Client.LiteDbLoggers;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.LogsServicos;
using MeldeVel.Service.Configuration;
using Microsoft.Extensions.Logging;
using System;
using System.ComponentModel;
using System.Linq;
using System.ServiceProcess;
using System.Threading;
using InventApp.Client.ServicesConnection;

using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
namespace MeldeVel.Service.Servicos.Cobranca
{
    internal class TortaRiaProcessamentoDeRetornoDeCobranca : ServiceBase
    {
        /// <summary>
        /// The constructor reads NomeDoServico for ServiceName, and every error handler uses it as
        /// the log source name.
        /// </summary>
        public static readonly DefinicaoDeServico DefinicaoDeServico = new()
        {
            NomeDoServico = "TortaRiaProcessamentoDeRetornoDeCobranca",
            ClasseDoServico = typeof(TortaRiaProcessamentoDeRetornoDeCobranca),
            Commando = "--processaretorno",
            NomeDeExibicao = "TortaRia [Processamento de Retorno de Cobrança]",
            ServicoDependencia = TortaRiaServiceMonitor.DefinicaoDeServico.NomeDoServico
        };
        private readonly IServicoProcessamentoLogs _servicoProcessamentoLogs;

        /// <summary>
        /// Passed as the first argument of the child process, ahead of the service id argument.
        /// </summary>
        public const string ProcessoProcessamentoDeRetornoDeCobranca = "--mult-retorno-cobranca";
        /// <summary>
        /// Starts as DateTime.MinValue and is set after every attempt, whether it succeeded or
        /// failed.
        /// </summary>
        private DateTime _ultimaExecucao;
        /// <summary>
        /// Cancellation support must be on, or the CancelAsync call in OnStop throws.
        /// </summary>
        private readonly BackgroundWorker _backgroundWorker = new() { WorkerSupportsCancellation = true };
        private readonly InventApp.Client.ServicesConnection.Service _servicoDeConexao;
        private readonly ILogger<TortaRiaProcessamentoDeRetornoDeCobranca> _log;
        private IContainer components = null;

        public TortaRiaProcessamentoDeRetornoDeCobranca()
        {
            var informacoesAmbiente = InjecaoDependenciaInfraServico.Resolve<IInformacoesAmbiente>(this);
            _servicoDeConexao = informacoesAmbiente.ServicoDeConexao;
            _servicoProcessamentoLogs = InjecaoDependenciaInfraServico.Resolve<IServicoProcessamentoLogs>(this);
            var todoOsEventoLogRepositorio = InjecaoDependenciaInfraServico.Resolve<RepositorioLiteDb<EventoLog>>(this);
            // Writes log entries at Debug level and above to the resolved LiteDb repository. Only
            // the logger is kept, not the factory.
            var loggerFactory = LoggerFactory.Create(registro => registro.AddDbLiteProvider(todoOsEventoLogRepositorio, LogLevel.Debug));
            _log = loggerFactory.CreateLogger<TortaRiaProcessamentoDeRetornoDeCobranca>();
            InitializeComponent();
            // Overwrites the literal set in InitializeComponent with the definition's name.
            ServiceName = DefinicaoDeServico.NomeDoServico;
            // Handlers are attached here so they are in place before OnStart calls RunWorkerAsync.
            _backgroundWorker.DoWork += _backgroundWorker_DoWork;
            _backgroundWorker.RunWorkerCompleted += _backgroundWorker_RunWorkerCompleted;
        }

        /// <summary>
        /// Runs once DoWork returns, either because the loop ended or because its exception was
        /// caught.
        /// </summary>
        private void _backgroundWorker_RunWorkerCompleted(object? sender, RunWorkerCompletedEventArgs e)
        {

            try
            {
                _log.LogInformation("Serviço de Processamento de Retorno de Cobrança[Completed]");
            }
            catch (Exception err) { var @std = $"Erro ao parar Processamento de Retorno de Cobrança [{err.Message}]"; _log.LogError(err, @std); _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, err, std, ""); }
        }

        protected override void OnStart(string[] args)
        {
            try
            {
                _log.LogInformation("Serviço de Processamento de Retorno de Cobrança[INICIANDO]");
                // Returns at once, so OnStart does not block the service controller. A second call
                // while the worker is busy throws and lands in the catch.
                _backgroundWorker.RunWorkerAsync();
                _log.LogInformation("Serviço de Processamento de Retorno de Cobrança[INICIADO]");
            }
            catch (Exception err)
            { var std = $"Erro ao iniciar serviço [{err.Message}]"; _log.LogError(err, std); _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, err, std, ""); }
            // Called even when starting the worker failed.
            base.OnStart(args);
        }

        private void _backgroundWorker_DoWork(object? sender, DoWorkEventArgs e)
        {
            try
            {
                // An exception escaping the loop ends DoWork for good, and nothing runs again
                // until the service restarts.
                ProcessoDoServico.ExecutarInfinitamente(_backgroundWorker, ExecutarProcessamentoDeRetorno);
            }
            catch (Exception err) { var std = $"Erro ao executar os processos [{err.Message}]"; _log.LogError(err, std); _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, err, std, ""); }
        }

        protected override void OnStop()
        {
            try
            {
                _log.LogInformation("Serviço de Processamento de Retorno de Cobrança[PARANDO]");
                _backgroundWorker.WorkerSupportsCancellation = true;
                _backgroundWorker.CancelAsync();
                // Sleeps at least 200 ms, then polls IsBusy. Because AbrirNovoProcessoParaServico
                // waits for the child to exit, a child that is still running holds OnStop here.
                do
                {
                    Thread.Sleep(200);
                } while (_backgroundWorker.IsBusy);
                _log.LogInformation("Serviço de Processamento de Retorno de Cobrança [PARADO]");
            }
            catch (Exception err) { var std = $"Erro ao iniciar serviço [{err.Message}]"; _log.LogError(err, std); _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, err, std, ""); }
            base.OnStop();
        }

        private void ExecutarProcessamentoDeRetorno()
        {
            // The catch also sets the timestamp, so a failing run waits for the next slot instead
            // of retrying on every loop tick.
            try
            {
                // When it is not time yet, _ultimaExecucao is left unchanged.
                if (!TempoDeExecucaoDosServicos.EhHoraDeExecutar(_servicoDeConexao, _ultimaExecucao))
                    return;

                AbrirNovoProcessoParaServico();
                // Set only after the child has exited, so the schedule is measured from the end of
                // the last run.
                _ultimaExecucao = DateTime.Now;
            }
            catch (Exception err) { _ultimaExecucao = DateTime.Now; var std = $"Houve um erro ao tentar processar [{err.Message}]"; _log.LogError(err, std); _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, err, std, ""); }
        }

        private void AbrirNovoProcessoParaServico()
        {
            // Uses the path of the running executable. If MainModule is null, the empty name makes
            // Start throw, and ExecutarProcessamentoDeRetorno catches it.
            var filename = System.Diagnostics.Process.GetCurrentProcess().MainModule?.FileName ?? "";
            // For a connection Id of 7 this builds "--mult-retorno-cobranca
            // <ServiceIdExeArgumentName value>=7".
            var args = $"{ProcessoProcessamentoDeRetornoDeCobranca} {Program.ServiceIdExeArgumentName}={_servicoDeConexao.Id}";
            // Shell execute launches the child in its own maximized window.
            var info = new System.Diagnostics.ProcessStartInfo(filename, args)
            {
                WindowStyle = System.Diagnostics.ProcessWindowStyle.Maximized,
                UseShellExecute = true,
                CreateNoWindow = false,
                LoadUserProfile = true
            };
            // With shell execute, Start can return null when no new process was created.
            var processo = System.Diagnostics.Process.Start(info);
            if (processo is null)
            {
                _log.LogError("Não foi possível criar o novo processo para processamento de retorno de cobranca!!");
            }
            // Blocks the worker thread until the child ends, so only one child runs at a time.
            processo?.WaitForExit();
        }

        public void ProcessarRetornoDeCobranca()
        {
            // Sets pt-BR on both the WinForms application and the current thread, so formatting
            // during processing uses Brazilian conventions.
            System.Windows.Forms.Application.CurrentCulture = new System.Globalization.CultureInfo("pt-BR");
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("pt-BR");
            var empresaLogada = InjecaoDependenciaInfraServico.Resolve<IEmpresaLogada>(this);
            var BDCompanies = empresaLogada.CompanyDb;
            var servicoDeEmpresaLocal = InjecaoDependenciaInfraServico.Resolve<IServicoDeEmpresaLocal>(this);
            var empresaLocals = servicoDeEmpresaLocal.ObterPor(BDCompanies);
            // This early return, like the one for no contracts, also skips DesconectarDiApi.
            if (!empresaLocals.Any()) { _log.LogInformation($"Nenhum empresa esta configurada no banco de dados [{BDCompanies}]!"); return; }

            var servicoDeContrato = InjecaoDependenciaInfraServico.Resolve<IServicoDeContratoBancario>(this);
            var servicoDeRetornoDeCobranca = InjecaoDependenciaInfraServico.Resolve<IServicoDeRetornoDeCobranca>(this);

            // Selects only contracts that are active, have automatic return enabled and have
            // lines, and that belong to the loaded companies' codes.
            var filtroContratoBancario = new FiltroContratoBancario()
            {
                RetornoAutomatico = true,
                ComLinhas = true,
                Ativo = true,
                EmpresasIds = empresaLocals.Select(e => e.Codigo).ToList()
            };
            var contratoBancarios = servicoDeContrato.ObterPor(filtroContratoBancario);
            if (!contratoBancarios.Any()) { _log.LogInformation("Nenhum contrato bancário esta configurado usar processamento automática de retorno pelo serviço"); return; }
            foreach (var contratoBancario in contratoBancarios)
            {
                // An EmpresaId of 0 means no company is set; the contract is logged and skipped.
                if (contratoBancario.EmpresaId == 0){_log.LogInformation($"Contrato bancário [{contratoBancario.Codigo} - {contratoBancario.Descricao}] está sem empresa configurada!");continue;}
                // The result can be null when the contract's EmpresaId is not among the loaded
                // companies; it is passed on as is.
                var empresa = empresaLocals.FirstOrDefault(f=>f.Codigo == contratoBancario.EmpresaId);
                // The same service instance is reused and flagged on every iteration.
                servicoDeRetornoDeCobranca.ChamadoPeloServico = true;
                // Progress and error messages come back through ExibirEGravarLogDoServico.
                servicoDeRetornoDeCobranca.ProcessarAutomatico(empresa, contratoBancario, ExibirEGravarLogDoServico);
            }

            var setStartup = InjecaoDependenciaInfraServico.Resolve<ISetStartup>(this);
            // Reached only after the whole loop has run.
            setStartup.DesconectarDiApi();
            // Collects generation 0 only.
            GC.Collect(0);
        }

        /// <summary>
        /// A message containing "Erro:" is recorded by the processing-log service and logged as an
        /// error; anything else is logged as information. For example, "Erro: falha no arquivo"
        /// becomes an error, while "Arquivo processado" is information.
        /// </summary>
        private void ExibirEGravarLogDoServico(string mensagemErro, object? objException)
        {
            if (mensagemErro.Contains("Erro:"))
            {
                _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, mensagemErro, mensagemErro, "");
                if (objException != null)
                    _log.LogError((Exception)objException, mensagemErro);
                else
                    _log.LogError(mensagemErro);
            }
            else
            {
                _log.LogInformation(mensagemErro);
            }
        }

        /// <summary>
        /// Releases the container created in InitializeComponent, then the base service resources.
        /// </summary>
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
            ServiceName = "TortaRiaProcessamentoDeRetornoDeCobranca";
        }
    }
}

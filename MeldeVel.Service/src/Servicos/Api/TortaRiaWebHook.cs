/*
 * Runs a Windows service that polls bank webhooks on a schedule by starting a child copy of its
 * own executable. OnStart starts a BackgroundWorker. Its DoWork hands ExecutarWebHook to
 * ProcessoDoServico.ExecutarInfinitamente. Each run first checks the schedule against
 * _ultimaExecucao, then starts the child process and blocks until it exits. ProcessarWebHook holds
 * the webhook polling for payment and collection contracts and is public; nothing in this class
 * calls it. OnStop cancels the worker and waits for it to finish.
 */
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.LogsServicos;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Contratos.Filtros;
using MeldeVel.Dominio.Pagamentos.PagamentosOnline;
using MeldeVel.Service.Configuration;
using InventApp.Client.InfrasLiteDb;
using InventApp.Client.LiteDbLoggers;
using InventApp.Client.ServicesConnection;
using Microsoft.Extensions.Logging;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Forms;
using ThreadState = System.Diagnostics.ThreadState;

namespace MeldeVel.Service.Servicos.Api
{
    class TortaRiaWebHook : ServiceBase
    {
        #region Mapeando o Serviço

        /// <summary>
        /// This is the registration data for the service. It is installed under NomeDoServico with
        /// the "--webHook" command and depends on the monitor service, referenced by that service's
        /// registered name.
        /// </summary>
        public static readonly DefinicaoDeServico DefinicaoDeServico = new DefinicaoDeServico
        {
            NomeDoServico = "TortaRiaWebHook",
            ClasseDoServico = typeof(TortaRiaWebHook),
            Commando = "--webHook",
            NomeDeExibicao = "TortaRia [WebHook]",
            ServicoDependencia = TortaRiaServiceMonitor.DefinicaoDeServico.NomeDoServico,
        };

        /// <summary>
        /// This is the argument given to the child process. It differs from the "--webHook" command
        /// used to select this service.
        /// </summary>
        public const string ProcessoWebHookApi = "--mult-webhook-api";

        /// <summary>
        /// This can be null. Every use goes through ?., so when it is missing, errors are only
        /// logged and not passed on for processing.
        /// </summary>
        private readonly IServicoProcessamentoLogs? _servicoProcessamentoLogs;
        /// <summary>
        /// This stays at DateTime.MinValue until the first run finishes. EhHoraDeExecutar compares
        /// against it to decide whether a new run is due.
        /// </summary>
        private DateTime _ultimaExecucao;

        /// <summary>
        /// This is the connection service. Its Id goes on the child's command line, and it also
        /// drives the schedule check.
        /// </summary>
        private readonly InventApp.Client.ServicesConnection.Service _servicoDeConexao;

        private readonly ILogger<TortaRiaWebHook> _log;

        /// <summary>
        /// Cancellation must be supported for OnStop's CancelAsync call to be accepted.
        /// </summary>
        private readonly BackgroundWorker _backgroundWorker = new BackgroundWorker
        {
            WorkerSupportsCancellation = true
        };

        #endregion

        public TortaRiaWebHook()
        {
            // The dependencies are resolved here, once, so a resolution failure makes the service
            // fail at construction instead of at start.
            var informacoesAmbiente = InjecaoDependenciaInfraServico.Resolve<IInformacoesAmbiente>(this);
            _servicoDeConexao = informacoesAmbiente.ServicoDeConexao;
            _servicoProcessamentoLogs = InjecaoDependenciaInfraServico.Resolve<IServicoProcessamentoLogs>(this);

            var todoOsEventoLogRepositorio = InjecaoDependenciaInfraServico.Resolve<RepositorioLiteDb<EventoLog>>(this);
            // Log entries go into the LiteDb EventoLog repository at Debug level and above.
            var loggerFactory = LoggerFactory.Create(builder => builder.AddDbLiteProvider(todoOsEventoLogRepositorio, LogLevel.Debug));
            _log = loggerFactory.CreateLogger<TortaRiaWebHook>();

            InitializeComponent();

            // InitializeComponent already set this name. This line reassigns it from
            // DefinicaoDeServico, and the two strings match.
            ServiceName = DefinicaoDeServico.NomeDoServico;

            // The handlers are wired here so they are in place before OnStart calls
            // RunWorkerAsync.
            _backgroundWorker.DoWork += new DoWorkEventHandler(_backgroundWorker_DoWork);
            _backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_backgroundWorker_RunWorkerCompleted);
        }

        /// <summary>
        /// Only logs completion. e.Error and e.Cancelled are not inspected, so whether the worker
        /// ended by cancellation or by an exception is not recorded here.
        /// </summary>
        private void _backgroundWorker_RunWorkerCompleted(object? sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                _log.LogInformation("Serviço de WebHook [Completed]");
            }
            catch (Exception e1)
            {
                var erro = "Erro ao parar Serviço de WebHook [" + e1.Message + "]";
                _log.LogError(e1, erro);
                _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, e1, erro);
            }
        }

        /// <summary>
        /// RunWorkerAsync returns at once and the loop runs on a worker thread. If the worker is
        /// already busy, RunWorkerAsync throws InvalidOperationException. That exception is logged
        /// here and swallowed, and base.OnStart still runs.
        /// </summary>
        protected override void OnStart(string[] args)
        {
            try
            {
                _log.LogInformation("Serviço de WebHook [INICIANDO]");

                _backgroundWorker.RunWorkerAsync();

                _log.LogInformation("Serviço de WebHook [INICIADO]");
            }
            catch (Exception e)
            {
                var erro = "Erro ao iniciar Serviço de WebHook [" + e.Message + "]";
                _log.LogError(e, erro);
                _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, e, erro);
            }

            base.OnStart(args);
        }

        /// <summary>
        /// Only exceptions that escape ExecutarInfinitamente reach the catch below. After that the
        /// worker ends, RunWorkerCompleted fires, and nothing here starts the loop again while the
        /// service stays running.
        /// </summary>
        private void _backgroundWorker_DoWork(object? sender, DoWorkEventArgs e)
        {
            try
            {
                ProcessoDoServico.ExecutarInfinitamente(_backgroundWorker, ExecutarWebHook);
            }
            catch (Exception er)
            {
                var erro = "Erro ao executar os processos Serviço de WebHook [" + er.Message + "]";
                _log.LogError(er, erro);
                _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, er, erro);
            }
        }

        /// <summary>
        /// Stopping blocks until the worker is no longer busy. If a child process is running,
        /// ExecutarWebHook is inside WaitForExit, so the stop waits until that child exits.
        /// </summary>
        protected override void OnStop()
        {
            try
            {
                _log.LogInformation("Serviço de WebHook [PARANDO]");

                _backgroundWorker.WorkerSupportsCancellation = true;
                _backgroundWorker.CancelAsync();

                // This is a do/while loop, so stopping always sleeps at least 200 ms, even when
                // the worker has already finished.
                do
                {
                    Thread.Sleep(200);
                } while (_backgroundWorker.IsBusy);

                _log.LogInformation("Serviço de WebHook [PARADO]");
            }
            catch (Exception e)
            {
                var erro = "Erro ao parar o Serviço de WebHook [" + e.Message + "]";
                _log.LogError(e, erro);
                _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, e, erro);
            }

            base.OnStop();
        }

        /// <summary>
        /// Runs one scheduled pass. It returns at once when it is not yet time; otherwise it starts
        /// the child process and blocks until the child finishes.
        /// </summary>
        private void ExecutarWebHook()
        {
            try
            {
                if (!TempoDeExecucaoDosServicos.EhHoraDeExecutar(_servicoDeConexao, _ultimaExecucao))
                    return;

                AbrirNovoProcessoParaServico();

                // This collects generation 0 only.
                GC.Collect(0);

                // The timestamp is taken after the child exits, so the next interval is measured
                // from the end of the run, not its start.
                _ultimaExecucao = DateTime.Now;
            }
            catch (Exception e1)
            {
                // The timestamp is updated on failure too, so a failing run waits a full interval
                // before the next attempt instead of retrying on the next loop turn.
                _ultimaExecucao = DateTime.Now;

                var erro = "Houve um erro ao tentar processar Serviço de WebHook [" + e1.Message + "]";

                _log.LogError(e1, erro);
                _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, e1, erro);
            }
        }

        /// <summary>
        /// Starts the current executable again with the webhook argument and this service's id,
        /// then waits on it.
        /// </summary>
        private void AbrirNovoProcessoParaServico()
        {
            // Cria o processo
            string? exeFilePath = Process.GetCurrentProcess().MainModule?.FileName;
            // For a connection Id of 42 this builds "--mult-webhook-api
            // <ServiceIdExeArgumentName>=42", with the placeholder replaced by the value of
            // Program.ServiceIdExeArgumentName.
            string arguments = $"{ProcessoWebHookApi} {Program.ServiceIdExeArgumentName}={_servicoDeConexao.Id}";

            var procInfo = new ProcessStartInfo(exeFilePath ?? "", arguments)
            {
                WindowStyle = ProcessWindowStyle.Maximized,
                UseShellExecute = true,
                CreateNoWindow = false,
                LoadUserProfile = true
            };

            // With UseShellExecute set, Process.Start can return null when no new process is
            // created. In that case the error is logged and the wait below is skipped.
            var proc = Process.Start(procInfo);

            if (proc == null)
            {
                _log.LogError("Não foi possível criar o novo processo para integração com VAN via API!!");
            }

            // This blocks the worker thread until the child exits, so only one child runs at a
            // time from this service.
            proc?.WaitForExit();
        }

        /// <summary>
        /// Polls the webhooks. It sets pt-BR culture for both WinForms and the current thread and
        /// exits early when no company is configured for the logged-in database. It then queries
        /// webhook-enabled online-payment contracts, and then collection contracts. The payment
        /// contracts are not filtered by company.
        /// </summary>
        public void ProcessarWebHook()
        {
            Application.CurrentCulture = new CultureInfo("pt-BR");
            CultureInfo.CurrentCulture = new CultureInfo("pt-BR");

            var empresaLogada = InjecaoDependenciaInfraServico.Resolve<IEmpresaLogada>(this);
            var empresaDB = empresaLogada.CompanyDb;

            var servicoDeEmpresa = InjecaoDependenciaInfraServico.Resolve<IServicoDeEmpresaLocal>(this);

            var empresas = servicoDeEmpresa.ObterPor(empresaDB);

            if (!empresas.Any())
            {
                _log.LogInformation("Nenhum empresa esta configurada no banco de dados [" + empresaDB + "]!");
                return;
            }

            // PAGAMENTO

            var servicoDeContratoBancarioDePagamento = InjecaoDependenciaInfraServico.Resolve<IServicoDoContrato>(this);

            var contratosBancarioDePagamento = servicoDeContratoBancarioDePagamento.ObterPor(new FiltroContratoDePagamento
            {
                HabilitarWebHook = true,
                PagamentoOnlineApi = true
            });

            if (contratosBancarioDePagamento.Any())
            {
                var servicoDePagamentoOnline = InjecaoDependenciaInfraServico.Resolve<IServicoPagamentoOnline>(this);

                foreach (var contratoBancarioDePagamento in contratosBancarioDePagamento)
                {
                    _log.LogInformation($"Consultando mensagens no WebHook para contrato bancário de pagamento {contratoBancarioDePagamento.Codigo} - {contratoBancarioDePagamento.Descricao}");
                    servicoDePagamentoOnline.ConsultarWebHook(contratoBancarioDePagamento, ExibirEGravarLogDoServico);
                    _log.LogInformation($"Fim da consulta das mensagens no WebHook para contrato bancário de pagamento {contratoBancarioDePagamento.Codigo} - {contratoBancarioDePagamento.Descricao}");
                }
            }
            else
            {
                _log.LogInformation("Nenhum contrato bancário de pagamento esta configurado para o serviço de WebHook");
            }

            var servicoDeContratoBancario = InjecaoDependenciaInfraServico.Resolve<IServicoDeContratoBancario>(this);
            var servicoDeBoletoDeCobranca = InjecaoDependenciaInfraServico.Resolve<IServicoDeBoletoDeCobranca>(this);
            var empresasIds = empresas.Select(e => e.Codigo).ToList();

            var filtro = new FiltroContratoBancario
            {
                RegistraBoletoPelaApi = true,
                ComLinhas = true,
                Ativo = true
            };

            // Keeps only contracts that have the webhook enabled, taken from the active,
            // API-registered contracts returned with their lines.
            var todosContratos = servicoDeContratoBancario.ObterPor(filtro).Where(x => x.HabilitarWebHook).ToList();

            // The collection contracts combine two sources. The first is contracts whose own
            // EmpresaId is one of the local companies.
            var contratos = todosContratos.Where(c => empresasIds.Contains(c.EmpresaId)).ToList();

            // The second source is contracts linked to a local company through their Empresas
            // list.
            var contratosEmpresa = todosContratos.Where(x => x.Empresas.Any(e => empresasIds.Contains(e.EmpresaCodigo))).ToList();

            // Merges the two lists without duplicates by Codigo. For example, if contract 7 is
            // owned by company 1 and also linked to it, it is polled only once.
            contratosEmpresa.ForEach(x =>
            {
                if (contratos.All(c => c.Codigo != x.Codigo))
                    contratos.Add(x);
            });

            if (contratos.Any())
            {
                var servicoDeRetornoDeCobranca = InjecaoDependenciaInfraServico.Resolve<IServicoDeRetornoDeCobranca>(this);

                foreach (var contratoBancario in contratos)
                {
                    _log.LogInformation($"Consultando mensagens no WebHook para contrato bancário de cobrança {contratoBancario.Codigo} - {contratoBancario.Descricao}");
                    // The flag is set before every call, on the one shared boleto service
                    // instance.
                    servicoDeBoletoDeCobranca.ChamadoPeloServico = true;
                    servicoDeBoletoDeCobranca.ConsultarWebHook(contratoBancario, servicoDeRetornoDeCobranca, ExibirEGravarLogDoServico);
                    _log.LogInformation($"Fim da consulta das mensagens no WebHook para contrato bancário de cobrança {contratoBancario.Codigo} - {contratoBancario.Descricao}");
                }

                // The DI API is disconnected, and a full GC run, only when at least one collection
                // contract was polled.
                var configuracoesDoServico = InjecaoDependenciaInfraServico.Resolve<ISetStartup>(this);
                configuracoesDoServico.DesconectarDiApi();

                GC.Collect();
            }
            else
            {
                _log.LogInformation("Nenhum contrato bancário esta configurado para o serviço de WebHook");
            }
        }

        /// <summary>
        /// Callback handed to the webhook services. A message containing "Erro:" is passed on for
        /// error processing and logged as an error, with the exception when one is given. Any other
        /// message is logged as information. A non-null objException must be an Exception, or the
        /// cast throws.
        /// </summary>
        private void ExibirEGravarLogDoServico(string mensagemErro, object objException)
        {
            if (mensagemErro.Contains("Erro:"))
            {
                _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, mensagemErro, mensagemErro);

                if (objException != null)
                {
                    _log.LogError((Exception)objException, mensagemErro);
                }
                else
                    _log.LogError(mensagemErro);
            }
            else
            {
                _log.LogInformation(mensagemErro);
            }
        }

        #region CodigoDoServico

        /// <summary>
        /// InitializeComponent creates this container and Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            ServiceName = "TortaRiaWebHook";
        }

        #endregion
    }
}

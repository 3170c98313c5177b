/*
 * Runs as a Windows service whose background worker repeatedly calls ExecutarEnvioDeEmail through
 * ProcessoDoServico.ExecutarInfinitamente. Whenever TempoDeExecucaoDosServicos says it is time, it
 * starts a new instance of the current executable with the ProcessoEnvioDeEmailCobranca switch and
 * the connection id, then blocks until that process exits. ProcessarEnvioEmailCobranca does the
 * sending: it loads the local companies of the logged-in company database, keeps those with a
 * sending flag set, gathers each one's pending boletos and DANFE/XML documents, and sends them by
 * email and/or WhatsApp according to the company's flags. Errors go both to a LiteDb-backed
 * ILogger and to IServicoProcessamentoLogs.
 */
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using MeldeVel.Dominio.CobrancaBancaria.Emails;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Servicos;
using MeldeVel.Dominio.CobrancaBancaria.WhatsApps;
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
using System.Linq;
using System.ServiceProcess;
using System.Windows.Forms;

using EventoLog = InventApp.Client.LiteDbLoggers.EventoLog;

namespace MeldeVel.Service.Servicos.Cobranca
{
    /// <summary>
    /// Derives from ServiceBase, so the service control manager drives it through OnStart and
    /// OnStop.
    /// </summary>
    internal class TortaRiaEnvioDeEmail : ServiceBase
    {
        /// <summary>
        /// Every use is written with ?., so if this resolves to null only the persisted error
        /// record is skipped, not the ILogger entry.
        /// </summary>
        private readonly IServicoProcessamentoLogs _servicoProcessamentoLogs;

        /// <summary>
        /// Command-line switch that AbrirNovoProcessoParaServico places first in the child
        /// process's arguments.
        /// </summary>
        public const string ProcessoEnvioDeEmailCobranca = "--mult-envio-email-cobranca";

        /// <summary>
        /// Holds DateTime's default value until the first run, and is passed to EhHoraDeExecutar.
        /// It is updated after the child exits or after a failure, never when the schedule check
        /// says to wait.
        /// </summary>
        private DateTime _ultimaExecucao;
        /// <summary>
        /// Cancellation support is needed because CancelAsync throws InvalidOperationException when
        /// WorkerSupportsCancellation is false.
        /// </summary>
        private readonly BackgroundWorker _backgroundWorker = new BackgroundWorker { WorkerSupportsCancellation = true };
        private IContainer? components = null;
        /// <summary>
        /// DefinicaoDeServico is used to register the service; it depends on
        /// TortaRiaServiceMonitor, so Windows starts that service first.
        /// </summary>
        public static readonly DefinicaoDeServico DefinicaoDeServico = new DefinicaoDeServico
        {
            NomeDoServico = "TortaRiaEnvioDeEmail",
            ClasseDoServico = typeof(TortaRiaEnvioDeEmail),
            Commando = "--enviaemail",
            NomeDeExibicao = "TortaRia [Envio de Email]",
            ServicoDependencia = TortaRiaServiceMonitor.DefinicaoDeServico.NomeDoServico
        };

        /// <summary>
        /// Supplies both the schedule input for EhHoraDeExecutar and the Id passed to the child
        /// process; the ! operator only silences the nullable warning and does not check for null.
        /// </summary>
        private readonly InventApp.Client.ServicesConnection.Service _servicoDeConexao;
        private readonly ILogger<TortaRiaEnvioDeEmail> _log;

        /// <summary>
        /// Dependencies are resolved first because the logger needs the LiteDb repository.
        /// InitializeComponent sets ServiceName to a literal, and the constructor then overwrites
        /// it with the same name from DefinicaoDeServico.
        /// </summary>
        public TortaRiaEnvioDeEmail()
        {
            var informacoesAmbiente = InjecaoDependenciaInfraServico.Resolve<IInformacoesAmbiente>(this);
            _servicoDeConexao = informacoesAmbiente.ServicoDeConexao!;

            _servicoProcessamentoLogs = InjecaoDependenciaInfraServico.Resolve<IServicoProcessamentoLogs>(this);
            var todoOsEventoLogRepositorio = InjecaoDependenciaInfraServico.Resolve<RepositorioLiteDb<EventoLog>>(this);

            // Debug is the minimum level, so Information and Error entries from this class are all
            // written to the LiteDb event log.
            _log = LoggerFactory.Create(builder => builder.AddDbLiteProvider(todoOsEventoLogRepositorio, LogLevel.Debug))
                                .CreateLogger<TortaRiaEnvioDeEmail>();

            // Inicialize os componentes gerados pelo designer
            InitializeComponent();

            // Configura o nome do serviço
            ServiceName = DefinicaoDeServico.NomeDoServico;

            // Handlers must be attached before OnStart calls RunWorkerAsync, or the first run
            // would have no work to do.
            _backgroundWorker.DoWork += _backgroundWorker_DoWork;
            _backgroundWorker.RunWorkerCompleted += _backgroundWorker_RunWorkerCompleted;
        }

        /// <summary>
        /// Fires once DoWork returns, whether through cancellation or through an exception caught
        /// in DoWork. The try only guards against the logger itself failing.
        /// </summary>
        private void _backgroundWorker_RunWorkerCompleted(object? sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                _log.LogInformation("Serviço de Envio de Email [Completed]");
            }
            catch (Exception ex)
            {
                var mensagem = $"Erro no Serviço de Envio de Email [{ex.Message}]";
                _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, ex, mensagem);
                _log.LogError(ex, mensagem);
            }
        }

        /// <summary>
        /// RunWorkerAsync returns at once, so the service control manager is not kept waiting on
        /// the loop. An exception here, such as the worker already being busy, is logged and
        /// swallowed, and base.OnStart still runs.
        /// </summary>
        protected override void OnStart(string[] args)
        {
            try
            {
                _log.LogInformation("Serviço de Envio de Email e WhatsApp [INICIANDO]");
                _backgroundWorker.RunWorkerAsync();
                _log.LogInformation("Serviço de Envio de Email e WhatsApp [INICIADO]");
            }
            catch (Exception ex)
            {
                var mensagemErro = $"Erro ao iniciar serviço [{ex.Message}]";
                _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, ex, mensagemErro);
                _log.LogError(ex, mensagemErro);
            }
            base.OnStart(args);
        }

        /// <summary>
        /// Runs on a thread-pool thread and passes the worker along with the callback to
        /// ExecutarInfinitamente. Any exception escaping that loop ends the work for good, and only
        /// RunWorkerCompleted follows.
        /// </summary>
        private void _backgroundWorker_DoWork(object? sender, DoWorkEventArgs e)
        {
            try
            {
                ProcessoDoServico.ExecutarInfinitamente(_backgroundWorker, ExecutarEnvioDeEmail);
            }
            catch (Exception ex)
            {
                var mensagemErro = $"Erro ao executar os processos [{ex.Message}]";
                _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, ex, mensagemErro);
                _log.LogError(ex, mensagemErro);
            }
        }

        /// <summary>
        /// Requests cancellation, then polls every 200 ms until IsBusy is false. A stop therefore
        /// waits for the current iteration to finish, including a child process that is still
        /// running, because AbrirNovoProcessoParaServico waits for it to exit.
        /// </summary>
        protected override void OnStop()
        {
            try
            {
                _log.LogInformation("Serviço de Envio de Email e WhatsApp [PARANDO]");
                _backgroundWorker.WorkerSupportsCancellation = true;
                _backgroundWorker.CancelAsync();
                do
                {
                    Thread.Sleep(200);
                }
                while (_backgroundWorker.IsBusy);
                _log.LogInformation("Serviço de Envio de Email e WhatsApp [PARADO]");
            }
            catch (Exception ex)
            {
                var mensagemErro = $"Erro ao iniciar serviço [{ex.Message}]";
                _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, ex, mensagemErro);
                _log.LogError(ex, mensagemErro);
            }
            base.OnStop();
        }

        /// <summary>
        /// The timestamp is taken after the child exits, so the interval is measured from the end
        /// of a run. It is also set on failure, so a failing launch is not retried on every pass of
        /// the loop but only when EhHoraDeExecutar next allows it.
        /// </summary>
        private void ExecutarEnvioDeEmail()
        {
            try
            {
                // Verifica se é a hora de executar este serviço.
                if (!TempoDeExecucaoDosServicos.EhHoraDeExecutar(_servicoDeConexao, _ultimaExecucao))
                    return;
                AbrirNovoProcessoParaServico();
                _ultimaExecucao = DateTime.Now;
            }
            catch (Exception ex)
            {
                _ultimaExecucao = DateTime.Now;
                var mensagemErro = $"Erro: Houve um erro ao tentar processar [{ex.Message}]";
                _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, ex, mensagemErro);
                _log.LogError(ex, mensagemErro);
            }
        }

        private void AbrirNovoProcessoParaServico()
        {
            // If MainModule is null the file name is empty, Process.Start throws, and
            // ExecutarEnvioDeEmail catches and logs the error.
            var executavel = Process.GetCurrentProcess().MainModule?.FileName ?? "";
            // With an Id of 7 the arguments become "--mult-envio-email-cobranca", a space, then
            // Program.ServiceIdExeArgumentName followed by "=7".
            var command = $"{ProcessoEnvioDeEmailCobranca} {Program.ServiceIdExeArgumentName}={_servicoDeConexao.Id}";
            var startInfo = new ProcessStartInfo(executavel, command)
            {
                WindowStyle = ProcessWindowStyle.Maximized,
                UseShellExecute = true,
                CreateNoWindow = false,
                LoadUserProfile = true
            };

            // Process.Start can return null when no new process was created. That case is logged,
            // and WaitForExit is skipped through ?.; otherwise the worker thread blocks with no
            // timeout until the child ends.
            var process = Process.Start(startInfo);
            if (process == null) 
            {
                _log.LogError("Não foi possível criar o novo processo para envio de email de cobranca!");
            }
            process?.WaitForExit();
        }

        /// <summary>
        /// Fixes the culture to pt-BR for both WinForms and the current thread before any values or
        /// messages are formatted.
        /// </summary>
        public void ProcessarEnvioEmailCobranca()
        {
            Application.CurrentCulture = new CultureInfo("pt-BR");
            CultureInfo.CurrentCulture = new CultureInfo("pt-BR");

            var companyDb = InjecaoDependenciaInfraServico.Resolve<IEmpresaLogada>(this).CompanyDb;
            var servicoDeEmpresaLocal = InjecaoDependenciaInfraServico.Resolve<IServicoDeEmpresaLocal>(this);

            // An empty result ends the run with a single informational log and nothing is sent.
            var empresas = servicoDeEmpresaLocal.ObterPor(companyDb);
            if (!empresas.Any())
            {
                _log.LogInformation("Nenhum empresa esta configurada no banco de dados [" + companyDb + "]!");
                return;
            }

            // Keeps a company if any of the four flags is set. Email sending of both boletos and
            // documents is gated by EnviarBoleto alone, and WhatsApp sending also needs
            // EnviarMensagemWatsApp.
            empresas = empresas.Where(x => x.EnviarBoleto || x.EnviarWhatsAppServico || x.EnviarDanfe || x.EnviarXml).ToList();
            if (!empresas.Any()) 
            {
                _log.LogInformation("Nenhum empresa esta configurada envio de [boletos / DANFE / XML] por E-mail");
                return;
            }

            // Resolved once and shared by every company; the loop sets
            // ChamadoPeloServicoDeEnvioDeEmail and LogDeErroServico on this same instance before
            // each send.
            var servicoDeBoletoDeCobranca = InjecaoDependenciaInfraServico.Resolve<IServicoDeBoletoDeCobranca>(this);
            var servicoDeDocumentoImpressao = InjecaoDependenciaInfraServico.Resolve<IServicoDeDocumentoImpressao>(this);
            var servicoDeEnvioDeEmail = InjecaoDependenciaInfraServico.Resolve<IServicoDeEnvioDeEmail>(this);
            
            foreach (var empresaLocal in empresas)
            {
                // Both lists are fetched before either channel runs, and the same lists feed email
                // and WhatsApp, so a company with both channels enabled receives each item on
                // both.
                var boletosParaEnvio = ObterBoletosParaEnvio(servicoDeBoletoDeCobranca, empresaLocal);
                var documentos = ObterDocumentosParaEnvio(servicoDeDocumentoImpressao, empresaLocal);
                if (!boletosParaEnvio.Any() && !documentos.Any())
                    continue;

                if (empresaLocal.EnviarBoleto)
                    EnviarBoletosEDocumentosViaEmail(boletosParaEnvio, documentos, empresaLocal, servicoDeBoletoDeCobranca, servicoDeEnvioDeEmail);

                if (empresaLocal.EnviarWhatsAppServico && empresaLocal.EnviarMensagemWatsApp)
                    EnviarBoletosEDocumentosViaWhatsApp(boletosParaEnvio, documentos, empresaLocal, servicoDeBoletoDeCobranca, servicoDeEnvioDeEmail);
            }
            // Collects only generation 0, once, after all companies have been processed.
            GC.Collect(0);
        }

        /// <summary>
        /// Queries boletos in the EnviarEmail stage even when EnviarBoleto is false, because the
        /// WhatsApp path uses the same list.
        /// </summary>
        private List<BoletoDeCobranca> ObterBoletosParaEnvio(IServicoDeBoletoDeCobranca servicoDeBoletoDeCobranca, EmpresaLocal empresaLocal)
        {
            var boletosParaEnvio = servicoDeBoletoDeCobranca.ObterBoletosParaProcesso(empresaLocal, ProcessoDoServicoEnum.EnviarEmail);
            if (!boletosParaEnvio.Any())
                _log.LogInformation($"Nenhum boleto encontrado para o envio, na empresa [{empresaLocal.Codigo} - {empresaLocal.NomeDaEmpresa}]");
            return boletosParaEnvio;
        }

        /// <summary>
        /// Returns a new empty list without querying when neither DANFE nor XML is enabled;
        /// otherwise it requests documents for the EnviarEmail stage with chamadoPeloServico set.
        /// </summary>
        private List<DocumentoOuParcela> ObterDocumentosParaEnvio(IServicoDeDocumentoImpressao servicoDeDocumentoImpressao, EmpresaLocal empresaLocal)
        {
            if (!empresaLocal.EnviarDanfe && !empresaLocal.EnviarXml)
                return new List<DocumentoOuParcela>();
            
            var documentos = servicoDeDocumentoImpressao.ObterDocumentosParaProcesso(empresaLocal, ProcessoDoServicoEnum.EnviarEmail, chamadoPeloServico: true);
            if (!documentos.Any())
                _log.LogInformation($"Nenhum DANFE encontrado para o envio por email, na empresa [{empresaLocal.Codigo} - {empresaLocal.NomeDaEmpresa}]");
            return documentos;
        }

        /// <summary>
        /// Boletos go through the boleto service, and documents through IServicoWhatsAppMensagem,
        /// which is resolved only when there are documents to send and is told to record the send
        /// in the database.
        /// </summary>
        private void EnviarBoletosEDocumentosViaWhatsApp(List<BoletoDeCobranca> boletosParaEnvio, 
            List<DocumentoOuParcela> documentos,
            EmpresaLocal empresaLocal,
            IServicoDeBoletoDeCobranca servicoDeBoletoDeCobranca,
            IServicoDeEnvioDeEmail servicoDeEnvioDeEmail)
        {
            if (boletosParaEnvio.Any())
            {
                _log.LogInformation($"Iniciando o envio de boletos por WhatsApp, da empresa [{empresaLocal.Codigo} - {empresaLocal.NomeDaEmpresa}]");
                servicoDeBoletoDeCobranca.ChamadoPeloServicoDeEnvioDeEmail = true;
                // Routes error and progress messages raised inside the boleto service back to
                // ExibirEGravarLogDoServico in this class.
                servicoDeBoletoDeCobranca.LogDeErroServico = ExibirEGravarLogDoServico;
                servicoDeBoletoDeCobranca.EnviarBoletoPorWhatsApp(boletosParaEnvio, empresaLocal);
                _log.LogInformation($"Fim do envio de boletos por WhatsApp, da empresa [{empresaLocal.Codigo} - {empresaLocal.NomeDaEmpresa}]");
            }

            if (documentos.Any())
            {
                var servicoWhatsAppMensagem = InjecaoDependenciaInfraServico.Resolve<IServicoWhatsAppMensagem>(this);
                _log.LogInformation($"Iniciando o envio dos DANFEs por WhatsApp, da empresa [{empresaLocal.Codigo} - {empresaLocal.NomeDaEmpresa}]");
                
                servicoDeBoletoDeCobranca.ChamadoPeloServicoDeEnvioDeEmail = true;
                servicoDeBoletoDeCobranca.LogDeErroServico = ExibirEGravarLogDoServico;
                servicoWhatsAppMensagem.EnviarMensagemDanfeXml(empresaLocal, documentos, atualizarEnvioBanco: true);

                _log.LogInformation($"Fim do envio dos DANFEs por WhatsApp, da empresa [{empresaLocal.Codigo} - {empresaLocal.NomeDaEmpresa}]");
            }
        }

        /// <summary>
        /// Boletos are sent by the boleto service and documents by the email service with
        /// chamadoPeloServico set. Each block runs only if its list is non-empty.
        /// </summary>
        private void EnviarBoletosEDocumentosViaEmail(List<BoletoDeCobranca> boletosParaEnvio, 
            List<DocumentoOuParcela> documentos,
            EmpresaLocal empresaLocal,
            IServicoDeBoletoDeCobranca servicoDeBoletoDeCobranca,
            IServicoDeEnvioDeEmail servicoDeEnvioDeEmail)
        {
            if (boletosParaEnvio.Any())
            {
                _log.LogInformation($"Iniciando o envio de boletos por email, da empresa [{empresaLocal.Codigo} - {empresaLocal.NomeDaEmpresa}]");
                servicoDeBoletoDeCobranca.ChamadoPeloServicoDeEnvioDeEmail = true;
                servicoDeBoletoDeCobranca.LogDeErroServico = ExibirEGravarLogDoServico;
                servicoDeBoletoDeCobranca.EnviarBoletoPorEmail(boletosParaEnvio, empresaLocal);
                _log.LogInformation($"Fim do envio de boletos por email, da empresa [{empresaLocal.Codigo} - {empresaLocal.NomeDaEmpresa}]");
            }

            if (documentos.Any())
            {
                _log.LogInformation($"Iniciando o envio dos DANFEs por email, da empresa [{empresaLocal.Codigo} - {empresaLocal.NomeDaEmpresa}]");
                servicoDeBoletoDeCobranca.ChamadoPeloServicoDeEnvioDeEmail = true;
                servicoDeBoletoDeCobranca.LogDeErroServico = ExibirEGravarLogDoServico;
                servicoDeEnvioDeEmail.EnviarEmailsDanfeXml(empresaLocal, documentos, chamadoPeloServico: true);
                _log.LogInformation($"Fim do envio dos DANFEs por email, da empresa [{empresaLocal.Codigo} - {empresaLocal.NomeDaEmpresa}]");
            }
        }

        /// <summary>
        /// Classifies messages by the case-sensitive substring "Erro:". For example, "Erro: falha
        /// SMTP" is persisted and logged as an error, while "Boleto enviado" is only logged as
        /// information. objException must be an Exception or null because of the cast.
        /// </summary>
        private void ExibirEGravarLogDoServico(string mensagemErro, object? objException)
        {
            if (mensagemErro.Contains("Erro:"))
            {
                // The message is passed in both text positions of GravarLogCasoNecessario, where
                // the other handlers pass the exception first.
                _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, mensagemErro, mensagemErro);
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
        /// Disposes the designer container only on explicit disposal, then lets ServiceBase release
        /// its own resources.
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
        /// Creates the container that Dispose releases; the ServiceName set here matches
        /// DefinicaoDeServico and is reassigned by the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ServiceName = "TortaRiaEnvioDeEmail";
        }
    }
}

/*
 * Runs as a Windows service that, on a schedule, starts a second copy of its own executable with a
 * command-line switch and a connection id, then waits for that copy to exit. OnStart starts a
 * BackgroundWorker, which hands ExecutarEnvioDeEmail to ProcessoDoServico.ExecutarInfinitamente.
 * Each call checks TempoDeExecucaoDosServicos.EhHoraDeExecutar against _ultimaExecucao before
 * launching the copy. The public ProcessarEnvioEmailTemplate does the sending work itself: for
 * every local company it runs a boleto pass, then a conta-a-receber pass, each over active
 * templates of that type that have automatic sending switched on. OnStop cancels the worker and
 * polls until it has finished.
 */
using MeldeVel.Dominio;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.LogsServicos;
using MeldeVel.Infra.Arquivos;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Service.Configuration;
using System.ComponentModel;
using System.Diagnostics;
using System.ServiceProcess;
using MeldeVel.Dominio.CobrancaBancaria.BaixarContasARebers;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail;
using InventApp.Client;
using InventApp.Client.LiteDbLoggers;
using InventApp.Client.InfrasLiteDb;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;


namespace MeldeVel.Service.Servicos.Cobranca
{
    class TortaRiaEnvioDeTempateEmail : ServiceBase
    {
        /// <summary>
        /// Switch written first in the child's arguments, followed by
        /// Program.ServiceIdExeArgumentName and the connection id; for connection Id 7 the text is
        /// this switch, a space, then that name followed by "=7".
        /// </summary>
        public const string ProcessoEnvioDeTempateEmail = "--mult-envio-email-template";
        /// <summary>
        /// Starts at DateTime.MinValue and is handed to the schedule check. It is updated after a
        /// successful launch and after a failed one alike, so both count as a run.
        /// </summary>
        private DateTime _ultimaExecucao;
        private readonly InventApp.Client.ServicesConnection.Service _servicoDeConexao;
        /// <summary>
        /// CancelAsync throws InvalidOperationException unless cancellation is supported, so this
        /// must stay true for OnStop to work.
        /// </summary>
        private readonly BackgroundWorker _backgroundWorker = new() { WorkerSupportsCancellation = true };
        private readonly ILogger<TortaRiaEnvioDeTempateEmail> _log;
        private readonly IServicoProcessamentoLogs _servicoProcessamentoLogs;
        private IContainer components = null;

        public TortaRiaEnvioDeTempateEmail()
        {
            var informaacoesAmbiente = InjecaoDependenciaInfraServico.Resolve<IInformacoesAmbiente>(this);
            _servicoDeConexao = informaacoesAmbiente.ServicoDeConexao;
            _servicoProcessamentoLogs = InjecaoDependenciaInfraServico.Resolve<IServicoProcessamentoLogs>(this);
            var todoOsEventoLogRepositorioLiteDb = InjecaoDependenciaInfraServico.Resolve<RepositorioLiteDb<EventoLog>>(this);
            // Log entries at Debug level and above go into the LiteDb EventoLog repository
            // resolved on the line above.
            var factory = LoggerFactory.Create(builder => builder.AddDbLiteProvider(todoOsEventoLogRepositorioLiteDb, LogLevel.Debug));
            _log = factory.CreateLogger<TortaRiaEnvioDeTempateEmail>();

            // InitializeComponent assigns its own ServiceName, and the next line overwrites it, so
            // the name from DefinicaoDeServico is the one that stays.
            InitializeComponent();

            ServiceName = DefinicaoDeServico.NomeDoServico;
            // Both handlers are attached in the constructor, so they are in place before OnStart
            // calls RunWorkerAsync.
            _backgroundWorker.DoWork += _backgroundWorker_DoWork;
            _backgroundWorker.RunWorkerCompleted += _backgroundWorker_RunWorkerCompleted;
        }

        private void _backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Runs once DoWork returns. DoWork catches its own exceptions, so this fires
                // whether the loop ended normally or by an error.
                _log.LogInformation("Serviço de Envio de Email [Completed]");
            }
            catch (Exception err)
            {
                var errMessage = $"Erro no Serviço de Envio de Email [{err.Message}]";
                _log.LogError(err, errMessage);
                _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, err, errMessage);
            }
        }

        protected override void OnStart(string[] args)
        {
            try
            {
                _log.LogInformation("Serviço de Envio de Email [INICIANDO]");
                // RunWorkerAsync throws if the worker is already busy. That exception is logged by
                // the catch below, and base.OnStart still runs.
                _backgroundWorker.RunWorkerAsync();
                _log.LogInformation("Serviço de Envio de Email [INICIADO]");
            }
            catch (Exception e)
            {
                var errMessage = $"Erro ao iniciar serviço [{e.Message}]";
                _log.LogError(e, errMessage);
                _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, e, errMessage);
            }
            base.OnStart(args);
        }

        private void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // If an exception escapes the loop, it is logged and DoWork returns. The worker
                // then completes, and this class does not start it again.
                ProcessoDoServico.ExecutarInfinitamente(_backgroundWorker, ExecutarEnvioDeEmail);
            }
            catch (Exception err)
            {
                var mensagemDeErro = $"Erro ao executar os processos [{err.Message}]";
                _log.LogError(err, mensagemDeErro);
                _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, err, mensagemDeErro);
            }
        }

        protected override void OnStop()
        {
            try
            {
                _log.LogInformation("Serviço de Envio de Email [PARANDO]");
                _backgroundWorker.WorkerSupportsCancellation = true;
                _backgroundWorker.CancelAsync();
                // Sleeps at least once, then checks IsBusy every 200 ms. OnStop therefore blocks
                // until the current iteration ends, including any child process still being waited
                // on.
                do
                {
                    Thread.Sleep(200);
                }
                while (_backgroundWorker.IsBusy);
                _log.LogInformation("Serviço de Envio de Email [PARADO]");
            }
            catch (Exception e)
            {
                var errMessage = $"Erro ao iniciar serviço [{e.Message}]";
                _log.LogError(e, errMessage);
                _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, e, errMessage);
            }

            base.OnStop();
        }

        private void ExecutarEnvioDeEmail()
        {
            try
            {
                // When it is not yet time, the method returns without launching anything and
                // without touching _ultimaExecucao.
                if (!TempoDeExecucaoDosServicos.EhHoraDeExecutar(_servicoDeConexao, _ultimaExecucao))
                    return;

                AbrirNovoProcessoParaServico();
                // The time is taken after the child has exited, so the next schedule check
                // measures from the end of this run.
                _ultimaExecucao = DateTime.Now;

            }
            catch (Exception err)
            {
                _ultimaExecucao = DateTime.Now;
                const string mensagemDeErro = "Erro: Houve um erro ao enviar";

                var erroComLog = $"{mensagemDeErro} [{err.Message}]";
                _log.LogError(err, erroComLog);
                _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, err, erroComLog);
            }
        }

        private void AbrirNovoProcessoParaServico()
        {
            // Falls back to an empty path when MainModule is null. Process.Start then throws, and
            // the catch in ExecutarEnvioDeEmail logs the error.
            var fileName = Process.GetCurrentProcess().MainModule?.FileName ?? "";
            var arguments = $"{ProcessoEnvioDeTempateEmail} {Program.ServiceIdExeArgumentName}={_servicoDeConexao.Id}";
            var startInfo = new ProcessStartInfo(fileName, arguments)
            {
                WindowStyle = ProcessWindowStyle.Maximized,
                UseShellExecute = true,
                CreateNoWindow = false,
                LoadUserProfile = true
            };

            // With shell execute, Process.Start may return null when no new process is created.
            // That case is only logged, and no wait follows.
            var process = Process.Start(startInfo);

            if (process == null)
            {
                _log.LogError("Não foi possível criar o novo processo para envio de template email de cobranca!");
            }

            // Blocks the worker thread until the child exits, so this instance never runs two
            // children at once.
            process?.WaitForExit();
        }

        public void ProcessarEnvioEmailTemplate()
        {
            // Sets pt-BR on the WinForms application and on the current thread, so dates and
            // numbers in the messages below use Brazilian formatting.
            System.Windows.Forms.Application.CurrentCulture = new System.Globalization.CultureInfo("pt-BR");
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("pt-BR");
            var empresaLogada = InjecaoDependenciaInfraServico.Resolve<IEmpresaLogada>(this).CompanyDb;

            var servicoDeEmpresasLocal = InjecaoDependenciaInfraServico.Resolve<IServicoDeEmpresaLocal>(this);
            // Looks up local companies for the logged company's database. If there are none, it
            // logs and returns before resolving any other services.
            var empresas = servicoDeEmpresasLocal.ObterPor(empresaLogada);
            if (!empresas.Any())
            {
                _log.LogInformation($"Nenhum empresa esta configurada no banco de dados [{empresaLogada}]!");
                return;
            }

            // These services are resolved once and shared by every company in the loop.
            var servicoDeBoletoDeCobranca = InjecaoDependenciaInfraServico.Resolve<IServicoDeBoletoDeCobranca>(this);
            var servicoDeTemplateEmail = InjecaoDependenciaInfraServico.Resolve<IServicoDeTemplateEmail>(this);
            var servicoDeBaixarContaAReceber = InjecaoDependenciaInfraServico.Resolve<IServicoDeBaixarContaAReceber>(this);

            foreach (var empresaLocal in empresas)
            {
                // For each company, boletos are handled before contas a receber.
                EnvioEmailTemplateBoleto(servicoDeBoletoDeCobranca, servicoDeTemplateEmail, empresaLocal);
                EnvioEmailTemplateContaReceber(servicoDeBaixarContaAReceber, servicoDeTemplateEmail, empresaLocal);
            }

            GC.Collect(0);
        }

        private void EnvioEmailTemplateBoleto(IServicoDeBoletoDeCobranca servicoDeBoletoDeCobranca, IServicoDeTemplateEmail servicoDeTemplateEmail, EmpresaLocal empresaLocal)
        {
            // The filter keeps only active templates of the Boleto type. An empty result is logged
            // and ends this pass for the company.
            var templatesEmail = servicoDeTemplateEmail.ObterTemplateEmailPor(empresaLocal.Codigo).Where(c => !c.Inativo && c.TipoEnum == TemplateEmailTipoEnum.Boleto).ToList();
            if (!templatesEmail.Any())
            {
                var mensagem = $"Nenhum Template de Titulo Bancário encontrado para empresa [{empresaLocal.Codigo}] - [{empresaLocal.NomeDaEmpresa}] para o envio.";
                _log.LogInformation(mensagem);
                return;
            }

            foreach (var templateEmail in templatesEmail)
            {
                // Templates without automatic sending switched on are skipped.
                if (!templateEmail.DiasParaEnvioAutomatico)
                {
                    continue;
                }

                // Counts NumeroDiasParaEnvio days back from now, then applies FirstHour. With a
                // value of 3 on the 10th, the result is the 7th. This date is used only in the log
                // message; the query receives the whole template.
                var vencimento = DateTime.Now.AddDays(templateEmail.NumeroDiasParaEnvio * -1).FirstHour();
                _log.LogInformation($"Iniciando o envio de boletos, da empresa [{empresaLocal.Codigo} - {empresaLocal.NomeDaEmpresa}]");

                // Both settings are written to the shared service before each query. Its error
                // callback sends messages through ExibirEGravarLogDoServico.
                servicoDeBoletoDeCobranca.ChamadoPeloServicoDeEnvioDeEmail = true;
                servicoDeBoletoDeCobranca.LogDeErroServico = ExibirEGravarLogDoServico;
                var boletos = servicoDeBoletoDeCobranca.ObterBoletosParaEnvioEmailTemplate(templateEmail, empresaLocal);
                // The returned boletos are only checked for emptiness here.
                if (!boletos.Any())
                    _log.LogInformation($"Nenhum boleto encontrado com vencimento [{vencimento}] para o envio, empresa [{empresaLocal.Codigo} - {empresaLocal.NomeDaEmpresa}]");

            }
        }

        private void EnvioEmailTemplateContaReceber(IServicoDeBaixarContaAReceber servicoDeBaixarContaAReceber, IServicoDeTemplateEmail servicoDeTemplateEmail, EmpresaLocal empresaLocal)
        {
            var templatesEmail = servicoDeTemplateEmail.ObterTemplateEmailPor(empresaLocal.Codigo).Where(c => !c.Inativo && c.TipoEnum == TemplateEmailTipoEnum.ContaReceber).ToList();
            if (!templatesEmail.Any())
            {
                var mensagem = $"Nenhum Template de Conta a Receber encontrado para empresa [{empresaLocal.Codigo}] - [{empresaLocal.NomeDaEmpresa}] para o envio.";
                _log.LogInformation(mensagem);
                return;
            }

            foreach (var templateEmail in templatesEmail)
            {
                if (!templateEmail.DiasParaEnvioAutomatico)
                {
                    continue;
                }
                
                _log.LogInformation($"Iniciando o envio de conta a receber, da empresa [{empresaLocal.Codigo} - {empresaLocal.NomeDaEmpresa}]");
                // Sending happens inside the service, which reports progress and errors through
                // the callback.
                servicoDeBaixarContaAReceber.EnvioDeEmailPorTemplate(templateEmail, empresaLocal, ExibirEGravarLogDoServico);
            }
        }

        private void ExibirEGravarLogDoServico(string mensagemErro, object objException)
        {
            // Routes by a case-sensitive search for "Erro:". A match is both persisted and logged
            // as an error; anything else is logged as information. A null message throws here.
            if (mensagemErro.Contains("Erro:"))
            {
                _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, mensagemErro, mensagemErro);
                if (objException is not null)
                    _log.LogError((Exception)objException, mensagemErro);
                else
                    _log.LogError(mensagemErro);
            }
            else
                _log.LogInformation(mensagemErro);
        }

        protected override void Dispose(bool disposing)
        {
            // Releases the components container only on explicit disposal.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            ServiceName = "IntegrationBankEnvioDeTemplateEmail";
        }

        /// <summary>
        /// The static definition supplies the service name used for ServiceName and as the log key.
        /// It also holds the install command switch and the display name, and it names the monitor
        /// service as a dependency.
        /// </summary>
        public static readonly DefinicaoDeServico DefinicaoDeServico = new()
        {
            NomeDoServico = "TortaRiaEnvioDeTemplateEmail",
            ClasseDoServico = typeof(TortaRiaEnvioDeTempateEmail),
            Commando = "--enviatemplateemail",
            NomeDeExibicao = "TortaRia [Envio de Template Email]",
            ServicoDependencia = TortaRiaServiceMonitor.DefinicaoDeServico.NomeDoServico
        };
    }
}

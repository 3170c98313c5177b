/*
 * Runs as a Windows service that, on a schedule, launches a second copy of its own executable to
 * import DDA returns and link them to payments, then waits for that copy to exit. OnStart starts a
 * BackgroundWorker whose DoWork hands ExecutarProcessamentoDeDda to
 * ProcessoDoServico.ExecutarInfinitamente. Each step checks the schedule against _ultimaExecucao,
 * starts the child process with the ProcessoLeituraRetornoDda switch and blocks until it ends.
 * ProcessarRetornoDda does the import and linking work and is public, not called from this class's
 * own loop. OnStop cancels the worker and polls until it is idle.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Collections.Generic;
using System.ServiceProcess;
using MeldeVel.Infra.BancoDeDados.Linq2Db;
using InventApp.Client.InfrasLiteDb;
using InventApp.Client.LiteDbLoggers;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.LogsServicos;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.DDAs;
using MeldeVel.Dominio.Pagamentos.DDAs.Filtros;
using MeldeVel.Dominio.Pagamentos.DDAs.OnlinePorApi;
using MeldeVel.Service.Configuration;
using Microsoft.Extensions.Logging;
using InventApp.Client.ServicesConnection;
using MeldeVel.Dominio.Comum;
using System.IO;
using System.Windows.Forms;

namespace MeldeVel.Service.Servicos.Pagamento
{
    class TortaRiaProcessamentoDeRetornoDeDda : ServiceBase
    {
        /// <summary>
        /// Registration data for the service: its name, class, command-line switch, display name
        /// and the name of the monitor service it depends on.
        /// </summary>
        public static readonly DefinicaoDeServico DefinicaoDeServico = new DefinicaoDeServico
                                                                       {
                                                                           NomeDoServico = "TortaRiaProcessamentoDeRetornoDeDda",
                                                                           ClasseDoServico = typeof(TortaRiaProcessamentoDeRetornoDeDda),
                                                                           Commando = "--procRetDda",
                                                                           NomeDeExibicao = "TortaRia [Processamento de Retorno de DDA]",
                                                                           ServicoDependencia = TortaRiaServiceMonitor.DefinicaoDeServico.NomeDoServico
                                                                       };

        /// <summary>
        /// Cancellation support is what lets OnStop call CancelAsync. Running the loop on the
        /// worker's thread lets OnStart return.
        /// </summary>
        private readonly BackgroundWorker _backgroundWorker = new() { WorkerSupportsCancellation = true };
        /// <summary>
        /// Stays at DateTime.MinValue until the first run finishes. It is set only after the child
        /// process exits, so the schedule counts from the end of a run.
        /// </summary>
        private DateTime _ultimaExecucao;
        /// <summary>
        /// Connection record whose Id is passed to the child process and which also feeds the
        /// schedule check.
        /// </summary>
        private readonly InventApp.Client.ServicesConnection.Service _servicoDeConexao;
        private readonly ILogger<TortaRiaProcessamentoDeRetornoDeDda> _log;
        private IServicoProcessamentoLogs? _servicoProcessamentoLogs;
        /// <summary>
        /// Only assigned inside ProcessarRetornoDda. AtualizarLogDeVinculoViaServico and
        /// VincularAutomaticoDda rely on it having been set there first.
        /// </summary>
        private IServicoDeDda? _servicoDeDda;
        private IFabricaDeOrigemDeImportacaoDeDdaApi? _fabricaDeOrigemDeImportacaoDeDdaApi;
        /// <summary>
        /// Switch placed first on the child process command line.
        /// </summary>
        public const string ProcessoLeituraRetornoDda = "--mult-retorno-dda-leitura";
        private IContainer? components = null;

        /// <summary>
        /// Resolves its dependencies from the container and builds a logger whose provider writes
        /// into the LiteDb EventoLog repository. It then hooks both worker events before the
        /// service can be started.
        /// </summary>
        public TortaRiaProcessamentoDeRetornoDeDda()
        {
            var informacoesAmbiente = InjecaoDependenciaInfraServico.Resolve<IInformacoesAmbiente>(this);

            _servicoDeConexao = informacoesAmbiente.ServicoDeConexao;
            _servicoProcessamentoLogs = InjecaoDependenciaInfraServico.Resolve<IServicoProcessamentoLogs>(this);
            _fabricaDeOrigemDeImportacaoDeDdaApi = InjecaoDependenciaInfraServico.Resolve<IFabricaDeOrigemDeImportacaoDeDdaApi>(this);

            var todoOsEventoLogRepositorio = InjecaoDependenciaInfraServico.Resolve<RepositorioLiteDb<EventoLog>>(this);
            var loggerFactory = LoggerFactory.Create(c => c.AddDbLiteProvider(todoOsEventoLogRepositorio));
            _log = loggerFactory.CreateLogger<TortaRiaProcessamentoDeRetornoDeDda>();

            InitializeComponent();
            ServiceName = DefinicaoDeServico.NomeDoServico;
            _backgroundWorker.DoWork += _backgroundWorker_DoWork;
            _backgroundWorker.RunWorkerCompleted += _backgroundWorker_RunWorkerCompleted;
        }

        /// <summary>
        /// Only logs completion. Any exception from logging is caught so it does not escape the
        /// worker's completion event.
        /// </summary>
        private void _backgroundWorker_RunWorkerCompleted(object? sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                _log.LogInformation("Serviço de Processamento de Retorno de DDA [Completed]");
            }
            catch (Exception ex)
            {
                var mensagemErro = $"Erro ao parar Serviço de Processamento de Retorno de DDA [{ex.Message}]";
                _log.LogError(ex, mensagemErro);
                _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, ex, mensagemErro);
            }
        }

        /// <summary>
        /// RunWorkerAsync returns at once. If it throws, for example because the worker is already
        /// busy, the error is logged and base.OnStart still runs, so the service reports as
        /// started.
        /// </summary>
        protected override void OnStart(string[] args)
        {
            try
            {
                _log.LogInformation("Serviço de Processamento de Retorno de DDA[INICIANDO]");
                _backgroundWorker.RunWorkerAsync();
                _log.LogInformation("Serviço de Processamento de Retorno de DDA[INICIADO]");
            }
            catch (Exception ex)
            {
                var mensagemErro = $"Erro ao iniciar Serviço de Processamento de Retorno de DDA [{ex.Message}]";
                _log.LogError(ex, mensagemErro);
                _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, ex, mensagemErro);
            }

            base.OnStart(args);
        }

        /// <summary>
        /// Any exception that escapes the loop ends DoWork after being logged. Nothing here
        /// restarts the worker, so the service keeps running with no active loop.
        /// </summary>
        private void _backgroundWorker_DoWork(object? sender, DoWorkEventArgs e)
        {
            try
            {
                ProcessoDoServico.ExecutarInfinitamente(_backgroundWorker, ExecutarProcessamentoDeDda);
            }
            catch (Exception ex)
            {
                var mensagemErro = $"Erro ao executar os processos Serviço de Processamento de Retorno de DDA [{ex.Message}]";
                _log.LogError(ex, mensagemErro);
                _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, ex, mensagemErro);
            }
        }

        /// <summary>
        /// CancelAsync only raises CancellationPending, so the loop polls IsBusy every 200 ms until
        /// the worker ends. Stopping can therefore take as long as the current step, including a
        /// child process being waited on.
        /// </summary>
        protected override void OnStop()
        {
            try
            {
                _log.LogInformation("Serviço de Processamento de Retorno de DDA [PARANDO]");
                // CancelAsync throws InvalidOperationException when cancellation is not supported,
                // so the flag is set again right before the call.
                _backgroundWorker.WorkerSupportsCancellation = true;
                _backgroundWorker.CancelAsync();
                do
                {
                    Thread.Sleep(200);
                } while (_backgroundWorker.IsBusy);

                _log.LogInformation("Serviço de Processamento de Retorno de DDA [PARADO]");
            }
            catch (Exception ex)
            {
                var mensagemErro = $"Erro ao iniciar Serviço de Processamento de Retorno de DDA [{ex.Message}]";
                _log.LogError(ex, mensagemErro);
                _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, ex, mensagemErro);
            }

            base.OnStop();
        }

        /// <summary>
        /// One scheduled step. If it is not time yet, it returns without doing anything. Otherwise
        /// it spawns the child process and waits for it. If spawning throws, _ultimaExecucao keeps
        /// its old value, so the next step can retry as soon as the schedule allows.
        /// </summary>
        private void ExecutarProcessamentoDeDda()
        {
            try
            {
                if (!TempoDeExecucaoDosServicos.EhHoraDeExecutar(_servicoDeConexao, _ultimaExecucao)) return;

                AbrirNovoProcessoParaServico();

                _ultimaExecucao = DateTime.Now;
                GC.Collect();
            }
            catch (Exception ex)
            {
                var mensagemErro = $"Houve um erro ao tentar processar Serviço de Processamento de Retorno de DDA [{ex.Message}]";
                _log.LogError(ex, mensagemErro);
                _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, ex, mensagemErro);
                GC.Collect();
            }
        }

        /// <summary>
        /// Relaunches the current executable with the switch and the connection Id. With Id 7 the
        /// arguments read "--mult-retorno-dda-leitura &lt;ServiceIdExeArgumentName&gt;=7".
        /// </summary>
        private void AbrirNovoProcessoParaServico()
        {
            // If no main module path is found, the file name is empty. Process.Start then throws,
            // and the caller catches and logs the exception.
            var executableFileName = Process.GetCurrentProcess().MainModule?.FileName ?? "";
            var arguments = $"{ProcessoLeituraRetornoDda} {Program.ServiceIdExeArgumentName}={_servicoDeConexao.Id}";
            var startInfo = new ProcessStartInfo(executableFileName, arguments)
            {
                WindowStyle = ProcessWindowStyle.Maximized,
                UseShellExecute = true,
                CreateNoWindow = false,
                LoadUserProfile = true
            };

            // Process.Start can return null when no new process is started. That case is logged,
            // and the null-conditional call below skips the wait.
            var processoDeRetornoDDA = Process.Start(startInfo);
            if(processoDeRetornoDDA == null)
            {
                _log.LogError("Não foi possível criar o novo processo para o processamento de retorno de Dda !!");
            }
            // Blocks the worker thread until the child exits, so two runs never overlap within
            // this service.
            processoDeRetornoDDA?.WaitForExit();
        }
        
        /// <summary>
        /// Sets the pt-BR culture for both WinForms and the current thread before any work, so
        /// dates and numbers format in Brazilian style. It logs using the database of the logged-in
        /// company.
        /// </summary>
        public void ProcessarRetornoDda()
        {
            Application.CurrentCulture = new CultureInfo("pt-BR");
            CultureInfo.CurrentCulture = new CultureInfo("pt-BR");

            var empresaLogada = InjecaoDependenciaInfraServico.Resolve<IEmpresaLogada>(this);
            var databaseAtual = empresaLogada.CompanyDb;
            _log.LogInformation("Iniciando os processamentos da base de dados [" + databaseAtual + "]");

            try
            {
                _servicoDeDda = InjecaoDependenciaInfraServico.Resolve<IServicoDeDda>(this);
                var servicoDoContrato = InjecaoDependenciaInfraServico.Resolve<IServicoDoContrato>(this);
                _servicoProcessamentoLogs = InjecaoDependenciaInfraServico.Resolve<IServicoProcessamentoLogs>(this);
                // Only contracts flagged for return processing by the service. With none, the
                // method logs and leaves.
                var contratosQueProcessaRetornoDda = servicoDoContrato.ObterTodosQueProcessaRetornoDdaPeloServico();

                _servicoDeDda.ChamadoPeloServico = true;
                if (!contratosQueProcessaRetornoDda.Any())
                {
                    _log.LogInformation("Nenhum contrato configurado para processar retorno pelo serviço na base de dados [" + databaseAtual + "]");
                    return;
                }

                _log.LogInformation("Importando arquivos DDA via API da base de dados [" + databaseAtual + "]");
                _servicoDeDda.ChamadoPeloServico = true;
                // Imports files for all listed contracts via API. Progress and error messages come
                // back through ExibirEGravarLogDoServico.
                _servicoDeDda.ImportarDdaAutomatico(contratosQueProcessaRetornoDda, ExibirEGravarLogDoServico);
                foreach (var contrato in contratosQueProcessaRetornoDda)
                {
                    // Automatic linking is attempted only for contracts that enable it.
                    if (!contrato.VinculoAutomaticoServicoDda) continue;
                    // Each contract has its own try, so a failure on one is logged and the loop
                    // moves on to the next contract.
                    try
                    {
                        // Start and end are the same day, so the filter covers a single due date,
                        // today plus NumeroDiasParaVinculoDda. With a value of 3 on day D, only
                        // DDAs due on D+3 are fetched.
                        var vincularDataInicio = DateTime.Today.AddDays(contrato.NumeroDiasParaVinculoDda);
                        var vincularDataFim = DateTime.Today.AddDays(contrato.NumeroDiasParaVinculoDda);
                        _log.LogInformation($"Buscando os DDAs Não viculado com vencimento [{vincularDataInicio:dd/MM/yyyy}] para contrato [{contrato.DescricaoComContaEBanco}] da base de dados [{databaseAtual}]");
                        var ddaNaoVinculadosNoDda = _servicoDeDda.ObterPor(new FiltroDeDda
                        {
                            CodigoDoContrato = contrato.Codigo,
                            DataVencimentoDe = vincularDataInicio,
                            DataVencimentoAte = vincularDataFim,
                            StatusId = 0, // Não vínculado
                            ProcessoDdaServicoEnum = ProcessoDdaServicoEnum.ServicoVinculo
                        });
                        if (!ddaNaoVinculadosNoDda.Any())
                        {
                            _log.LogInformation($"Nenhum DDA Não viculado encontrado com o vencimento [{vincularDataInicio:dd/MM/yyyy}] para contrato [{contrato.DescricaoComContaEBanco}] da base de dados [{databaseAtual}]");
                            continue;
                        }

                        _log.LogInformation($"Vinculando os DDAs com vencimento [{vincularDataInicio:dd/MM/yyyy}] para contrato [{contrato.DescricaoComContaEBanco}] da base de dados [{databaseAtual}]");
                        _servicoDeDda.ChamadoPeloServico = true;

                        // Before any strategy runs, every fetched DDA is stamped with the
                        // not-found message, user "SERVIÇO" and the automatic flag, then saved.
                        // DDAs that a strategy later links get these fields overwritten, so only
                        // unmatched ones keep the default text.
                        AtualizarLogDeVinculoViaServico(ddaNaoVinculadosNoDda);

                        // The three strategies run in this order on the same list. Which items a
                        // later strategy skips depends on MontarListaDeDdaEmAberto.
                        VincularAutomaticoDda(ddaNaoVinculadosNoDda, TipoVinculoDdaEnum.VinculoAutomaticoPorIdentificacaoFiscal);
                        VincularAutomaticoDda(ddaNaoVinculadosNoDda, TipoVinculoDdaEnum.ValorVencimentoTotalPagoigual);
                        VincularAutomaticoDda(ddaNaoVinculadosNoDda, TipoVinculoDdaEnum.CNPJCodigoBarrasContratoOperacaoISPBComValor);

                        _log.LogInformation($"Fim do processo de vínculo automático para o contrato [{contrato.DescricaoComContaEBanco}] da base de dados [{databaseAtual}]");
                    }
                    catch (Exception ex)
                    {
                        var mensagemErro = $"Erro [{ex.Message}] no processo de vínculo automático  para contrato [{contrato.DescricaoComContaEBanco}] da base de dados [{databaseAtual}]";
                        _log.LogError(ex, mensagemErro);
                        _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, ex, mensagemErro);
                    }
                }
            }
            catch (Exception ex)
            {
                var mensagemErro = $"Erro [{ex.Message}] no processamento de retorno de DDA da base de dados {databaseAtual}";
                _log.LogError(ex, mensagemErro);
                _servicoProcessamentoLogs?.GravarLogCasoNecessario(DefinicaoDeServico.NomeDoServico, ex, mensagemErro);
            }

            // Reached after both the normal path and the outer catch, so the DI API disconnect
            // below also follows a failed run.
            GC.Collect();
            _log.LogInformation($"Processamentos concluídos para a base de dados [{databaseAtual}]");

            var startup = InjecaoDependenciaInfraServico.Resolve<ISetStartup>(this);
            startup.DesconectarDiApi();
        }

        /// <summary>
        /// Changes the passed DDAs in place, then persists the whole list in one Atualiza call.
        /// </summary>
        private void AtualizarLogDeVinculoViaServico(List<Dda> ddaNaoVinculados)
        {
            ddaNaoVinculados.ForEach(d =>
            {
                d.LogVinculo = "Não encontrado nenhum registro correspondente conforme as chaves CNPJ, vencimento e valor";
                d.UsuarioDoProcesso = "SERVIÇO";
                d.VinculoAutomaticoServico = true;
            });

            _servicoDeDda.Atualiza(ddaNaoVinculados);
        }

        /// <summary>
        /// Runs one matching strategy. It looks up payment data for the DDAs, attempts the links,
        /// splits the results into successes and failures and saves both.
        /// </summary>
        private void VincularAutomaticoDda(List<Dda> ddaNaoVinculados, TipoVinculoDdaEnum tipoVinculoDdaEnum)
        {
            var ddaComDadosEncontradosNoPagamento = _servicoDeDda.MontarListaDeDdaEmAberto(ddaNaoVinculados, tipoVinculoDdaEnum);

            if (!ddaComDadosEncontradosNoPagamento.Any()) return;

            // Each matched DDA is linked against its own contract before linking is attempted.
            ddaComDadosEncontradosNoPagamento.ForEach(d => d.ContratoVinculo = d.CodigoDoContrato);
            var ddaVinculadosComSucessoEErro = new List<Dda>();

            var ddaComErrosVinclosDocumento = new List<Dda>();
            // VinculaPagamentoNoDda returns the DDAs whose link failed.
            ddaComErrosVinclosDocumento.AddRange(_servicoDeDda.VinculaPagamentoNoDda(ddaComDadosEncontradosNoPagamento));

            var ddaVinculadosComSucesso = new List<Dda>();

            // A DDA counts as a success only if its Codigo is not among the failures and
            // ErroVinculo is empty. One with ErroVinculo set but absent from the failure list
            // lands in neither list and is not saved by this call.
            ddaVinculadosComSucesso.AddRange(ddaComDadosEncontradosNoPagamento.Where(c => !ddaComErrosVinclosDocumento.Select(d => d.Codigo).Contains(c.Codigo)
                                                                                    && string.IsNullOrEmpty(c.ErroVinculo)));
            ddaVinculadosComSucesso.ForEach(c =>
            {
                c.LogVinculo = "Vínculo de DDA Automático via serviço";
                c.ErroVinculoAutomatico = false;
            });

            // Failures copy their ErroVinculo text into LogVinculo and are flagged as
            // automatic-link errors.
            ddaComErrosVinclosDocumento.ForEach(c =>
            {
                c.LogVinculo = c.ErroVinculo;
                c.ErroVinculoAutomatico = true;
                c.ContratoVinculo = 0;//Se vínculo retorna algum erro zero o contrato de vínculo pois do contrário ele fica desvinculado por liberação de DDA com vinculo
            });

            ddaVinculadosComSucessoEErro.AddRange(ddaVinculadosComSucesso);
            ddaVinculadosComSucessoEErro.AddRange(ddaComErrosVinclosDocumento);

            // Successes and failures are persisted together in a single update.
            _servicoDeDda.Atualiza(ddaVinculadosComSucessoEErro);
        }

        /// <summary>
        /// Logging callback used by ImportarDdaAutomatico. Messages containing "Erro:" are recorded
        /// through the processing-log service and logged as errors. When an exception object is
        /// given, it is cast to Exception, which throws if it is another type. All other messages
        /// are logged as information only.
        /// </summary>
        private void ExibirEGravarLogDoServico(string mensagemErro, object? objException)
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
        /// Disposes the designer container only when called from Dispose and not from a finalizer,
        /// then defers to ServiceBase.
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
        /// Creates the container that Dispose releases. The constructor overwrites the ServiceName
        /// set here with the name from DefinicaoDeServico.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ServiceName = "TortaRiaProcessamentoDeRetornoDeDda";
        }
    }
}

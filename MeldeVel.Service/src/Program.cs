/*
 * Starts one Windows executable either as a one-shot background job or as a hosted Windows
 * service, chosen from the command line. A leading --mult-... switch builds the dependency setup
 * and runs one processing call in this process. Otherwise the whole command line is matched
 * against the Commando of each entry in ListaDeServicos. Both paths read a stored Service record
 * from LiteDB by the registered_service_id argument, then build a generic host that registers
 * repositories, environment data, connection settings and a licence check. In service mode the
 * record must pass two conflict checks before the matched class is created by reflection and
 * handed to ServiceBase.Run as INV_{Id}.
 */
using InventApp.Client.InfrasLiteDb;
using InventApp.Client.LiteDbLoggers;
using InventApp.Client.ServicesConnection;
using MeldeVel.Dominio.Comum;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Service.Configuration;
using MeldeVel.Service.Servicos.Api;
using MeldeVel.Service.Servicos.Cobranca;
using MeldeVel.Service.Servicos.ConciliacaoBancaria;
using MeldeVel.Service.Servicos.ConciliacaoCartao;
using MeldeVel.Service.Servicos.IntegracaoVanApi;
using MeldeVel.Service.Servicos.Licenciamento;
using MeldeVel.Service.Servicos.Pagamento;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Windows.Forms;

namespace MeldeVel.Service
{
    using Service = InventApp.Client.ServicesConnection.Service;

    internal static class Program
    {
        /// <summary>
        /// Catalogue of the jobs this executable can host. ExecuteService takes the first entry
        /// whose Commando appears anywhere in the command line, so list order decides the winner
        /// when several match. The two conflict checks map a stored Service.Arguments back to an
        /// entry by exact equality instead.
        /// </summary>
        internal static readonly List<DefinicaoDeServico> ListaDeServicos = new List<DefinicaoDeServico>()
        {
            TortaRiaServiceMonitor.DefinicaoDeServico,
            TortaRiaGeracaoDeBoleto.DefinicaoDeServico,
            TortaRiaGeracaoDeRemessaDeCobranca.DefinicaoDeServico,
            TortaRiaRegistroDeBoletoOnlinePelaApi.DefinicaoDeServico,
            TortaRiaImpressaoDeBoleto.DefinicaoDeServico,
            TortaRiaEnvioDeEmail.DefinicaoDeServico,
            TortaRiaEnvioDeTempateEmail.DefinicaoDeServico,
            TortaRiaImportacaoDeRetornoDeCobranca.DefinicaoDeServico,
            TortaRiaProcessamentoDeRetornoDeCobranca.DefinicaoDeServico,
            TortaRiaApiRest.DefinicaoDeServico,
            TortaRiaProcessamentoDeRetornoDePagamento.DefinicaoDeServico,
            TortaRiaProcessamentoDeRetornoDeDda.DefinicaoDeServico,
            TortaRiaImportacaoRetornoConciliacaoCartao.DefinicaoDeServico,
            TortaRiaConciliacaoAutomaticaDeCartao.DefinicaoDeServico,
            TortaRiaProcessamentoDeExtrato.DefinicaoDeServico,
            TortaRiaIntegracaoVanOnlineApi.DefinicaoDeServico,
            TortaRiaWebHook.DefinicaoDeServico,
            TortaRiaProcessamentoDeRemessaPagamento.DefinicaoDeServico,
            TortaRiaProcessamentoDePagamento.DefinicaoDeServico
        };

        /// <summary>
        /// Key of the argument that carries the stored Service id. ObterServicoDeConexaoId accepts
        /// any argument containing this text and keeps what follows the last '='.
        /// </summary>
        public static readonly string ServiceIdExeArgumentName = "registered_service_id";

        /// <summary>
        /// Win32 SetWindowText, used only by ChangeName to put the service name on the process's
        /// main window.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SetWindowText")]
        private static extern int SetWindowText(IntPtr hWnd, string? text);

        [MTAThread]
        private static void Main(string[] arg)
        {
            // Both the WinForms and the thread culture are set to pt-BR before any job runs, so
            // culture-sensitive formatting and parsing on this thread follow it in either mode.
            Application.CurrentCulture = new CultureInfo("pt-BR");
            CultureInfo.CurrentCulture = new CultureInfo("pt-BR");

            // A matching --mult-... switch runs one job to completion and ends Main. Only when no
            // switch matches does the process go on to host a Windows service.
            if (ExecuteMultProcess(arg))
            {
                return;
            }

            ExecuteService(arg);
        }

        private static void ExecuteService(string[] args)
        {
            try
            {
                // Environment.CommandLine is the raw command line, executable path included. A
                // Commando therefore matches wherever it occurs as a substring, not only as a
                // whole argument.
                String command = Environment.CommandLine;
                DefinicaoDeServico? servicoDto = ListaDeServicos.FirstOrDefault(d => command.Contains(d.Commando));
                // Without a matching definition the process ends quietly: no host is built,
                // nothing is logged and nothing is written to the console.
                if (servicoDto == null)
                {
                    return;
                }
                // Builds and starts the host and fills
                // InjecaoDependenciaInfraServico.ServiceProvider, which the next line and the
                // inner catch both read. Anything thrown here reaches only the outer catch.
                CriarInjecaoParaAmbiente(args);
                Service service = InjecaoDependenciaInfraServico
                    .ServiceProvider.GetRequiredService<IInformacoesAmbiente>().ServicoDeConexao;

                try
                {
                    // Both checks throw to stop start-up, and the inner catch logs the message.
                    // The check for a running sibling comes first, so it is the one reported when
                    // both conditions hold.
                    VarificaSeHaOutroServicoDeMesmaClasseEConexaoIniciado(service);
                    VerificaSeHaServicoAntigoInstaladoNaMaquina(service);
                    ChangeName(service.Name);
                    List<ServiceBase> servicesToRun = new List<ServiceBase>();
                    // The matched ClasseDoServico is created by its full name from its own
                    // assembly. A result that is not a ServiceBase leaves servicesToRun empty.
                    ServiceBase? servicoDoPrograma =
                        Assembly.GetAssembly(servicoDto.ClasseDoServico)?
                        .CreateInstance(servicoDto.ClasseDoServico.FullName ?? "") as ServiceBase;
                    if (servicoDoPrograma != null)
                    {
                        // The Windows service name is INV_ plus the stored Service id.
                        // VarificaSeHaOutroServicoDeMesmaClasseEConexaoIniciado looks up siblings
                        // with the same pattern, so the two must stay in step.
                        servicoDoPrograma.ServiceName = $"INV_{service.Id}";
                        servicesToRun.Add(servicoDoPrograma);
                    }
                    // ServiceBase.Run blocks while the service control manager drives the service.
                    // ExecuteService returns only after that.
                    ServiceBase.Run(servicesToRun.ToArray());
                }
                catch (Exception ex)
                {
                    // Errors after dependency setup are written to the LiteDB event log with a
                    // fresh logger factory. They always use the TortaRiaApiRest category,
                    // whichever job failed.
                    RepositorioLiteDb<EventoLog> todoOsEventoLogRepositorio = 
                        InjecaoDependenciaInfraServico.ServiceProvider.GetRequiredService<RepositorioLiteDb<EventoLog>>();
                    ILoggerFactory factory = LoggerFactory.Create(c => c.AddDbLiteProvider(todoOsEventoLogRepositorio, LogLevel.Debug));
                    ILogger<TortaRiaApiRest> logger = factory.CreateLogger<TortaRiaApiRest>();
                    logger.LogError(ex, $"Execução do serviço: {ex.Message}");
                }
            }
            catch (Exception ex)
            {
                // Failures before the log repository exists, such as a missing
                // registered_service_id, reach only the console. So do failures inside the logging
                // in the inner catch.
                Console.Write(ex.Message);
            }
        }

        /// <summary>
        /// Maps the stored Service.Arguments to its definition by exact Commando equality, falling
        /// back to an empty DefinicaoDeServico. Start-up is refused when any installed Windows
        /// service already carries that definition's NomeDoServico.
        /// </summary>
        private static void VerificaSeHaServicoAntigoInstaladoNaMaquina(Service service)
        {
            DefinicaoDeServico classeDoServico = ListaDeServicos
                                                .FirstOrDefault(d => d.Commando == service.Arguments) ?? new DefinicaoDeServico();

            ServiceController? servicoAntigoInstalado = ServiceController.GetServices().FirstOrDefault(c => classeDoServico.NomeDoServico.Equals(c.ServiceName));

            if (servicoAntigoInstalado != null)
            {
                throw new Exception($"Já existe um serviço antigo de nome [{classeDoServico.NomeDoServico}] da classe [{classeDoServico.NomeDeExibicao}] instalado na máquina! Remova o serviço [{classeDoServico.NomeDoServico}] ou faça a desinstalação do pacote TortaRia Service");
            }
        }

        /// <summary>
        /// Refuses to start when another stored Service is running for the same job and connection.
        /// A sibling counts when it has the same AppName, Arguments and ServiceConnectionId but a
        /// different Name, and is running as INV_{Id}.
        /// </summary>
        private static void VarificaSeHaOutroServicoDeMesmaClasseEConexaoIniciado(Service service)
        {
            RepositorioLiteDb<Service> servicoRepositorio = 
                InjecaoDependenciaInfraServico.ServiceProvider.GetRequiredService<RepositorioLiteDb<Service>>();

            // Name is the field that keeps the current record out of the result. Records that
            // differ only in Id are still included, and so is the current record if it shares its
            // Name with another one.
            List<Service> servicosCadastradosComMesmaClasse = servicoRepositorio
                .ObterQuery()
                .Where(x => x.AppName == service.AppName && x.Arguments == service.Arguments && x.Name != service.Name && x.ServiceConnectionId == service.ServiceConnectionId)
                .ToList();

            servicosCadastradosComMesmaClasse.ForEach(serv => 
            {
                ServiceController? control = new ServiceController($"INV_{serv.Id}");
                ServiceControllerStatus status;
                try
                {
                    // Reading Status throws InvalidOperationException when no service of that name
                    // is installed. Such a sibling is skipped, as is any sibling whose state is
                    // not Running.
                    status = control.Status;
                }
                catch (InvalidOperationException)
                {
                    // return leaves only this lambda, so ForEach moves on to the next sibling.
                    return;
                }
                if (status != ServiceControllerStatus.Running)
                {
                    return;
                }
                DefinicaoDeServico classeDoServico = ListaDeServicos.FirstOrDefault(d => d.Commando == serv.Arguments) ?? new DefinicaoDeServico();
                // The exception escapes ForEach and the whole check. The first running sibling in
                // query order stops start-up, and ExecuteService logs the message.
                throw new Exception($"Já existe um serviço de nome [{serv.Name}] versão [{serv.AppVersion}] da classe [{classeDoServico.NomeDeExibicao}] iniciado para a mesma conexão [{service.Connection?.Name}]");
            });
        }

        /// <summary>
        /// Reads the stored service once to decide isServiceLayer, then builds and starts a generic
        /// host. The host's ConfigureServices callback runs inside Build, so every registration
        /// exists before host.Start.
        /// </summary>
        private static void CriarInjecaoParaAmbiente(string[] args)
        {
            ServiceConnection? serviceConexao = ObterConexaoDoServico(args, out Service service);
            // The service layer is used only when four things hold: a connection is present, it is
            // not flagged ServiceLayerNaoDisponivel, its ServiceLayer address is non-empty, and
            // the stored service has UseServiceLayer set. The first holds for every value
            // ObterConexaoDoServico returns.
            bool isServiceLayer = serviceConexao != null && !serviceConexao.ServiceLayerNaoDisponivel && !string.IsNullOrEmpty(serviceConexao.ServiceLayer) && service.UseServiceLayer;
            IHost host = Host
                        .CreateDefaultBuilder()
                        .ConfigureServices((context, services) =>
                        {
                            // Infrastructure registrations come first. CarregarInicio then adds
                            // the environment-specific ones and ends by calling AtualizarProvider.
                            InjecaoDependenciaInfraServico.CarregarInjecaoDependencia(services, isServiceLayer);
                            CarregarInicio(args, services);
                        })
                        .Build();

            host.Start();
        }

        private static void CarregarInicio(string[] args, IServiceCollection services)
        {
            // One repository instance is shared. The scoped factory returns this same object in
            // every scope, and the EventoLog repository below is given it as well.
            ServiceLiteDbRepositorio serviceLiteDbRepositorio = new ServiceLiteDbRepositorio();
            services.AddScoped<RepositorioLiteDb<Service>>(x => serviceLiteDbRepositorio);

            // The stored Service is read from LiteDB a second time here, by the same id from args.
            // It is not passed in from CriarInjecaoParaAmbiente.
            ServiceConnection? serviceConexao = ObterConexaoDoServico(args, out Service service);
            // A new event-log repository is built per scope, pointed at the stored service's
            // BancoDadosLog.
            services.AddScoped<RepositorioLiteDb<EventoLog>>(x => new EventoLogLiteDbRepository(service.BancoDadosLog, serviceLiteDbRepositorio));

            services.AddScoped<IInformacoesAmbiente>(x => new InformacoesAmbiente()
            {
                NomeMaquina = Environment.MachineName,
                ServicoDeConexao = service
            });

            // A single SetStartup object serves both the ISetStartup registration and the Atribuir
            // calls below, so whatever those calls store on it is visible to every consumer.
            SetStartup startup = new SetStartup();
            services.AddScoped<ISetStartup>(x => startup);

            bool sapConectadoHana = serviceConexao.DBProviderEnum.Equals(SapDBProvider.HANA);

            // The plain and the Api connection strings are assigned before the add-on database,
            // company and user assignments that follow.
            AtualizarConnectString(serviceConexao, startup, services);

            // The add-on database is given as IntegrationBank together with the AmbienteCloud
            // flag. ObterConnectionString resolves the same pair to DBName when in the cloud and
            // IntegrationBank otherwise.
            startup.AtribuirBancoDeDadosAddOn(serviceConexao.DBName, "IntegrationBank", serviceConexao.AmbienteCloud, services);
            startup.AtribuirEmpresaLogada(serviceConexao.DBName, serviceConexao.AmbienteCloud, sapConectadoHana, services);
            startup.AtribuirUsuarioConectado(1, serviceConexao.SAPUserName, serviceConexao.SAPUserPassword, services);
            startup.AtribuirSboCompany(services);
            startup.AtribuirEmpresaLocalLogada(serviceConexao.DBName, services);

            // Called after every registration above. ExecuteService and the conflict checks later
            // resolve IInformacoesAmbiente and the LiteDB repositories through
            // InjecaoDependenciaInfraServico.ServiceProvider.
            InjecaoDependenciaInfraServico.AtualizarProvider(services);

            ValidadorDeLicenca validadorDeLicenca = new ValidadorDeLicenca();
            // The licence for the company database is checked or initialised last, inside the
            // registration callback, so a failure here aborts Build.
            validadorDeLicenca.ChecarOuInicializarLicenca(serviceConexao.DBName);
        }

        /// <summary>
        /// Each call opens a new ServiceLiteDbRepositorio and reads the Service whose id comes from
        /// args. A record without a Connection yields a new empty ServiceConnection, so the result
        /// is never null even though the type allows it.
        /// </summary>
        private static ServiceConnection? ObterConexaoDoServico(string[] args, out Service service)
        {
            ServiceLiteDbRepositorio serviceLiteDbRepositorio = new ServiceLiteDbRepositorio();
            string servicoDeConexaoId = ObterServicoDeConexaoId(args);
            service = serviceLiteDbRepositorio.ObterPorId(servicoDeConexaoId);
            ServiceConnection? serviceConexao = service.Connection ?? new ServiceConnection();
            return serviceConexao;
        }

        private static DbConnectionString ObterConnectionString(ServiceConnection serviceConnection)
        {
            // IsHana is true only when DBProviderEnum equals SapDBProvider.HANA. Every other
            // provider value gives false.
            bool sapConectadoHana = serviceConnection.DBProviderEnum.Equals(SapDBProvider.HANA);

            return new DbConnectionString()
            {
                IsHana = sapConectadoHana,
                Server = serviceConnection.FullServerName,
                DbUser = serviceConnection.DBUser,
                DbPassword = serviceConnection.DBPassword,
                CompanyDb = serviceConnection.DBName,
                UserName = serviceConnection.SAPUserName,
                AmbienteCloud = serviceConnection.AmbienteCloud,
                BancoDoAddon = serviceConnection.AmbienteCloud ? serviceConnection.DBName : "IntegrationBank",
                SLDServer = serviceConnection.SLDServer
            };
        }
        /// <summary>
        /// Carries the same fields and the same BancoDoAddon rule as ObterConnectionString, plus
        /// Password (taken from SAPUserPassword) and the ServiceLayer address. A change to one
        /// mapping usually belongs in both.
        /// </summary>
        private static DbConnectionStringApi ObterConnectionStringApi(ServiceConnection serviceConnection)
        {
            bool sapConectadoHana = serviceConnection.DBProviderEnum.Equals(SapDBProvider.HANA);

            DbConnectionStringApi dbConnectionStringApi = new DbConnectionStringApi()
            {
                IsHana = sapConectadoHana,
                Server = serviceConnection.FullServerName,
                DbUser = serviceConnection.DBUser,
                DbPassword = serviceConnection.DBPassword,
                CompanyDb = serviceConnection.DBName,
                UserName = serviceConnection.SAPUserName,
                AmbienteCloud = serviceConnection.AmbienteCloud,
                BancoDoAddon = serviceConnection.AmbienteCloud ? serviceConnection.DBName : "IntegrationBank",
                Password = serviceConnection.SAPUserPassword,
                ServiceLayer = serviceConnection.ServiceLayer,
                SLDServer = serviceConnection.SLDServer
            };

            return dbConnectionStringApi;
        }
        /// <summary>
        /// Builds both connection-string objects from the same connection and hands both to
        /// startup, each registered through services.
        /// </summary>
        private static void AtualizarConnectString(ServiceConnection serviceConnection, ISetStartup startup, IServiceCollection services)
        {
            DbConnectionString dbConnectionString = ObterConnectionString(serviceConnection);
            DbConnectionStringApi dbConnectionStringApi = ObterConnectionStringApi(serviceConnection);

            startup.AtribuirConnectString(dbConnectionString, services);
            startup.AtribuirConnectStringApi(dbConnectionStringApi, services);
        }

        private static string ObterServicoDeConexaoId(string[] args)
        {
            // The first argument that contains the key anywhere is used. Both
            // --registered_service_id=7 and registered_service_id=7 match.
            string? servicoIdArg = args.FirstOrDefault(x => x.Contains(ServiceIdExeArgumentName));

            // Splitting on '=' and keeping the last piece turns registered_service_id=7 into 7. In
            // a=b=7 only the 7 is kept.
            string? servicoDeConexaoId = servicoIdArg?.Split('=').LastOrDefault();

            // A missing argument, or one that ends in '=', gives null or an empty id, and start-up
            // stops with this exception.
            if (string.IsNullOrEmpty(servicoDeConexaoId))
            {
                throw new Exception($"Não foi encontrado nos argumentos o parametro com o nome [{ServiceIdExeArgumentName}]");
            }

            return servicoDeConexaoId;
        }

        public static string ObterCaminhoDosLogs()
        {
            // Plain concatenation with a trailing separator. A directory of C:\App gives
            // C:\App\logs\.
            return ObterNomeDoDiretorio() + "\\logs\\";
        }

        public static string ObterNomeDoArquivoDeReinicio(string nomeDoServico)
        {
            // The restart marker sits beside the executable. Service name X gives
            // <directory>\X.excep.
            return Path.Combine(ObterNomeDoDiretorio(), nomeDoServico + ".excep");
        }

        private static string? ObterNomeDoDiretorio()
        {
            Assembly? assemblyRef = Assembly.GetExecutingAssembly();

            // With an empty assembly Location this returns the text Versão Não Definida instead of
            // a path, and both callers use that text as their base.
            if (string.IsNullOrEmpty(assemblyRef.Location)) return "Versão Não Definida";

            FileInfo file = new FileInfo(assemblyRef.Location);
            return file.Directory?.FullName;
        }

        private static void ChangeName(string windowName)
        {
            Process p = Process.GetCurrentProcess();
            // Titles the current process's main window with the stored service Name before the
            // service is handed to ServiceBase.Run.
            SetWindowText(p.MainWindowHandle, windowName);
        }

        /// <summary>
        /// Only the start of the space-joined argument string is tested, after lowercasing, so the
        /// switch must be the first argument. For example, "--MULT-Webhook-API
        /// registered_service_id=7" selects the webhook branch. No prefix below is a prefix of
        /// another, so the order of the tests does not change which branch runs.
        /// </summary>
        private static bool ExecuteMultProcess(string[] args)
        {
            string[] resultados = args;
            string resultadosCombinados = string.Join(" ", resultados);

            if (resultadosCombinados.ToLower().StartsWith("--mult-extrato-leitura"))
            {
                // Each branch builds the full DI environment first, then runs one processing call
                // synchronously and returns true. Exceptions here propagate out of Main, because
                // this path has no try/catch.
                CriarInjecaoParaAmbiente(args);
                TortaRiaProcessamentoDeExtrato tortaRiaProcessamentoDeExtrato = new TortaRiaProcessamentoDeExtrato();
                tortaRiaProcessamentoDeExtrato.ProcessarExtratoBancario();
                return true;

            }
            if (resultadosCombinados.ToLower().StartsWith("--mult-retorno-pag-leitura"))
            {
                CriarInjecaoParaAmbiente(args);
                TortaRiaProcessamentoDeRetornoDePagamento tortaRiaProcessamentoDeRetornoDePagamento = new TortaRiaProcessamentoDeRetornoDePagamento();
                tortaRiaProcessamentoDeRetornoDePagamento.ProcessarRetornoPagamento();
                return true;
            }

            if (resultadosCombinados.ToLower().StartsWith("--mult-processar-remessa-pag"))
            {
                CriarInjecaoParaAmbiente(args);
                TortaRiaProcessamentoDeRemessaPagamento tortaRiaProcessamentoDeRemessaPagamento = new TortaRiaProcessamentoDeRemessaPagamento();
                tortaRiaProcessamentoDeRemessaPagamento.ProcessarRemessaPagamento();
                return true;
            }

            if (resultadosCombinados.ToLower().StartsWith("--mult-retorno-dda-leitura"))
            {
                CriarInjecaoParaAmbiente(args);
                TortaRiaProcessamentoDeRetornoDeDda tortaRiaProcessamentoDeRetornoDeDda = new TortaRiaProcessamentoDeRetornoDeDda();
                tortaRiaProcessamentoDeRetornoDeDda.ProcessarRetornoDda();
                return true;
            }


            if (resultadosCombinados.ToLower().StartsWith("--mult-importacao-retorno-cartao"))
            {
                CriarInjecaoParaAmbiente(args);
                TortaRiaImportacaoRetornoConciliacaoCartao tortaRiaImportacaoRetornoConciliacaoCartao = new TortaRiaImportacaoRetornoConciliacaoCartao();
                tortaRiaImportacaoRetornoConciliacaoCartao.ProcessarImportacaoRetornoCartao();
                return true;
            }

            if (resultadosCombinados.ToLower().StartsWith("--mult-conciliacao-automatica-cartao"))
            {
                CriarInjecaoParaAmbiente(args);
                TortaRiaConciliacaoAutomaticaDeCartao tortaRiaConciliacaoAutomaticaDeCartao = new TortaRiaConciliacaoAutomaticaDeCartao();
                tortaRiaConciliacaoAutomaticaDeCartao.ProcessarConciliacaoAutomaticaCartao();
                return true;
            }

            if (resultadosCombinados.ToLower().StartsWith("--mult-integracao-van-api"))
            {
                CriarInjecaoParaAmbiente(args);
                TortaRiaIntegracaoVanOnlineApi tortaRiaIntegracaoVanOnlineApi = new TortaRiaIntegracaoVanOnlineApi();
                tortaRiaIntegracaoVanOnlineApi.ProcessarIntegracaoComVan();
                return true;
            }

            if (resultadosCombinados.ToLower().StartsWith("--mult-webhook-api"))
            {
                CriarInjecaoParaAmbiente(args);
                TortaRiaWebHook tortaRiaWebHook = new TortaRiaWebHook();
                tortaRiaWebHook.ProcessarWebHook();
                return true;
            }

            if (resultadosCombinados.ToLower().StartsWith("--mult-registro-online-api"))
            {
                CriarInjecaoParaAmbiente(args);
                TortaRiaRegistroDeBoletoOnlinePelaApi tortaRiagRegistroBoletoOnlineApi = new TortaRiaRegistroDeBoletoOnlinePelaApi();
                tortaRiagRegistroBoletoOnlineApi.ProcessarRegistroOnlineViaApi();
                return true;
            }

            if (resultadosCombinados.ToLower().StartsWith("--mult-retorno-cobranca"))
            {
                CriarInjecaoParaAmbiente(args);
                TortaRiaProcessamentoDeRetornoDeCobranca retorno = new TortaRiaProcessamentoDeRetornoDeCobranca();
                retorno.ProcessarRetornoDeCobranca();
                return true;
            }

            //comando para impressão de boleto
            if (resultadosCombinados.ToLower().StartsWith("--mult-impressao-cobranca"))
            {
                CriarInjecaoParaAmbiente(args);
                TortaRiaImpressaoDeBoleto tortaRiaImpressaoDeBoleto = new TortaRiaImpressaoDeBoleto();
                tortaRiaImpressaoDeBoleto.ProcessarImpressaoBoleto();
                return true;
            }

            //comando para importacao de retorno de cobranca
            if (resultadosCombinados.ToLower().StartsWith("--mult-importacao-retorno-cobranca"))
            {
                CriarInjecaoParaAmbiente(args);
                TortaRiaImportacaoDeRetornoDeCobranca tortaRiaImportacaoDeRetornoDeCobranca = new TortaRiaImportacaoDeRetornoDeCobranca();
                tortaRiaImportacaoDeRetornoDeCobranca.ProcessarImportacaoRetornoCobranca();
                return true;
            }

            if (resultadosCombinados.ToLower().StartsWith("--mult-geracao-remessa-cobranca"))
            {
                CriarInjecaoParaAmbiente(args);
                TortaRiaGeracaoDeRemessaDeCobranca tortaRiaGeracaoDeRemessaDeCobranca = new TortaRiaGeracaoDeRemessaDeCobranca();
                tortaRiaGeracaoDeRemessaDeCobranca.ProcessarGeracaoRemessaCobranca();
                return true;
            }

            if (resultadosCombinados.ToLower().StartsWith("--mult-geracao-cobranca"))
            {
                CriarInjecaoParaAmbiente(args);
                TortaRiaGeracaoDeBoleto tortaRiaGeracaoDeBoleto = new TortaRiaGeracaoDeBoleto();
                tortaRiaGeracaoDeBoleto.ProcessarGeracaoCobranca();
                return true;
            }

            if (resultadosCombinados.ToLower().StartsWith("--mult-envio-email-template"))
            {
                CriarInjecaoParaAmbiente(args);
                TortaRiaEnvioDeTempateEmail tortaRiaEnvioDeTempateEmail = new TortaRiaEnvioDeTempateEmail();
                tortaRiaEnvioDeTempateEmail.ProcessarEnvioEmailTemplate();
                return true;
            }

            if (resultadosCombinados.ToLower().StartsWith("--mult-processar-pag"))
            {
                CriarInjecaoParaAmbiente(args);
                TortaRiaProcessamentoDePagamento tortaRiaProcessamentoDePagamento = new TortaRiaProcessamentoDePagamento();
                tortaRiaProcessamentoDePagamento.ProcessarPagamentoAutomatico();
                return true;
            }

            if (resultadosCombinados.ToLower().StartsWith("--mult-envio-email-cobranca"))
            {
                CriarInjecaoParaAmbiente(args);
                TortaRiaEnvioDeEmail tortaRiaEnvioDeEmail = new TortaRiaEnvioDeEmail();
                tortaRiaEnvioDeEmail.ProcessarEnvioEmailCobranca();
                return true;
            }

            // No switch matched, so Main continues to ExecuteService.
            return false;
        }
    }
}

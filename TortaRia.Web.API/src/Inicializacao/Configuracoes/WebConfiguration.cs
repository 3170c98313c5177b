using System.Diagnostics.CodeAnalysis;
using TortaRia.Web.API.Inicializacao.Integridade;
using InventApp.Client.ServicesConnection;
using MeldeVel.Infra.Tipos.Extensoes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Options;

namespace TortaRia.Web.API.Inicializacao.Configuracoes
{
    public static class WebConfiguration
    {
        private static readonly string ServiceIdExeArgumentName = "registered_service_id";
        /// <summary>
        /// Written by SetCurrentServiceSessionId and read only when the Lazy factory first runs.
        /// </summary>
        private static string _currentServiceSessionId;

        /// <summary>
        /// A Lazy&lt;T&gt; built from a factory runs the factory at most once and also caches an
        /// exception it throws. A missing id on first access therefore makes every later read throw
        /// the same error.
        /// </summary>
        private static readonly Lazy<Service> Service = new(LeiaOservico);


        [SuppressMessage("Major Code Smell", "S3create:Objects should not be created to throw exceptions", Justification = "<Pendente>")]
        private static Service LeiaOservico()
        {
            // An id that is null, empty or only whitespace counts as missing, which happens when
            // no configuration source supplies registered_service_id.
            if (string.IsNullOrWhiteSpace(_currentServiceSessionId))
            {
                throw new Exception($"Não foi passado ou não foi carregado o argumento --{ServiceIdExeArgumentName} para o serviço");
            }

            var service = TodosOsLiteDbInfra.ObterServico(_currentServiceSessionId);
            return service;
        }

        private static void SetCurrentServiceSessionId(IConfiguration configuration)
        {
            _currentServiceSessionId = configuration.GetValue<string>(ServiceIdExeArgumentName);
        }
        public static void AtribuiaAmbientes(IServiceCollection services, IConfiguration config)
        {
            AtribuirAtravesDoDbLite(services, config);
        }

        private static void AtribuirAtravesDoDbLite(IServiceCollection services, IConfiguration config)
        {
            // Sets the id again from this configuration, but once the Lazy has run, the cached
            // record is used whatever id is set.
            SetCurrentServiceSessionId(config);
            var serviceConnection = Service.Value.Connection;
#pragma warning disable CS0618 // Type or member is obsolete
            // Every provider other than SQL2014 is treated as HANA.
            var ehHana = serviceConnection.DBProviderEnum != SapDBProvider.SQL2014;
#pragma warning restore CS0618 // Type or member is obsolete

#pragma warning disable CS0618 // Type or member is obsolete
            // HANA uses the bare server name. For SQL Server a non-blank instance is appended:
            // ServerName srv with InstanceName SQLEXP gives srv\SQLEXP, and a blank instance gives
            // srv.
            var servidorComInstancia = ehHana ? serviceConnection.ServerName : (string.IsNullOrEmpty(serviceConnection.InstanceName?.Trim()) ? serviceConnection.ServerName : serviceConnection.ServerName + @"\" + serviceConnection.InstanceName);
#pragma warning restore CS0618 // Type or member is obsolete
#pragma warning disable CS0618 // Type or member is obsolete
            // Cloud environments use the company database for the add-on; all others use the fixed
            // name IntegrationBank.
            var nomeDoBanco = serviceConnection.AmbienteCloud ? serviceConnection.DBName : "IntegrationBank";
#pragma warning restore CS0618 // Type or member is obsolete
            var ambientes = new Ambientes
            {
                new Ambiente
                {
                    AmbienteCloud = serviceConnection.AmbienteCloud,
                    BancoDoAddon = nomeDoBanco,
                    DBProvider = serviceConnection.DBProvider,
                    CompanyDb = serviceConnection.DBName,
                    IsHana = ehHana,
                    DbHost = serviceConnection.ServerName,
                    DbPassword = serviceConnection.DBPassword,
                    DbUser = serviceConnection.DBUser,
                    ServiceLayer = serviceConnection.ServiceLayer,
                    SapHost = serviceConnection.SAPHost,
                    Server = servidorComInstancia,
                    Name = serviceConnection.Name,
                    SLDServer = serviceConnection.SLDServer
                }
            };
            // Registered as one shared Ambientes instance that holds a single entry built from the
            // service record.
            services.AddSingleton(ambientes);
        }

        private static void AtribuirAtravesDeArquivodeConfiguracao(IServiceCollection services, IConfiguration config)
        {
            var ambientes = new Ambientes();
            new ConfigureFromConfigurationOptions<Ambientes>(config.GetSection("Ambientes")).Configure(ambientes);
            services.AddSingleton(ambientes);
        }

        public static void ConfigureApplicationAsWindowsService(this IHostBuilder host, Action<IWebHostBuilder> configureWebHostBuilderAction = null)
        {
            host.ConfigureWebHost(webHostCtx =>
            {
                // The caller's action runs first, so the Kestrel and URL settings applied below
                // come after it.
                configureWebHostBuilderAction?.Invoke(webHostCtx);
                webHostCtx.ConfigureAppConfiguration(config =>
                {
                    // Builds the configuration collected so far to read the id, which makes the
                    // Lazy load the service record during configuration.
                    SetCurrentServiceSessionId(config.Build());
                    var service = Service.Value;
                    if (service.UseSsl)
                    {
                        webHostCtx.ConfigureKestrel(listemOption =>
                        {
                            // Port.Value throws when the record has no port.
                            listemOption.ListenAnyIP(service.Port.Value, opt =>
                            {
                                var certificado = GetFileSsl(service);
                                // A blank certificate password is passed as null.
                                var certificadoPassword = string.IsNullOrWhiteSpace(service.CertificadoPassword) ? null! : service.CertificadoPassword;
                                opt.UseHttps(certificado, certificadoPassword);
                            });
                        });
                    }
                    else
                    {
                        webHostCtx
                            .UseKestrel()
                            .UseUrls(service.FullHostUrl());
                    }
                });
            }).UseWindowsService();
        }

        private static string GetFileSsl(Service service)
        {
            // The record's certificate is converted to bytes and written to a temp file that
            // UseHttps loads by path. The GUID prefix makes a name clash unlikely, so the delete
            // branch rarely runs.
            var dadosDoCertificado = service.Certificado.Base64ToMemory();
            var caminhoDoCertificado = Path.Combine(Path.GetTempPath(), $"{Guid.NewGuid()}_{service.CertificadoFileName}");
            if (File.Exists(caminhoDoCertificado))
            {
                File.Delete(caminhoDoCertificado);
            }
            File.WriteAllBytes(caminhoDoCertificado, dadosDoCertificado.ToArray());
            return caminhoDoCertificado;
        }

    }
}

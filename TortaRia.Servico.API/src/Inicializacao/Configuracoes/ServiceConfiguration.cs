/*
 * Builds startup configuration from one Service record loaded by id. The id is read from
 * configuration into _currentServiceSessionId, and the record is loaded once through the Service
 * Lazy. That record is reused for the Kestrel setup in ConfigureApplicationAsWindowsService and
 * for the Ambiente and repository registrations in AtribuiaAmbientes. The id must be set before
 * Service.Value is read for the first time.
 */
using System;
using System.IO;
using System.Linq;
using TortaRia.Servico.API.Inicializacao.Configuracoes;
using MeldeVel.Infra.Tipos.Extensoes;
using InventApp.Client.InfrasLiteDb;
using InventApp.Client.LiteDbLoggers;
using InventApp.Client.ServicesConnection;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Options;

namespace TortaRia.Servico.API.Inicializacao.Configuracoes;

public static class ServiceConfiguration
{
    #region Cache de Conexões

    /// <summary>
    /// Configuration key holding the service id; the error text asks for it as a
    /// --registered_service_id argument.
    /// </summary>
    private static readonly string ServiceIdExeArgumentName = "registered_service_id";

    // Cache LazyLoad para que resolve o caso de background que não lẽ o args por isso deixa para só ler na primeira leitura
    private static readonly Lazy<Service> Service = new Lazy<Service>(LeiaOservico);

    private static string? _currentServiceSessionId;

    private const string ClientIdApi = "CLIENT_ID";
    private const string ClientSecretApi = "CLIENT_SECRET";

    /// <summary>
    /// Runs at most once through the Lazy. With the Lazy's default thread-safety mode an exception
    /// is cached, so reading Service.Value before the id is set makes every later read throw again.
    /// </summary>
    private static Service LeiaOservico()
    {
        if (string.IsNullOrWhiteSpace(_currentServiceSessionId))
        {
            throw new Exception($"Não foi passado ou não foi carregado o argumento --{ServiceIdExeArgumentName} para o serviço");
        }

        var debug = TodosOsLiteDbInfra.ObterServico(_currentServiceSessionId);

        return debug;
    }

    /// <summary>
    /// Overwriting the id after Service has been created doesn't change the record already loaded.
    /// </summary>
    private static void SetCurrentServiceSessionId(IConfiguration configuration)
    {
        _currentServiceSessionId = configuration.GetValue<string>(ServiceIdExeArgumentName);
    }

    #endregion

    public static Ambiente AtribuiaAmbientes(IServiceCollection services, IConfiguration config)
    {
        var ambienteFinal = AtribuirAtravesDoDbLite(services, config);

        return ambienteFinal;
    }

    private static Ambiente AtribuirAtravesDoDbLite(IServiceCollection services, IConfiguration config)
    {
        SetCurrentServiceSessionId(config);

        var serviceDoLiteDb = Service.Value;

        var serviceConnection = serviceDoLiteDb.Connection;
        // Any DBProviderEnum value other than the enum's default counts as HANA.
        var isHana = serviceConnection.DBProviderEnum != default;
        // HANA uses ServerName alone. Otherwise a non-blank InstanceName is appended, e.g. db01
        // with SQLEXP gives db01\SQLEXP, while a blank InstanceName gives db01.
        var serverName = isHana
            ? serviceConnection.ServerName
            : string.IsNullOrEmpty(serviceConnection.InstanceName?.Trim())
                ? serviceConnection.ServerName
                : $@"{serviceConnection.ServerName}\{serviceConnection.InstanceName}";
        // Cloud environments use the company database as BancoDoAddon; all others use the fixed
        // name IntegrationBank.
        var bancoDoAddon = serviceConnection.AmbienteCloud ? serviceConnection.DBName : "IntegrationBank";

        // ClientId and ClientSecret come from the Parametros entries named CLIENT_ID and
        // CLIENT_SECRET. Each is null when the list or the entry is missing. ActionFilter later
        // matches the session's ClientId against this value.
        var ambienteFinal = new Ambiente
        {
            AmbienteCloud = serviceConnection.AmbienteCloud,
            BancoDoAddon = bancoDoAddon,
            DBProvider = serviceConnection.DBProvider,
            CompanyDb = serviceConnection.DBName,
            IsHana = isHana,
            DbHost = serviceConnection.ServerName,
            DbPassword = serviceConnection.DBPassword,
            DbUser = serviceConnection.DBUser,
            ServiceLayer = serviceConnection.ServiceLayer,
            SapHost = serviceConnection.SAPHost,
            Server = serverName,
            Name = serviceConnection.Name,
            ClientId = Service.Value.Parametros?.FirstOrDefault(p => p.Nome == ClientIdApi)?.Valor,
            ClientSecret = Service.Value.Parametros?.FirstOrDefault(p => p.Nome == ClientSecretApi)?.Valor,
            SapPassword = serviceConnection.SAPUserPassword,
            SapUser = serviceConnection.SAPUserName,
            UseServiceLayer = Service.Value.UseServiceLayer
        };

        Ambientes ambientesFinal = [ambienteFinal];

        services.AddSingleton(ambientesFinal);
        
        var serviceLiteDbRepositorio = new ServiceLiteDbRepositorio();

        // Registered as scoped, but the factory returns the captured instance, so every scope
        // shares this one repository.
        services.AddScoped<RepositorioLiteDb<Service>>(_ => serviceLiteDbRepositorio);
        // Each scope gets a new event-log repository on the log database named by BancoDadosLog,
        // wrapping the shared service repository.
        services.AddScoped<RepositorioLiteDb<EventoLog>>(_ => new EventoLogLiteDbRepository(Service.Value.BancoDadosLog, serviceLiteDbRepositorio));



        services.AddScoped<MeldeVel.Dominio.Comum.IInformacoesAmbiente>(_ => new MeldeVel.Dominio.Comum.InformacoesAmbiente { NomeMaquina = Environment.MachineName, ServicoDeConexao = Service.Value});

        return ambienteFinal;
    }

    private static void AtribuirAtravesDeArquivodeConfiguracao(IServiceCollection services, IConfiguration config)
    {
        var ambientes = new Ambientes();
        new ConfigureFromConfigurationOptions<Ambientes>(config.GetSection(nameof(Ambientes))).Configure(ambientes);
        services.AddSingleton(ambientes);
    }

    /// <summary>
    /// Runs the caller's action first. Then, during app-configuration setup, it reads the service
    /// id from the configuration built so far and sets up either HTTPS on the record's port or
    /// plain URLs. The host also runs as a Windows service.
    /// </summary>
    public static void ConfigureApplicationAsWindowsService(this IHostBuilder host, Action<IWebHostBuilder> configureWebHostBuilderAction = null)
    {
        host.ConfigureWebHost(webHostCtx =>
            {
                configureWebHostBuilderAction?.Invoke(webHostCtx);

                webHostCtx.ConfigureAppConfiguration(config =>
                {
                    SetCurrentServiceSessionId(config.Build());

                    var service = Service.Value;

                    if (service.UseSsl)
                    {
                        webHostCtx.ConfigureKestrel(listenOption =>
                        {
                            // Listens on every interface at Port, which must have a value when
                            // UseSsl is set.
                            listenOption.ListenAnyIP(service.Port!.Value, opt =>
                            {
                                var fileSsl = GetFileSsl(service);
                                var password = string.IsNullOrWhiteSpace(service.CertificadoPassword) ? null : service.CertificadoPassword;
                                opt.UseHttps(fileSsl, password);
                            });
                        });

                        // Returning here skips UseUrls, so with SSL only the Kestrel listener
                        // above is bound.
                        return;
                    }

                    webHostCtx.UseKestrel().UseUrls(service.FullHostUrl());
                });
            })
            .UseWindowsService();
    }

    /// <summary>
    /// Decodes the Base64 certificate and writes it to a temp file named with a fresh Guid prefix,
    /// returning the path that UseHttps loads.
    /// </summary>
    private static string GetFileSsl(Service service)
    {
        var fileStream = service.Certificado.Base64ToMemory();

        var file = Path.Combine(Path.GetTempPath(), $"{Guid.NewGuid()}_{service.CertificadoFileName}");

        if (File.Exists(file))
        {
            File.Delete(file);
        }

        File.WriteAllBytes(file, fileStream.ToArray());

        return file;
    }
}

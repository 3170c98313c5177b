/*
 * Builds database connection strings for HANA or SQL Server from a mutable pair of Ambiente and
 * ClientLogin objects, defines the company context objects that the infrastructure bindings
 * register, and registers the licensing services for the domain layer. DbConnectionString stores
 * no copies of its own: each database property reads and writes straight through to the wrapped
 * Ambiente, and each session property goes to the wrapped ClientLogin. The connection-string
 * members are recomputed on every read and pick their format from IsHana, so a later change to
 * IsHana, Server or the credentials changes the strings that callers get next.
 */
using TortaRia.Servico.API.Inicializacao.Configuracoes;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Infra.Tipos.Extensoes;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Servico.API.Inicializacao;

public class DbConnectionString(Ambiente? ambienteDoSap = null, ClientLogin? clientLogin = null)
    : IDbConnectionStringByServico
{
    private const int Zero = 0;
    /// <summary>
    /// A null argument is replaced with a new Ambiente here, so the pass-through getters have an
    /// object to read even when the constructor gets null, as it does in ObterConnectionString of
    /// the bindings.
    /// </summary>
    private Ambiente _ambienteDoSap = ambienteDoSap ?? new Ambiente();
    private ClientLogin _clientLogin = clientLogin ?? new ClientLogin();

    public void UpdateBy(Ambiente ambiente, ClientLogin clientLogin)
    {
        // The references are swapped, not copied. Values set earlier through this object's setters
        // stay on the old Ambiente and do not carry over to the new one.
        _ambienteDoSap = ambiente;
        _clientLogin = clientLogin;
    }

    public string Server
    {
        get => _ambienteDoSap.Server;
        set => _ambienteDoSap.Server = value;
    }

    public string CompanyDb
    {
        get => _ambienteDoSap.CompanyDb;
        set => _ambienteDoSap.CompanyDb = value;
    }

    public string DbUser
    {
        get => _ambienteDoSap.DbUser;
        set => _ambienteDoSap.DbUser = value;
    }

    public string DbPassword
    {
        get => _ambienteDoSap.DbPassword;
        set => _ambienteDoSap.DbPassword = value;
    }

    public string UserName
    {
        // A null SapUser reads as an empty string, but the setter stores its value as given,
        // including null.
        get => _ambienteDoSap.SapUser ?? string.Empty;
        set => _ambienteDoSap.SapUser = value;
    }

    public string Password
    {
        get => _ambienteDoSap.SapPassword ?? string.Empty;
        set => _ambienteDoSap.SapPassword = value;
    }

    public string ServiceLayer
    {
        get => _ambienteDoSap.ServiceLayer;
        set => _ambienteDoSap.ServiceLayer = value;
    }

    public bool IsHana
    {
        get => _ambienteDoSap.IsHana;
        set => _ambienteDoSap.IsHana = value;
    }

    public bool AmbienteCloud
    {
        get => _ambienteDoSap.AmbienteCloud;
        set => _ambienteDoSap.AmbienteCloud = value;
    }

    public string BancoDoAddon
    {
        get => _ambienteDoSap.BancoDoAddon;
        set => _ambienteDoSap.BancoDoAddon = value;
    }

    public string SessionId
    {
        get => _clientLogin.SessionId ?? string.Empty;
        set => _clientLogin.SessionId = value;
    }

    public string Version
    {
        get => _clientLogin.Version ?? string.Empty;
        set => _clientLogin.Version = value;
    }

    public int SessionTimeout
    {
        // A null SessionTimeout reads as 0.
        get => _clientLogin.SessionTimeout ?? Zero;
        set => _clientLogin.SessionTimeout = value;
    }

    public string RouteId { get; set; }

    public string TokenDeAcesso { get; set; }

    public string IdDaEmpresaNoSap { get; set; }

    public string ProviderName => "";

    /// <summary>
    /// In a cloud environment the add-on database is the company database itself. For example, with
    /// AmbienteCloud true and CompanyDb "ABC", this returns "ABC" whatever BancoDoAddon holds.
    /// </summary>
    public string BancoDeDadosDoAddon => AmbienteCloud ? CompanyDb : BancoDoAddon;

    public string ObterConnectionString(string dbName)
    {
        // A null, empty or whitespace name yields the server-level string, which has no Database
        // or CURRENTSCHEMA part.
        if (string.IsNullOrWhiteSpace(dbName)) return ConnectionStringSemBanco;

        // Double quotes are stripped from the name in both formats, so a dbName of "\"ABC\""
        // becomes CURRENTSCHEMA=ABC on HANA or Database=ABC on SQL Server.
        return IsHana
                   ? $"UID={DbUser};" +
                     $"PWD={DbPassword};" +
                     $"{Server.ParametroDeServidorHana()};" +
                     $"CURRENTSCHEMA={dbName.Replace("\"", string.Empty)};encrypt=false;sslValidateCertificate=false"
                   : $"Server={Server};" +
                     $"Database={dbName.Replace("\"", string.Empty)};" +
                     $"User Id={DbUser};" +
                     $"Password={DbPassword};" +
                     $"Connection Timeout=0;TrustServerCertificate=True;Max Pool Size=300;";
    }

    public string ConnectionStringSemBanco => IsHana
                                                  ? $"UID={DbUser};" +
                                                    $"PWD={DbPassword};" +
                                                    $"{Server.ParametroDeServidorHana()};" +
                                                    "encrypt=false;sslValidateCertificate=false"
                                                  : $"Server={Server};" +
                                                    $"User Id={DbUser};" +
                                                    $"Password={DbPassword};" +
                                                    $"Connection Timeout=0;" +
                                                    "TrustServerCertificate=True;Max Pool Size=300;";

    /// <summary>
    /// Unlike ObterConnectionString, the SQL Server branch puts CompanyDb into Database exactly as
    /// stored, and quotes are removed only in the HANA branch.
    /// </summary>
    public string ConnectionString => IsHana
                                          ? $"UID={DbUser};" +
                                            $"PWD={DbPassword};" +
                                            $"{Server.ParametroDeServidorHana()};" +
                                            $"CURRENTSCHEMA={CompanyDb.Replace("\"", string.Empty)};encrypt=false;sslValidateCertificate=false"
                                          : $"Server={Server};" +
                                            $"Database={CompanyDb};" +
                                            $"User Id={DbUser};" +
                                            $"Password={DbPassword};" +
                                            "Connection Timeout=0;" +
                                            "TrustServerCertificate=True;Max Pool Size=300;";

    /// <summary>
    /// On HANA the name has its quotes stripped and is then wrapped in quotes again, so an add-on
    /// database ABC becomes CURRENTSCHEMA="ABC". On SQL Server it is wrapped in quotes without
    /// being stripped first.
    /// </summary>
    public string ConnectionStringDoAddon => IsHana
                                                 ? $"UID={DbUser};" +
                                                   $"PWD={DbPassword};" +
                                                   $"{Server.ParametroDeServidorHana()};" +
                                                   $"CURRENTSCHEMA=\"{BancoDeDadosDoAddon.Replace("\"", string.Empty)}\";encrypt=false;sslValidateCertificate=false"
                                                 : $"Server={Server};" +
                                                   $"Database=\"{BancoDeDadosDoAddon}\";" +
                                                   $"User Id={DbUser};" +
                                                   $"Password={DbPassword};" +
                                                   "Connection Timeout=0;" +
                                                   "TrustServerCertificate=True;" +
                                                   "Max Pool Size=300;";

    /// <summary>
    /// The shared common database has a different name on each platform, with a hyphen only on SQL
    /// Server.
    /// </summary>
    public string CommonDb => IsHana ? "SBOCOMMON" : "SBO-COMMON";
    public string SLDServer { get; set; }
}

/// <summary>
/// IsSqlServer is set once from the constructor argument. Assigning IsHana later does not update
/// it, so the two flags can then disagree.
/// </summary>
public class EmpresaDoSapConectada(bool ambienteCloud, bool isHana) : EmpresaLogada, IEmpresaDoSapConectada
{
    public bool IsHana { get; set; } = isHana;
    public bool IsSqlServer { get; private set; } = !isHana;
    public bool AmbienteCloud { get; set; } = ambienteCloud;
}

public class EmpresaLogada : IEmpresaLogada
{
    public string CompanyDb { get; set; }
    public string NomeDaEmpresa { get; set; }
    /// <summary>
    /// With no setter and no initializer, this always reads false.
    /// </summary>
    public bool TemFilial { get; }
    public int CodigoDaFilial { get; set; }
}

public static class InjecaoDependenciasParaDominioServicoApi
{
    public static void AdicionarBindingsScopedParaDominioServicoApi(this IServiceCollection serviceCollection)
    {
        AdicionarScopedParaServicosLocais(serviceCollection);
    }

    /// <summary>
    /// Every licensing service is scoped, so each request scope gets its own instances.
    /// LicenseCheckService is registered as its concrete type only, so it must be requested by that
    /// type.
    /// </summary>
    private static void AdicionarScopedParaServicosLocais(IServiceCollection serviceCollection)
    {
        serviceCollection.AddScoped<Licenciamento.LicenseCheckService>();
        serviceCollection
            .AddScoped<
                MeldeVel.Dominio.Licenciamentos.IValidadorDeLicenca,
                Licenciamento.ValidadorDeLicenca>();
        serviceCollection
            .AddScoped<
                InjecaoDependencia.Licenciamentos.IValidadorDeLicenciamento,
                MeldeVel.Service.Servicos.Licenciamento.ValidadorDeLicenciamento>();
        serviceCollection.AddScoped<
            InjecaoDependencia.Licenciamentos.IServicoDeExtracaoDeDados,
            InjecaoDependencia.Licenciamentos.ServicoDeExtracaoDeDados>();
    }
}

/*
 * Sets up the add-on's session. Start registers, into the given service collection, singleton and
 * scoped values built from its arguments and from the shared
 * Connection.Instance.ConnectionParameter: the logged user, the company, the add-on database, the
 * environment type and a connection string whose server is adjusted when the SAP server type is
 * HANA. Those registrations only reach a provider built from that collection afterwards.
 * PreMigracao and Migracao run schema migrations through progress-reporting runners. The remaining
 * public methods read a user's font size and the SAP version through InjecaoDependenciaInfraUi.
 */
#nullable enable
using System;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.TipoDeAmbiente;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Dominio.Sbo.Usuarios;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO;
using MeldeVel.UI.Inicializacao.Migracoes;
using Microsoft.Extensions.DependencyInjection;
using Nampula.DI;
using Nampula.Framework;
using SAPbobsCOM;

namespace MeldeVel.UI.Inicializacao;

public class MeldeVelStartup
{
    public void PreMigracao()
    {
        // Pre-migrations go through whatever IMigrationProgress is registered. With
        // ExtensaoMigracoes, only migrations not yet applied are run, and any failure is rethrown
        // here.
        var migracaoCobranca = InjecaoDependenciaInfraUi.Resolve<ITortaRiaCobrancaPreMigrationRunner>(this);
        var migrationProgress = InjecaoDependenciaInfraUi.Resolve<IMigrationProgress>(this);
        var migrationRunner = migracaoCobranca.GetMigrationRunner();
        migrationProgress.MigrateUpAll(migrationRunner);
    }

    /// <summary>
    /// Compared against the Version of the logged SAP company in EhSap10Fp2602OuSuperior; values at
    /// or above it count as that version or later.
    /// </summary>
    private const int VersaoSap10Fp2602 = 1000320;

    public void Start(string companyDb, string databaseName, int userId, string userName, string passWord,
        IServiceCollection sevices)
    {
        // Read once here for the flags passed on. AtribuirEmpresaLogada reads
        // Connection.Instance.ConnectionParameter again itself, and AtribuirBancoDeDadosAddOn
        // reads it inside its factory, so only when that service is first resolved.
        var connectionParameter = Connection.Instance.ConnectionParameter;

        AtribuirUsuarioConectado(userId, userName, passWord, sevices);
        // HANA is detected from DbServerType alone. The cloud flag is IsHostedEnvironment, which
        // AtribuiTipoDeAmbiente also receives.
        AtribuirEmpresaLogada(companyDb, connectionParameter.IsHostedEnvironment,
            connectionParameter.DbServerType == DbServerType.dst_Hana, databaseName,
            sevices);
        AtribuirBancoDeDadosAddOn(companyDb, databaseName, sevices);
        AtribuiTipoDeAmbiente(connectionParameter.IsHostedEnvironment, sevices);
        AtribuirEmpresaLocalLogada(companyDb, sevices);
    }

    public void Migracao()
    {
        var sapMigration = InjecaoDependenciaInfraUi.Resolve<SapMigration>(this);
        // The callback receives the outcome; a false value stops start-up with an exception, so
        // the add-on does not go on against an out-of-date database.
        sapMigration.RunMigrationUp(everthingFine =>
        {
            if (!everthingFine) throw new Exception("Addon Fechado : Banco de Dados Desatualizado");
        });
    }

    /// <summary>
    /// Rewrites a HANA address of the form host:port by replacing every "13" in the port with "15",
    /// e.g. "srv:30013" becomes "srv:30015". Addresses containing "@" or without a colon come back
    /// unchanged, and anything after a second colon is dropped.
    /// </summary>
    private static string AjustarServidorHana(string servidor)
    {
        if (servidor.Contains("@")) return servidor;
        var vetor = servidor.Split(':');
        if (vetor.Length < 2) return servidor;
        var porta = vetor[1].Replace("13", "15");
        return vetor[0] + ":" + porta;
    }

    private void AtribuiTipoDeAmbiente(bool ambienteCloud, IServiceCollection sevices)
    {
        // Singleton factories capture the argument values, and each instance is created on first
        // resolve. InformacoesAmbiente is scoped, so each scope gets its own instance reading the
        // machine name at that moment.
        sevices.AddSingleton<ITipoDeAmbiente>(c => new TipoDeAmbiente { AmbienteCloud = ambienteCloud });
        sevices.AddScoped<IInformacoesAmbiente>(c => new InformacoesAmbiente { NomeMaquina = Environment.MachineName });
    }

    private void AtribuirEmpresaLogada(string companyDb, bool ambienteCloud, bool isHana, string databaseName,
        IServiceCollection sevices)
    {
        sevices.AddSingleton<IEmpresaLogada>(c => new EmpresaLogada
        {
            CompanyDb = companyDb
        });
        sevices.AddScoped<ITiposDeConexaoComBancoDeDados>(c => new TiposDeConexaoComBancoDeDados { EhHana = isHana });
        sevices.AddSingleton<IEmpresaDoSapConectada>(c => new EmpresaDoSapConectada(ambienteCloud, isHana)
        {
            CompanyDb = companyDb
        });

        // Credentials, company database and user name come from the shared connection parameters,
        // not from the companyDb argument. Only the server is adjusted, and only for HANA.
        var connectionParameter = Connection.Instance.ConnectionParameter;
        var server = connectionParameter.Server;
        if (isHana)
        {
            server = AjustarServidorHana(connectionParameter.Server);
        }

        var connectinString = new DbConnectionString
        {
            IsHana = isHana,
            Server = server,
            DbUser = connectionParameter.DBUser,
            DbPassword = connectionParameter.DBPassword,
            CompanyDb = connectionParameter.CompanyDb,
            UserName = connectionParameter.UserName,
            AmbienteCloud = connectionParameter.IsHostedEnvironment,
            BancoDoAddon = databaseName
        };
        // The DbConnectionString built above is the one instance returned for every resolve.
        sevices.AddSingleton<IDbConnectionString>(c => connectinString);
    }

    private void AtribuirEmpresaLocalLogada(string companyDb, IServiceCollection sevices)
    {
        // Two separate singletons carry the same database name, one per interface.
        sevices.AddSingleton<Dominio.CobrancaBancaria.Empresa.IEmpresaLocal>(c =>
            new Dominio.CobrancaBancaria.Empresa.EmpresaLocal { BancoDeDados = companyDb });
        sevices.AddSingleton<IEmpresaLocalLogada>(c => new EmpresaLocalLogada { BancoDeDados = companyDb });
    }

    public int ObterTamanhoFonte(string userName)
    {
        // Looks the user up by userName in the SBO users repository and returns its stored font
        // size.
        var userRepo = InjecaoDependenciaInfraUi.Resolve<ITodosOsUsuariosSbo>(this);
        var user = userRepo.ObterPorCodigo(userName);
        return user.TamanhoDaFonte;
    }

    public bool EhSap10OuSuperior()
    {
        var versao = InjecaoDependenciaInfraUi.Resolve<ITodosSboVersion>(this);
        return versao.EhSap10OuSuperior();
    }

    public bool EhSap10Fp2602OuSuperior()
    {
        var company = InjecaoDependenciaInfraUi.Resolve<ISboCompany<ICompany>>(this);
        return company.EmpresaSboLogada.Version >= VersaoSap10Fp2602;
    }

    private void AtribuirBancoDeDadosAddOn(string companyDb, string bancoDeDadosAddon, IServiceCollection sevices)
    {
        // When the connection is hosted, the company database is registered as the add-on
        // database; otherwise the bancoDeDadosAddon argument is used. The flag is read inside the
        // factory, so at first resolve rather than at registration.
        sevices.AddSingleton<IBancoDeDadosAddon>(c => new BancoDeDadosAddon
        {
            BancoDeDados = Connection.Instance.ConnectionParameter.IsHostedEnvironment ? companyDb : bancoDeDadosAddon
        });
    }

    private void AtribuirUsuarioConectado(int userId, string userName, string password, IServiceCollection sevices)
    {
        // Keeps the credentials given to Start as one singleton for the whole session.
        sevices.AddSingleton<IUsuarioConectado>(c => new UsuarioConectado { UserId = userId, UserName = userName, Password = password });
    }
}

/// <summary>
/// Plain holder for the connected user's id, name and password, filled by AtribuirUsuarioConectado.
/// </summary>
public class UsuarioConectado : IUsuarioConectado
{
    public int UserId { get; set; }
    public string UserName { get; set; }
    public string Password { get; set; }
}

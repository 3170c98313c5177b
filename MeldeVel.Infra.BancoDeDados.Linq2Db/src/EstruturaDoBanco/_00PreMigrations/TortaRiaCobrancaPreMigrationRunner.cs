/*
 * Builds a FluentMigrator runner for the pre-migrations, picking HANA or SQL Server 2012 from the
 * connection settings and pointing it at the pre-migration version table. The runner scans this
 * assembly for migrations and embedded resources, but keeps only types in the PreMigrations
 * namespace and its sub-namespaces. The constructor also stores the environment type on a static
 * member of ExtencoesParaObjetosDoBancoDeDados, which is shared process-wide.
 */
using System.Reflection;
using FluentMigrator.Runner;
using FluentMigrator.Runner.Initialization;
using FluentMigrator.Runner.VersionTableInfo;
using MeldeVel.Dominio.CobrancaBancaria.TipoDeAmbiente;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;
using Microsoft.Extensions.DependencyInjection;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations;

public class TortaRiaCobrancaPreMigrationRunner : ITortaRiaCobrancaPreMigrationRunner
{
    protected string Namespace { get; set; } = typeof(VersionTableCobrancaPreMigrations).Namespace;
    public string Description { get; set; } = "TortaRia - Cobrança Pré-Migrations";
    
    private readonly IDbConnectionString _dbConnectionString;
    public TortaRiaCobrancaPreMigrationRunner(IDbConnectionString dbConnectionString, ITipoDeAmbiente tipoDeAmbiente)
    {
        _dbConnectionString = dbConnectionString;
        // The assignment is static, so the most recently constructed runner sets the value seen by
        // every user of ExtencoesParaObjetosDoBancoDeDados.
        ExtencoesParaObjetosDoBancoDeDados.TipoDeAmbiente = tipoDeAmbiente;
    }

    public void MigrateUpAll()
    {
    }

    public void MigrateDownAll()
    {
    }

    public bool TherIsMigrationWithoutRun()
    {
        return true;
    }

    public MigrationRunner GetMigrationRunner()
    {
        // The two branches differ only in AddHana versus AddSqlServer2012. A new service provider
        // is built on every call.
        if (_dbConnectionString.IsHana)
        {
            var serviceProvider = new ServiceCollection()
                .AddFluentMigratorCore()
                .ConfigureRunner(
                    rb => rb.AddHana()
                        .WithGlobalConnectionString(_dbConnectionString.ConnectionStringDoAddon)
                        .WithVersionTable(new VersionTableCobrancaPreMigrations())
                        .ScanIn(typeof(VersionTableCobrancaPreMigrations).Assembly).For.Migrations()
                        .For.EmbeddedResources()
                )
                .Configure<TypeFilterOptions>(opt =>
                {
                    // Restricts the scan to the PreMigrations namespace. With nested namespaces
                    // on, its sub-namespaces are included, while migrations elsewhere in the same
                    // assembly, such as the Cobranca ones, are left out.
                    opt.Namespace = typeof(VersionTableCobrancaPreMigrations).Namespace;
                    opt.NestedNamespaces = true;
                })
                .BuildServiceProvider(validateScopes: false)
                .GetRequiredService<IMigrationRunner>();

            // GetRequiredService returns the interface; the cast to the concrete MigrationRunner
            // throws InvalidCastException if the resolved runner is another type.
            return (MigrationRunner)serviceProvider;
        }

        var SQLServerIServiceProvider = new ServiceCollection()
            .AddFluentMigratorCore()
            .ConfigureRunner(
                rb => rb.AddSqlServer2012()
                    .WithGlobalConnectionString(_dbConnectionString.ConnectionStringDoAddon)
                    .WithVersionTable(new VersionTableCobrancaPreMigrations())
                    .ScanIn(typeof(VersionTableCobrancaPreMigrations).Assembly).For.Migrations()
                    .For.EmbeddedResources()
            )
            .Configure<TypeFilterOptions>(opt =>
            {
                opt.Namespace = typeof(VersionTableCobrancaPreMigrations).Namespace;
                opt.NestedNamespaces = true;
            })
            .BuildServiceProvider(validateScopes: false)
            .GetRequiredService<IMigrationRunner>();

        return (MigrationRunner)SQLServerIServiceProvider;
    }

    protected Assembly Assembly => Assembly.GetAssembly(typeof(VersionTableCobrancaPreMigrations))!;
}

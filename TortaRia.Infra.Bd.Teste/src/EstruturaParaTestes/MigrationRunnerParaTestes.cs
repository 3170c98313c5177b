/*
 * Builds a FluentMigrator runner for the test-only migrations. It picks the HANA or SQL Server
 * 2012 processor from IsHana, connects with the company connection string, and records versions in
 * VersionTableDeTeste. Migrations and embedded scripts are taken only from that type's namespace
 * and its sub-namespaces. Each call builds a new service provider and a new runner, and the two
 * branches differ only in the processor.
 */
using FluentMigrator.Runner;
using FluentMigrator.Runner.Initialization;
using MeldeVel.Dominio.ContextoDaAplicacao;
using Microsoft.Extensions.DependencyInjection;
using System.Reflection;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes;

public class MigrationRunnerParaTestes : IMigrationRunnerParaTestes
{
    private readonly IDbConnectionString _dbConnectionString;

    public MigrationRunnerParaTestes(IDbConnectionString dbConnectionString)
    {
        _dbConnectionString = dbConnectionString;
    }

    public IMigrationRunner GetMigrationRunner()
    {
        if (_dbConnectionString.IsHana)
        {
            // A private container per call means no runner or connection is shared with the other
            // migration sets.
            var serviceCollection = new ServiceCollection();
            var migrationRunner =
                serviceCollection.AddFluentMigratorCore()
                    .ConfigureRunner(rb => rb
                        .AddHana()
                        .WithGlobalConnectionString(_dbConnectionString.ConnectionString)
                        .WithVersionTable(new VersionTableDeTeste())
                        .ScanIn(typeof(VersionTableDeTeste).Assembly).For.Migrations()
                        .For.EmbeddedResources())
                    .Configure<TypeFilterOptions>(opt =>
                    {
                        // Without this filter, every migration in the scanned assembly would be
                        // picked up, not just the ones under this namespace.
                        opt.Namespace = typeof(VersionTableDeTeste).Namespace;
                        opt.NestedNamespaces = true;
                    })
                    .BuildServiceProvider()
                    .GetRequiredService<IMigrationRunner>();

            // The cast throws InvalidCastException if the container resolves some other
            // IMigrationRunner implementation.
            return (MigrationRunner)migrationRunner;
        }
        else
        {
            var serviceCollection = new ServiceCollection();
            var migrationRunner =
                serviceCollection.AddFluentMigratorCore()
                    .ConfigureRunner(rb => rb
                        .AddSqlServer2012()
                        .WithGlobalConnectionString(_dbConnectionString.ConnectionString)
                        .WithVersionTable(new VersionTableDeTeste())
                        .ScanIn(typeof(VersionTableDeTeste).Assembly).For.Migrations()
                        .For.EmbeddedResources())
                    .Configure<TypeFilterOptions>(opt =>
                    {
                        // Same namespace filter as the HANA branch, so both databases receive the
                        // same migrations.
                        opt.Namespace = typeof(VersionTableDeTeste).Namespace;
                        opt.NestedNamespaces = true;
                    })
                    .BuildServiceProvider()
                    .GetRequiredService<IMigrationRunner>();

            return (MigrationRunner)migrationRunner;
        }
    }
}

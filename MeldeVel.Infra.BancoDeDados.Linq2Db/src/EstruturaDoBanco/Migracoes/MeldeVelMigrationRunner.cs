/*
 * Builds a FluentMigrator runner for the current database connection. GetMigrationRunner asks the
 * injected connection-type service whether the target is Hana and registers the Hana or the SQL
 * Server 2012 processor accordingly. Both branches use the injected connection string and the
 * custom VersionTable for applied-version tracking. Both also scan the assembly that holds
 * VersionTable for migrations and embedded resources. Every call creates a new service collection
 * and provider, so runners are not shared between calls.
 */
using FluentMigrator.Runner;
using MeldeVel.Dominio.ContextoDaAplicacao;
using Microsoft.Extensions.DependencyInjection;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    public class MeldeVelMigrationRunner : IMeldeVelMigrationRunner
    {
        private readonly ITiposDeConexaoComBancoDeDados _tiposDeConexaoComBancoDeDados;
        private readonly IDbConnectionString _connectionString;

        public MeldeVelMigrationRunner(ITiposDeConexaoComBancoDeDados tiposDeConexaoComBancoDeDados, IDbConnectionString connectionString)
        {
            _tiposDeConexaoComBancoDeDados = tiposDeConexaoComBancoDeDados;
            _connectionString = connectionString;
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
            // Only the processor registration differs between the two branches; the connection
            // string, version table, scan and namespace filter are identical.
            if (_tiposDeConexaoComBancoDeDados.IsHana())
            {
                var services = new ServiceCollection();
                var provider = services.AddFluentMigratorCore().ConfigureRunner(rb => rb.AddHana()
                    .WithGlobalConnectionString(_connectionString.ConnectionString)
                    .WithVersionTable(new VersionTable())
                    .ScanIn(typeof(VersionTable).Assembly).For.Migrations().For.EmbeddedResources())
                    .Configure<FluentMigrator.Runner.Initialization.TypeFilterOptions>(opt =>
                    {
                        // Restricts the scan to migrations in VersionTable's namespace, with
                        // nested namespaces included, so migration classes elsewhere in the same
                        // assembly are not run.
                        opt.Namespace = typeof(VersionTable).Namespace;
                        opt.NestedNamespaces = true;
                    })
                    .BuildServiceProvider()
                    .GetRequiredService<IMigrationRunner>();

                // GetRequiredService throws if no IMigrationRunner is registered. The cast to the
                // concrete MigrationRunner throws InvalidCastException if the registered
                // implementation is a different type.
                return (MigrationRunner)provider;
            }
            else
            {
                var services = new ServiceCollection();
                var provider = services.AddFluentMigratorCore().ConfigureRunner(rb => rb.AddSqlServer2012()
                    .WithGlobalConnectionString(_connectionString.ConnectionString)
                    .WithVersionTable(new VersionTable())
                    .ScanIn(typeof(VersionTable).Assembly).For.Migrations().For.EmbeddedResources())
                    .Configure<FluentMigrator.Runner.Initialization.TypeFilterOptions>(opt =>
                    {
                        opt.Namespace = typeof(VersionTable).Namespace;
                        opt.NestedNamespaces = true;
                    })
                    .BuildServiceProvider()
                    .GetRequiredService<IMigrationRunner>();

                return (MigrationRunner)provider;
            }
        }
    }
}

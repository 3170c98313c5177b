/*
 * Runs the FluentMigrator migrations that live in this WebClient namespace against either SAP HANA
 * or SQL Server. A temporary service provider is built for each call, and the runner is resolved
 * from it and migrates up to the latest version.
 */
using FluentMigrator.Runner;
using Microsoft.Extensions.DependencyInjection;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.WebClient;

public class ExecutorDeMigracoesWebClient : IExecutorDeMigracoesWebClient
{
    public void Executar(string connectionString, bool ehHana)
    {
        // The provider is disposed as soon as the migration ends, so no runner or connection
        // outlives this call.
        using var provider = ObterProvider(connectionString, ehHana);
        provider.GetRequiredService<IMigrationRunner>().MigrateUp();
    }

    private static ServiceProvider ObterProvider(string connectionString, bool ehHana)
    {
        return new ServiceCollection()
            .AddFluentMigratorCore()
            .ConfigureRunner(rb => ConfigurarRunner(rb, connectionString, ehHana))
            .Configure<global::FluentMigrator.Runner.Initialization.TypeFilterOptions>(opt =>
            {
                // The filter keeps only migration classes from this exact namespace. The parent
                // Migracoes folder is scanned from the same assembly, but its migrations are
                // skipped here.
                opt.Namespace = typeof(ExecutorDeMigracoesWebClient).Namespace;
                opt.NestedNamespaces = false;
            })
            .BuildServiceProvider(false);
    }

    private static void ConfigurarRunner(IMigrationRunnerBuilder rb, string connectionString, bool ehHana)
    {
        // Only one database processor is registered, chosen by the flag. False means SQL Server
        // 2012.
        if (ehHana) rb.AddHana();
        if (!ehHana) rb.AddSqlServer2012();

        rb
            .WithGlobalConnectionString(connectionString)
            .WithVersionTable(new VersionTable())
            .ScanIn([typeof(VersionTable).Assembly])
            .For.Migrations()
            .For.EmbeddedResources();
    }
}

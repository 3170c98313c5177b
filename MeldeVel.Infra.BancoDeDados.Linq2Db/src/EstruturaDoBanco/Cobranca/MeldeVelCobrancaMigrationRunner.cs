/*
 * Builds a FluentMigrator runner for the billing migrations, picking the HANA processor when the
 * connection is flagged as HANA and the SQL Server 2012 processor otherwise. Both branches use the
 * same add-on connection string and record applied versions in VersionTableCobranca. Both find
 * migrations and embedded resources by scanning the assembly that holds VersionTableCobranca,
 * limited to its namespace and nested ones. The constructor writes the environment type into a
 * static member of ExtencoesParaObjetosDoBancoDeDados, so that value is shared process-wide.
 */
using FluentMigrator.Runner;
using FluentMigrator.Runner.Initialization;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.CobrancaBancaria.TipoDeAmbiente;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;
using Microsoft.Extensions.DependencyInjection;
using System.Reflection;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca;

public class MeldeVelCobrancaMigrationRunner : IMeldeVelCobrancaMigrationRunner
{
    private readonly IDbConnectionString _dbConnectionString;

    protected string Namespace { get; set; } = typeof(VersionTableCobranca).Namespace;

    public string Description { get; set; } = "TortaRia - Cobrança";

    public MeldeVelCobrancaMigrationRunner(IDbConnectionString dbConnectionString, ITipoDeAmbiente tipoDeAmbiente)
    {
        _dbConnectionString = dbConnectionString;
        // This is a static assignment, so every new runner overwrites the value for all code
        // reading that member, and the last runner built wins.
        ExtencoesParaObjetosDoBancoDeDados.TipoDeAmbiente = tipoDeAmbiente;
    }

    public void MigrateUpAll() { }

    public void MigrateDownAll() { }

    public bool TherIsMigrationWithoutRun() => true;

    public MigrationRunner GetMigrationRunner()
    {
        // Any connection not flagged as HANA falls through to the SQL Server branch below.
        if (_dbConnectionString.IsHana)
        {
            // Each call builds a fresh service container, so repeated calls return separate runner
            // instances.
            var serviceProvider = new ServiceCollection()
                .AddFluentMigratorCore()
                .ConfigureRunner(
                    rb => rb.AddHana()
                        .WithGlobalConnectionString(_dbConnectionString.ConnectionStringDoAddon)
                        .WithVersionTable(new VersionTableCobranca()).ScanIn(typeof(VersionTableCobranca).Assembly).For.Migrations().For.EmbeddedResources())
                .Configure<TypeFilterOptions>(opt =>
                {
                    // The namespace filter keeps migration classes in other namespaces of the same
                    // assembly out of this run, while nested namespaces are still included.
                    opt.Namespace = typeof(VersionTableCobranca).Namespace;
                    opt.NestedNamespaces = true;
                }).BuildServiceProvider();

            // This casts to the concrete type and throws InvalidCastException if the registered
            // IMigrationRunner is a different implementation.
            return (MigrationRunner)serviceProvider.GetRequiredService<IMigrationRunner>();
        }

        // This mirrors the HANA setup and differs only in the processor added.
        var serviceProviderSqlServer = new ServiceCollection()
                .AddFluentMigratorCore()
                .ConfigureRunner(
                    rb => rb.AddSqlServer2012()
                    .WithGlobalConnectionString(_dbConnectionString.ConnectionStringDoAddon)
                    .WithVersionTable(new VersionTableCobranca()).ScanIn(typeof(VersionTableCobranca).Assembly).For.Migrations().For.EmbeddedResources())
                .Configure<TypeFilterOptions>(opt =>
                    {
                        opt.Namespace = typeof(VersionTableCobranca).Namespace;
                        opt.NestedNamespaces = true;
                    }).BuildServiceProvider();

        return (MigrationRunner)serviceProviderSqlServer.GetRequiredService<IMigrationRunner>();
    }

    protected Assembly Assembly => Assembly.GetAssembly(typeof(VersionTableCobranca))!;
}

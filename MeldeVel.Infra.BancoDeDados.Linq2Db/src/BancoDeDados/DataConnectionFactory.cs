/*
 * Builds linq2db connections for a database name and caches one DataOptions per name, so the
 * connection string and provider are worked out only once per name. Crie goes through
 * GetNewConnection to ConfigureDbConnection. ConfigureDbConnection takes the injected
 * IDbConnectionString with CompanyDb set to the requested name, picks the HANA or SQL Server
 * provider and stores the result. Every connection it returns also carries the injected
 * IDbConnectionString itself.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Infra.Tipos.Extensoes;
using LinqToDB;
using LinqToDB.Data;
using System.Collections.Concurrent;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

public class DataConnectionFactory : IDataConnectionFactory
{
    private readonly IDbConnectionString _dbConnectionString;
    private readonly ConcurrentDictionary<string, DataOptions> _dataOptionsCache;
    private const string ChaveDicionarioSemBanco = "semBanco";
    public DataConnectionFactory(IDbConnectionString dbConnectionString)
    {
        _dbConnectionString = dbConnectionString;
        _dataOptionsCache = new ConcurrentDictionary<string, DataOptions>();
    }

    public DataConnection Crie(string bancoDeDados)
    {
        return GetNewConnection(bancoDeDados);
    }

    private DataConnection GetNewConnection(string bancoDeDados)
    {
        var dataOptions = ConfigureDbConnection(bancoDeDados);

        return new DataConnection(dataOptions, _dbConnectionString);
    }

    private DataOptions ConfigureDbConnection(string bancoDeDados)
    {
        // Null and empty names share the key semBanco, so both reuse one server-level entry.
        if (_dataOptionsCache.TryGetValue(ObterChaveDicionario(bancoDeDados), out var cachedOptions))
            return cachedOptions;

        var connecionString = GetDbConnectionStringBy(bancoDeDados);
        var connectionOptions = new ConnectionOptions(
        null,
        string.IsNullOrEmpty(bancoDeDados) ? connecionString.ConnectionStringSemBanco : connecionString.ConnectionString,
                    null,
        GetProviderName(connecionString),
        null,
                    null,
                    null,
        null,
        null,
        null,
                    null,
        null);
        var options = new DataOptions(connectionOptions);
        _dataOptionsCache[ObterChaveDicionario(bancoDeDados)] = options;
        return options;
    }

    private static string ObterChaveDicionario(string bancoDeDados)
    {
        return string.IsNullOrEmpty(bancoDeDados) ? ChaveDicionarioSemBanco : bancoDeDados;
    }

    private IDbConnectionString GetDbConnectionStringBy(string bancoDeDados)
    {
        var connecionString = _dbConnectionString.Copy2();
        // The Copy2 result gets the requested name as CompanyDb, which ConnectionString then
        // embeds.
        connecionString.CompanyDb = bancoDeDados;
        return connecionString;
    }

    private string GetProviderName(IDbConnectionString connConnectionString)
    {
        return connConnectionString.IsHana ? "SapHana.Native" : "SqlServer.2012";
    }
}

/*
 * Abstracts database access over a DbConnectionString, so callers can run scalar queries,
 * row-mapped reads, statements and inserts without naming a provider. An optional callback lets
 * the caller add parameters to the IDbCommand before it runs.
 */
using System.Data;

using LicenseControlLib.Repositorio;

namespace LicenseControlLib.ApiRequests.Interfaces;

public interface ISqlDialect
{
    IDbConnection GetDbConnection(DbConnectionString connectionParameter = null);
    T ExecuteScalar<T>(string sql, DbConnectionString connectionParameter, Action<IDbCommand> parametersSetter = null);
    public List<T> Get<T>(string sql, DbConnectionString connectionParameter, Func<IDataReader, T> execucaoDataReader);
    T GetScalar<T>(DbConnectionString connectionParameter, string sql);
    bool DbExits(DbConnectionString dbConnectionString, string dbName);
    T InsertHana<T>(string sql, string tableName, DbConnectionString connectionParameter, Action<IDbCommand> parametersSetter = null);
    void ExecuteSql(string sql, DbConnectionString connectionParameter, Action<IDbCommand> parametersSetter = null);
}

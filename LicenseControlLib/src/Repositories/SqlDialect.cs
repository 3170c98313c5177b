/*
 * Runs SQL through ADO.NET for either server type, choosing an ODBC connection when the
 * DbConnectionString is HANA and SqlConnection otherwise. Each public method opens its own
 * connection, runs one command or one short sequence, and disposes the connection before
 * returning, so no state is kept between calls. ExecuteScalar, ExecuteSql and InsertHana take an
 * optional callback that adds parameters to the command before it runs. Results come back by
 * direct cast or by Convert.ChangeType, so the requested type must fit what the provider returns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using LicenseControlLib.ApiRequests.Interfaces;
using LicenseControlLib.Repositorio;
using Microsoft.Data.SqlClient;


namespace LicenseControlLib.Repositories
{

    public class SqlDialect : ISqlDialect
    {
        /// <summary>
        /// The argument must not be null, because IsHana is an instance method and a null reaches
        /// it as NullReferenceException. The connection is returned unopened, and the caller owns
        /// and disposes it.
        /// </summary>
        public IDbConnection GetDbConnection(DbConnectionString connectionParameter = null)
        {
            if (connectionParameter.IsHana())
            {
                return new OdbcConnection(connectionParameter.ConnectionString);
            }
            return new SqlConnection(connectionParameter.ConnectionString);
        }


        /// <summary>
        /// Unboxes the first column of the first row straight to T, so T must be exactly the
        /// provider's type. A SQL Server COUNT needs int, and asking for long throws
        /// InvalidCastException. With no rows or a NULL value, the cast of null or DBNull fails for
        /// value types, and DBNull also fails for string.
        /// </summary>
        public T ExecuteScalar<T>(string sql, DbConnectionString connectionParameter, Action<IDbCommand> parametersSetter = null)
        {
            using (IDbConnection connection = GetDbConnection(connectionParameter))
            {
                connection.Open();
                using (IDbCommand command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    if (parametersSetter != null)
                    {
                        parametersSetter(command);
                    }
                    return (T)command.ExecuteScalar();
                }
            }
        }

        /// <summary>
        /// Runs the query and calls the mapper once per row while the reader is positioned on it,
        /// collecting results in order; an empty result gives an empty list. Convert.ChangeType
        /// returns a non-IConvertible object unchanged only when its runtime type is exactly T, so
        /// a mapper returning a subclass of T throws InvalidCastException. A null from a
        /// reference-type mapper is kept as null.
        /// </summary>
        public List<T> Get<T>(string sql, DbConnectionString connectionParameter, Func<IDataReader, T> execucaoDataReader)
        {
            List<T> retorno = new List<T>();
            using (IDbConnection connection = GetDbConnection(connectionParameter))
            {
                connection.Open();
                using (IDbCommand command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    IDataReader reader = command.ExecuteReader();
                    while (reader.Read())
                    {
                        // The reader is only valid during this call, so the mapper must copy
                        // values out instead of keeping the reader.
                        T ret = execucaoDataReader(reader);
                        retorno.Add((T)Convert.ChangeType(ret, typeof(T)));
                    }
                }
            }
            return retorno;
        }


        /// <summary>
        /// Returns the first column of the first row converted with Convert.ChangeType, or
        /// default(T) when there are no rows, and never reads later rows. Because this converts, a
        /// long count can be requested as int. A NULL first column is DBNull and fails conversion
        /// to a value type.
        /// </summary>
        public T GetScalar<T>(DbConnectionString connectionParameter, string sql)
        {

            using (IDbConnection connection = GetDbConnection(connectionParameter))
            {
                connection.Open();
                using (IDbCommand command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    IDataReader reader = command.ExecuteReader();
                    while (reader.Read())
                    {
                        return (T)Convert.ChangeType(reader.GetValue(0), typeof(T));
                    }
                }
            }
            return default(T);

        }

        public bool DbExits(DbConnectionString dbConnectionString, string dbName)
        {
            // The name is embedded as a literal with single quotes doubled, and any positive count
            // means the database or schema exists.
            var dbNameLiteral = dbName?.Replace("'", "''");
            string sqlDBExistsQuery = dbConnectionString.IsHana() ?
                "SELECT COUNT(1) FROM SCHEMAS WHERE SCHEMA_NAME='" + dbNameLiteral + "'" :
                "SELECT COUNT(1) FROM sys.databases Where name = '" + dbNameLiteral + "'";

            int existe = GetScalar<int>(dbConnectionString, sqlDBExistsQuery);
            return existe > 0;

        }

        /// <summary>
        /// Para inserir no Hana retornando o valor atual da sequence da coluna Id
        /// </summary>
        public T InsertHana<T>(string sql, string tableName, DbConnectionString connectionParameter, Action<IDbCommand> parametersSetter = null)
        {

            // The insert and the sequence lookup share this one connection because CURRVAL only
            // reports a value drawn in the same session.
            using (IDbConnection connection = GetDbConnection(connectionParameter))
            {
                connection.Open();
                using (IDbCommand command = connection.CreateCommand())
                {

                    command.CommandText = sql;
                    if (parametersSetter != null)
                    {
                        parametersSetter(command);

                    }
                    command.ExecuteNonQuery();
                }
                using (IDbCommand command = connection.CreateCommand())
                {
                    // Finds the sequence in the connection's schema whose name contains the
                    // COLUMN_ID of the table's Id column and whose RESET_BY_QUERY mentions the
                    // table name. With several matches, ExecuteScalar keeps the first row.
                    var schemaNameLiteral = connectionParameter.DBName?.Replace("'", "''");
                    var tableNameLiteral = tableName?.Replace("'", "''");
                    var sqlSequence =
                    $@"SELECT SEQUENCE_NAME FROM ""SYS"".""SEQUENCES"" WHERE SCHEMA_NAME = '{schemaNameLiteral}' AND SEQUENCE_NAME LIKE '%' || " +
                    $@"(SELECT COLUMN_ID FROM ""SYS"".""TABLE_COLUMNS"" WHERE SCHEMA_NAME = '{schemaNameLiteral}' AND TABLE_NAME = '{tableNameLiteral}' AND COLUMN_NAME = 'Id') || " +
                    $@"'%' AND RESET_BY_QUERY LIKE '%{tableNameLiteral}%'";
                    command.CommandText = sqlSequence;
                    string sequenceName = (string)command.ExecuteScalar();



                    // Schema and sequence names are in double quotes, so they must match the
                    // stored case exactly.
                    command.CommandText = $@"SELECT ""{connectionParameter.DBName}"".""{sequenceName}"".CURRVAL FROM DUMMY";


                    // Unboxed directly, not converted, so T has to match the type the driver
                    // returns for the sequence value.
                    return (T)command.ExecuteScalar();
                }
            }

        }
        /// <summary>
        /// Executes a statement that returns no rows, such as DDL or an update, and discards the
        /// affected-row count.
        /// </summary>
        public void ExecuteSql(string sql, DbConnectionString connectionParameter, Action<IDbCommand> parametersSetter = null)
        {
            using (IDbConnection connection = GetDbConnection(connectionParameter))
            {
                connection.Open();
                using (IDbCommand command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    if (parametersSetter != null)
                    {
                        parametersSetter(command);
                    }
                    command.ExecuteNonQuery();
                }
            }
        }
    }
}

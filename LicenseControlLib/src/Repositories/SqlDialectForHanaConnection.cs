/*
 * Gives the same contract as SqlDialect, but HANA connections use the HanaConnection client from
 * Sap.Data.Hana instead of ODBC, and this is the dialect SqlDialectSingleton creates by default.
 * Each call opens and disposes its own connection. ExecuteScalar is where it differs: it turns
 * null and DBNull into default(T), decodes byte arrays to text, accepts time-of-day values for
 * DateTime, and converts with Convert.ChangeType instead of unboxing. The remaining methods match
 * SqlDialect apart from the connection class.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Sap.Data.Hana;
using LicenseControlLib.ApiRequests.Interfaces;
using LicenseControlLib.Repositorio;
using Microsoft.Data.SqlClient;


namespace LicenseControlLib.Repositories
{

    public class SqlDialectForHanaConnection : ISqlDialect
    {
        /// <summary>
        /// The caller owns the returned connection, which is still closed. The argument must not be
        /// null, since IsHana is called on it.
        /// </summary>
        public IDbConnection GetDbConnection(DbConnectionString connectionParameter = null)
        {
            if (connectionParameter.IsHana())
            {
                return new HanaConnection(connectionParameter.ConnectionString);
            }
            return new SqlConnection(connectionParameter.ConnectionString);
        }

        /// <summary>
        /// Converts instead of unboxing and maps missing values to default(T). A HANA BIGINT count
        /// can therefore be requested as int, and a query with no rows gives 0 or null.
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

                    object value = command.ExecuteScalar();

                    // No rows (null) and SQL NULL (DBNull) both give default(T): 0 for int, and
                    // null for string or int?.
                    if (value == null || value == DBNull.Value)
                        return default(T);

                    var type = typeof(T);
                    // Working on the underlying type lets int? follow the same path as int, and
                    // the boxed result still casts to int? at the end.
                    var underlying = Nullable.GetUnderlyingType(type) ?? type;

                    // ---- CORREÇÃO PADRÃO HANA ----
                    if (underlying == typeof(string))
                    {
                        // HANA pode devolver byte[] pra NVARCHAR
                        var bytes = value as byte[];
                        // Bytes are decoded as UTF-8. Any other value, numbers included, becomes
                        // its ToString, so 42 gives "42".
                        if (bytes != null)
                            return (T)(object)System.Text.Encoding.UTF8.GetString(bytes);

                        return (T)(object)value.ToString();
                    }

                    // A value whose text parses as a TimeSpan, such as "13:45:00", becomes today
                    // at 13:45. Text that does not parse falls through to Convert.ChangeType
                    // below.
                    if (underlying == typeof(DateTime))
                    {
                        // HANA manda TIME como TimeSpan, mas queremos DateTime
                        if (TimeSpan.TryParse(value?.ToString(), out var ts))
                            return (T)(object)DateTime.Today.Add(ts);
                    }

                    // T of object receives the raw provider value with no conversion.
                    if (underlying == typeof(object))
                        return (T)value;

                    // Conversion can still throw: a long 5000000000 requested as int raises
                    // OverflowException, and non-numeric text requested as a number raises
                    // FormatException.
                    return (T)Convert.ChangeType(value, underlying);
                }
            }
        }





        /// <summary>
        /// The mapper runs once per row, and its result must be exactly T or IConvertible to pass
        /// Convert.ChangeType.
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
                        T ret = execucaoDataReader(reader);
                        retorno.Add((T)Convert.ChangeType(ret, typeof(T)));
                    }
                }
            }
            return retorno;
        }


        /// <summary>
        /// Returns the first column of the first row converted by Convert.ChangeType, or default(T)
        /// with no rows. DbExits relies on this to turn a COUNT into int.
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

        /// <summary>
        /// Embeds dbName as a literal with single quotes doubled and reports true for any positive
        /// count.
        /// </summary>
        public bool DbExits(DbConnectionString dbConnectionString, string dbName)
        {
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

            // The insert and the CURRVAL read share one connection, since a sequence's current
            // value is kept per session.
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
                    var schemaNameLiteral = connectionParameter.DBName?.Replace("'", "''");
                    var tableNameLiteral = tableName?.Replace("'", "''");
                    // Locates the Id column's sequence within the DBName schema by matching its
                    // COLUMN_ID inside the sequence name and the table name inside RESET_BY_QUERY.
                    var sqlSequence =
                    $@"SELECT SEQUENCE_NAME FROM ""SYS"".""SEQUENCES"" WHERE SCHEMA_NAME = '{schemaNameLiteral}' AND SEQUENCE_NAME LIKE '%' || " +
                    $@"(SELECT COLUMN_ID FROM ""SYS"".""TABLE_COLUMNS"" WHERE SCHEMA_NAME = '{schemaNameLiteral}' AND TABLE_NAME = '{tableNameLiteral}' AND COLUMN_NAME = 'Id') || " +
                    $@"'%' AND RESET_BY_QUERY LIKE '%{tableNameLiteral}%'";
                    command.CommandText = sqlSequence;
                    string sequenceName = (string)command.ExecuteScalar();



                    // If no sequence matched, sequenceName is null and interpolates as an empty
                    // name between the quotes.
                    command.CommandText = $@"SELECT ""{connectionParameter.DBName}"".""{sequenceName}"".CURRVAL FROM DUMMY";


                    // Unboxed directly rather than converted, so T must match the driver's type
                    // for the sequence value.
                    return (T)command.ExecuteScalar();
                }
            }

        }
        /// <summary>
        /// Runs a statement with no result set and ignores the affected-row count.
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

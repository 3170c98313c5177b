/*
 * Stores one row of a license-user change log and reads or writes it in either a HANA or a SQL
 * Server database, chosen by the connection string. The instance's properties hold the row values,
 * and its DBName and TableName decide where the SQL points, so SetPrefix should run before the
 * other calls. Add builds a parameterized INSERT and turns the named placeholders into "?" for
 * HANA. It then hands the SQL and a parameter-filling callback to the shared dialect executor.
 * CreateTableLicenseLogUserIfNoExist creates the table in the matching dialect when it is absent.
 * FetchLicenseLogData turns each returned row into a new instance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using LicenseControlLib.Extensoes;
using LicenseControlLib.Models;
using LicenseControlLib.Repositorio;

namespace LicenseControlLib
{
    public class LicenseLogUser
    {
        public string DBName { get; set; }

        public string TableName { get; set; }

        public LicenseLogUser()
        {
            // DBName stays null with this constructor, and Add puts DBName into its query, so set
            // it before calling Add.
            TableName = Definition.TableName;
        }

        public LicenseLogUser(string dbName) : this()
        {
            this.DBName = dbName;
            this.TableName = Definition.TableName;
        }

        public void SetPrefix(string prefix)
        {
            // A null or empty prefix leaves the name as is. For example, prefix "ABC" turns
            // "LicenseLogUser" into "ABC_LicenseLogUser", and Add, the create method and the fetch
            // method all read the result.
            TableName = string.IsNullOrEmpty(prefix) ? TableName : prefix + "_" + TableName;
        }

        public int Id { get; set; }
        public DateTime DateAdd { get; set; }
        public string LicenseUsers { get; set; }
        public string UserName { get; set; }
        public string MachineName { get; set; }
        public string UnassignedUserLicense { get; set; }
        public long LicenseId { get; set; }

        #region Dependencias

        public void Add(DbConnectionString dbConnectionString)
        {
           
            // Columns, placeholders and the parameter order in ObterDefinicaoDosParametrosDaQuery
            // follow the same sequence. This matters for HANA, where the placeholders become
            // positional "?" markers that are matched by position.
            string query = $"INSERT INTO [{this.DBName}]..[{TableName}] "+
                           $"([{FieldsName.LicenseUsers}],[{FieldsName.DateAdd}],[{FieldsName.UserName}],[{FieldsName.MachineName}],[{FieldsName.UnassignedUserLicense}],[{FieldsName.LicenseId}]) "+
                           $"VALUES(@{FieldsName.LicenseUsers},@{FieldsName.DateAdd},@{FieldsName.UserName},@{FieldsName.MachineName},@{FieldsName.UnassignedUserLicense},@{FieldsName.LicenseId})";
            if (dbConnectionString.IsHana())
            {
                query = dbConnectionString.ReplaceForHana(query);
                // This runs after ReplaceForHana and turns each named placeholder into a
                // positional marker.
                query = query.Replace("@" + FieldsName.LicenseUsers, "?")
                             .Replace("@" + FieldsName.DateAdd, "?")
                             .Replace("@" + FieldsName.UserName, "?")
                             .Replace("@" + FieldsName.MachineName, "?")
                             .Replace("@" + FieldsName.UnassignedUserLicense, "?")
                             .Replace("@" + FieldsName.LicenseId, "?");
            }
            
            // The callback reads the property values only when the executor invokes it. With
            // withId left false, Id is not sent and the identity column supplies it.
            SqlDialectSingleton.Instance.ExecuteSql(query, dbConnectionString, ObterDefinicaoDosParametrosDaQuery());
        }

        /// <summary>
        /// The returned closure captures this instance, so the values are taken at invocation time,
        /// not when the closure is created.
        /// </summary>
        private Action<IDbCommand> ObterDefinicaoDosParametrosDaQuery(bool withId = false)
        {
            return (command) =>
            {
                AdicionarNovoParametro(command, FieldsName.LicenseUsers, DbType.String, LicenseUsers);
                // DateAdd is a non-nullable DateTime, so an unset value is sent as
                // DateTime.MinValue rather than NULL.
                AdicionarNovoParametro(command, FieldsName.DateAdd, DbType.DateTime, DateAdd);
                // The sizes 50 and 400 match the UserName and MachineName column widths in both
                // CREATE statements.
                AdicionarNovoParametro(command, FieldsName.UserName, DbType.StringFixedLength, UserName, 50);
                AdicionarNovoParametro(command, FieldsName.MachineName, DbType.String, MachineName, 400);
                AdicionarNovoParametro(command, FieldsName.UnassignedUserLicense, DbType.String, UnassignedUserLicense);
                AdicionarNovoParametro(command, FieldsName.LicenseId, DbType.Int64, LicenseId);
                // When true, Id goes in as a seventh parameter after LicenseId.
                if (withId)
                {
                    AdicionarNovoParametro(command, FieldsName.Id, DbType.Int32, Id);
                }
            };
        }

        private void AdicionarNovoParametro(IDbCommand command, string name, DbType type, object value, int? size = null)
        {
            IDbDataParameter parameter = command.CreateParameter();
            parameter.ParameterName = "@" + name;
            parameter.DbType = type;
            // Null becomes DBNull.Value so the provider sends SQL NULL.
            parameter.Value = value == null ? (object)DBNull.Value : value;
            // Size is set only when given; other parameters keep the provider's default.
            if (size != null)
            {
                parameter.Size = (int)size;
            }
            command.Parameters.Add(parameter);
        }

        public void CreateTableLicenseLogUserIfNoExist(DbConnectionString dbConnectionString, string dataBaseName)
        {
            bool isHana = dbConnectionString.IsHana();
            // A result of zero or less counts as the table being absent. An existing table goes
            // instead to AlterPrimaryKeyIfWrong.
            if (QueryService.ExitsTableSql(dbConnectionString, dataBaseName, TableName) <= 0)
            {
                string queryCreateTable;
                if (isHana)
                {
                    // HANA form with a quoted schema and table, where Id is an identity primary
                    // key. The text columns use nvarchar(5000) where SQL Server uses
                    // nvarchar(max).
                    queryCreateTable = $"CREATE COLUMN TABLE \"{dataBaseName}\".\"{TableName}\" (\"Id\" int not null primary key generated by default as IDENTITY, " +
                                       $"\"LicenseUsers\" nvarchar(5000) NULL,\"DateAdd\" datetime NULL,\"UserName\" nvarchar(50) NULL,\"MachineName\" nvarchar(400) NULL,\"UnassignedUserLicense\" nvarchar(5000) NULL,\"LicenseId\" bigint not null )";

                    SqlDialectSingleton.Instance.ExecuteSql(queryCreateTable, dbConnectionString);
                    // Returning here keeps the SQL Server statement from also running.
                    return;
                }
                // The primary key constraint is named from the current TableName, for example
                // PK_ABC_LicenseLogUser after SetPrefix("ABC").
                queryCreateTable = $"CREATE TABLE [{dataBaseName}]..[{TableName}](\r\n\t" +
                                   $"                        [Id] [int] IDENTITY(1,1) NOT NULL,\r\n" +
                                   $"                        [LicenseUsers] [nvarchar](max) NULL,\r\n\t " +
                                   $"                       [DateAdd] [datetime] NULL,\r\n\t " +
                                   $"                        [UserName] [nvarchar](50) NULL,\r\n\t " +
                                   $"                        [MachineName] [nvarchar](400) NULL,\r\n" +
                                   $"                        [UnassignedUserLicense] [nvarchar](max) NULL,\r\n" +
                                   $"                        [LicenseId] [BigInt] NOT NULL,\r\n" +
                                   $"                     CONSTRAINT [PK_{TableName}] PRIMARY KEY CLUSTERED\r\n                        (\r\n\t" +
                                   $"                        [Id] ASC\r\n                        )" +
                                   $"WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) " +
                                   $"ON [PRIMARY]\r\n                        ) ON [PRIMARY]";

                SqlDialectSingleton.Instance.ExecuteSql(queryCreateTable, dbConnectionString);
            }
            else
            {
                // This runs only for a table that already existed; a table just created skips it.
                QueryService.AlterPrimaryKeyIfWrong(dbConnectionString, dataBaseName, TableName);
            }
        }

        /// <summary>
        /// The query has no filter, so all rows come back. The new instances get the default
        /// TableName and a null DBName rather than this instance's values.
        /// </summary>
        public List<LicenseLogUser> FetchLicenseLogData(DbConnectionString dbConnectionString, string dataBaseName)
        {
            var results = new List<LicenseLogUser>();
            if (dbConnectionString.IsHana())
            {
                string query = $"SELECT * FROM \"{dataBaseName}\".\"{TableName}\"";

                results.AddRange(SqlDialectSingleton.Instance.Get(query, dbConnectionString, (reader) =>
                {
                    return DataReaderToLogLicense(reader);
                }));
                return results;
            }
            else
            {
                // This differs from the HANA branch only in identifier quoting.
                string query = $"SELECT * FROM [{dataBaseName}]..[{TableName}] ";

                results.AddRange(SqlDialectSingleton.Instance.Get(query, dbConnectionString, (reader) =>
                {
                    return DataReaderToLogLicense(reader);
                }));
                return results;
            }
        }

        /// <summary>
        /// Id and LicenseId go through Convert, which throws on DBNull; both columns are NOT NULL
        /// in the created schema. The text columns use "as string", so DBNull becomes null.
        /// </summary>
        private static LicenseLogUser DataReaderToLogLicense(IDataReader reader)
        {
            return new LicenseLogUser()
            {
                Id = Convert.ToInt32(reader[FieldsName.Id]),
                LicenseUsers = reader[FieldsName.LicenseUsers] as string,
                DateAdd = reader[FieldsName.DateAdd].ConvertToDateTime(),
                UserName = reader[FieldsName.UserName] as string,
                MachineName = reader[FieldsName.MachineName] as string,
                UnassignedUserLicense = reader[FieldsName.UnassignedUserLicense] as string,
                LicenseId = Convert.ToInt64(reader[FieldsName.LicenseId])
            };
        }

        #endregion

        #region Structs

        public struct Definition
        {
            /// <summary>
            /// The unprefixed base name; SetPrefix builds on it.
            /// </summary>
            public static readonly string TableName = "LicenseLogUser";
        }

        /// <summary>
        /// Each value serves as a column identifier, as a reader key, and, after "@", as a
        /// parameter name.
        /// </summary>
        public struct FieldsName
        {
            public static readonly string Id = "Id";
            public static readonly string LicenseUsers = "LicenseUsers";
            public static readonly string DateAdd = "DateAdd";
            public static readonly string UserName = "UserName";
            public static readonly string MachineName = "MachineName";
            public static readonly string UnassignedUserLicense = "UnassignedUserLicense";
            public static readonly string LicenseId = "LicenseId";
        }

        /// <summary>
        /// Descriptive text for each column, keyed the same way as FieldsName.
        /// </summary>
        public struct FieldsDescription
        {
            public static readonly string Id = "Nº";
            public static readonly string LicenseUsers = "Usuários após alteração";
            public static readonly string DateAdd = "Data Alteração";
            public static readonly string UserName = "UserName";
            public static readonly string MachineName = "MachineName";
            public static readonly string UnassignedUserLicense = "Usuários antes da alteração";
            public static readonly string LicenseId = "LicenseId";
        }

        #endregion
    }
}

/*
 * Reads license server details from two places, the SLIC table of the common database and the
 * LicenseServers table of the SLD data store, and offers version, date and schema checks over the
 * same kind of connection. Queries pick their text by DbConnectionString.IsHana, using quoted
 * identifiers on HANA and bracketed ones on SQL Server, and run through the shared
 * SqlDialectSingleton.Instance. GetSldLicenseServer first asks QueryService.ExistsColumn whether
 * ACCESSURL exists and only then selects it. Names placed inside string literals have their single
 * quotes doubled.
 */
using System.Linq;
using LicenseControlLib.ApiRequests;
using LicenseControlLib.ApiRequests.Interfaces;
using LicenseControlLib.Models;
using LicenseControlLib.Repositorio;

namespace LicenseControlLib
{
    public class SLDLicenseServers: ISLDLicenseServers
    {
        /// <summary>
        /// Backing store for Instance; it stays null until the first get or an explicit set.
        /// </summary>
        private static ISLDLicenseServers _instance { get; set; }

        /// <summary>
        /// Lazily created shared instance. The setter lets callers substitute another
        /// ISLDLicenseServers implementation, and assigning null makes the next get build a new
        /// SLDLicenseServers.
        /// </summary>
        public static ISLDLicenseServers Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new SLDLicenseServers();
                }
                return _instance;
            }
            set
            {
                _instance = value;
            }
        }

        /// <summary>
        /// Reads LSRV from the SLIC table of the common database and keeps only the first row.
        /// Unlike GetSldLicenseServer, this returns null when the table has no rows. AccessUrl is
        /// null when LSRV is SQL NULL, because the reader yields DBNull and the as-cast turns it
        /// into null.
        /// </summary>
        public SLDLicenseServersData ValueSldFromCommon(DbConnectionString connectionString)
        {
            string sql = connectionString.IsHana() ? @"SELECT ""LSRV"" FROM ""SBOCOMMON"".""SLIC"";"
                : @"SELECT LSRV from [SBO-COMMON]..[SLIC];";
            return SqlDialectSingleton.Instance.Get(sql, connectionString, reader =>
            {
                var sldData = new SLDLicenseServersData()
                {
                    AccessUrl = reader["LSRV"] as string
                };
                return sldData;

            }).FirstOrDefault();
        }

        /// <summary>
        /// Returns the first row of the SLD LicenseServers table. When the ACCESSURL column is
        /// missing or the table is empty, it returns an empty SLDLicenseServersData (null Name and
        /// AccessUrl, Port 0), so callers never get null.
        /// </summary>
        public SLDLicenseServersData GetSldLicenseServer(DbConnectionString connectionString)
        {
            // Checking the column first keeps the SELECT below from failing on a store whose
            // LicenseServers table lacks ACCESSURL; a count of 0 means the column is absent.
            if (ExistsColumnAccessUrl(connectionString) <= 0)
            {
                return new SLDLicenseServersData();
            }
            string sql = connectionString.IsHana() ? @"SELECT ""NAME"", ""PORT"", ""ACCESSURL"" FROM ""SLDDATA"".""LICENSESERVERS"";"
                : @"SELECT NAME, PORT, ACCESSURL from [SLDModel.SLDData].[dbo].[LicenseServers];";
            var sldLicenseServerData = SqlDialectSingleton.Instance.Get(sql, connectionString, reader =>
            {
                return DataReaderToSLDLicenseServers(reader);

            }).FirstOrDefault();
            return sldLicenseServerData ?? new SLDLicenseServersData();
        }

        /// <summary>
        /// Returns QueryService.ExistsColumn's count for ACCESSURL in LicenseServers, using the
        /// HANA schema name or the SQL Server database name that matches the connection.
        /// </summary>
        public int ExistsColumnAccessUrl(DbConnectionString connectionString)
        {
            bool isHana = connectionString.IsHana();
            string dataBaseName = isHana ? "SLDDATA" : "SLDModel.SLDData";
            string tableName = isHana ? "LICENSESERVERS" : "LicenseServers";
            string column = "ACCESSURL";
            return QueryService.ExistsColumn(connectionString, dataBaseName, column, tableName);
        }

        /// <summary>
        /// Maps one reader row, and NULL text columns become null through the as-cast. Port starts
        /// at 40000 and is replaced only when PORT parses as an int: a PORT of 30015 gives 30015. A
        /// NULL PORT reads as DBNull, whose text is empty, so the default stays.
        /// </summary>
        private static SLDLicenseServersData DataReaderToSLDLicenseServers(System.Data.IDataReader reader)
        {
            var sldLicenseServersData = new SLDLicenseServersData()
            {
                AccessUrl = reader["ACCESSURL"] as string,
                Name = reader["NAME"] as string,
                Port = 40000
            };
            if (int.TryParse((reader["PORT"] ?? string.Empty).ToString(), out var port))
            {
                sldLicenseServersData.Port = port;
            }
            return sldLicenseServersData;
        }
    }

    /// <summary>
    /// Plain result holder; an instance built with new has null strings and Port 0.
    /// </summary>
    public class SLDLicenseServersData
    {
        public string Name { get; set; }

        public int Port { get; set; }

        public string AccessUrl { get; set; }
    }

    /// <summary>
    /// Static helpers that run single-value queries against either server type through
    /// SqlDialectSingleton.Instance.
    /// </summary>
    public static class QueryService
    {
        /// <summary>
        /// Returns the server product version as text, from SERVERPROPERTY on SQL Server or from
        /// the M_DATABASE view on HANA.
        /// </summary>
        public static string GetDataBaseVersion(DbConnectionString dbConnectionString)
        {
            var sqlStr = @"SELECT SERVERPROPERTY('productversion')";
            if (dbConnectionString.IsHana())
            {
                sqlStr = @"Select ""VERSION"" From ""M_DATABASE""";
            }
            return SqlDialectSingleton.Instance.ExecuteScalar<string>(sqlStr, dbConnectionString);
        }
        /// <summary>
        /// Reads Version from the CINF table of the database named by DBName and returns the
        /// integer as text, so 930 becomes "930".
        /// </summary>
        public static string GetSapVersion(DbConnectionString dbConnectionString)
        {
            if (dbConnectionString.IsHana())
            {
                var sql = $@"Select ""Version"" From ""{dbConnectionString.DBName}"".""CINF""";
                return SqlDialectSingleton.Instance.ExecuteScalar<int>(sql, dbConnectionString).ToString();
            }
            else
            {
                var sql = $@"Select Version From [{dbConnectionString.DBName}]..[CINF]";
                return SqlDialectSingleton.Instance.ExecuteScalar<int>(sql, dbConnectionString).ToString();
            }
        }
        /// <summary>
        /// Asks the database for its current time instead of using the local clock, with GetDate()
        /// on SQL Server and current_timestamp from DUMMY on HANA.
        /// </summary>
        public static System.DateTime GetServerDate(DbConnectionString dbConnectionString)
        {
            var sqlgetDate = "Select GetDate()";
            if (dbConnectionString.IsHana())
            {
                sqlgetDate = "SELECT current_timestamp FROM DUMMY";
            }
            return SqlDialectSingleton.Instance.ExecuteScalar<System.DateTime>(sqlgetDate, dbConnectionString);
        }

        /// <summary>
        /// True when the SLD data store exists, checked by ISqlDialect.DbExits: the SLDDATA schema
        /// on HANA or the SLDModel.SLDData database on SQL Server.
        /// </summary>
        public static bool TemOBancoSldDate(DbConnectionString dbConnectionString)
        {
            var sldMdDataDBName = "SLDModel.SLDData";
            if (dbConnectionString.IsHana())
            {
                sldMdDataDBName = "SLDDATA";
            }
            return SqlDialectSingleton.Instance.DbExits(dbConnectionString, sldMdDataDBName);
        }

        /// <summary>
        /// Returns how many tables named tableName exist in the given HANA schema or SQL Server
        /// database, so 0 means absent. On SQL Server the database name goes inside brackets and
        /// only the table name is written as a literal.
        /// </summary>
        public static int ExitsTableSql(DbConnectionString dbConnectionString, string dataBaseName, string tableName)
        {
            int ret = 0;
            // Doubling single quotes keeps a name such as a'b inside the literal as 'a''b'.
            var tableNameLiteral = tableName?.Replace("'", "''");
            if (dbConnectionString.IsHana())
            {
                var dataBaseNameLiteral = dataBaseName?.Replace("'", "''");
                var sql = $@"Select COUNT(TABLE_NAME) From Tables Where SCHEMA_NAME = '{dataBaseNameLiteral}' and TABLE_NAME = '{tableNameLiteral}'";
                // The HANA count is read as long and narrowed by parsing its text; a count beyond
                // int.MaxValue would make int.Parse throw OverflowException.
                ret = int.Parse(SqlDialectSingleton.Instance.ExecuteScalar<long > (sql, dbConnectionString).ToString());
            }
            else
            {
                var sql = $@"Select COUNT(name) From [{dataBaseName}].SYS.tables Where name = '{tableNameLiteral}'";
                ret = SqlDialectSingleton.Instance.ExecuteScalar<int>(sql, dbConnectionString);
            }
            return ret;
        }

        /// <summary>
        /// Counts the columns named column on tableName, and callers treat any value above 0 as
        /// present. On SQL Server the table is resolved through OBJECT_ID on [database]..[table],
        /// which uses the caller's default schema. The match is then limited to that object's rows
        /// in the database's SYS.COLUMNS.
        /// </summary>
        public static int ExistsColumn(DbConnectionString dbConnectionString, string dataBaseName, string column, string tableName)
        {
            var tableNameLiteral = tableName?.Replace("'", "''");
            var columnLiteral = column?.Replace("'", "''");
            if (dbConnectionString.IsHana())
            {
                var sql = string.Format(@"Select COUNT(TABLE_NAME) From SYS.TABLE_COLUMNS WHERE SCHEMA_NAME = '{0}' AND TABLE_NAME = '{1}' AND COLUMN_NAME = '{2}' ",
                    dataBaseName?.Replace("'", "''"), tableNameLiteral, columnLiteral);
                return int.Parse(SqlDialectSingleton.Instance.ExecuteScalar<long>(sql, dbConnectionString).ToString());

            }
            else
            {
                var sql = string.Format(@"SELECT COUNT([{0}].[SYS].[COLUMNS].NAME) 
	                                            FROM [{0}].[SYS].[COLUMNS] 
	                                            WHERE [{0}].[SYS].[COLUMNS].NAME = '{2}' 
	                                            AND [{0}].[SYS].[COLUMNS].OBJECT_ID = OBJECT_ID('[{0}]..[{1}]');",
                                                dataBaseName, tableNameLiteral, columnLiteral);
                return SqlDialectSingleton.Instance.ExecuteScalar<int>(sql, dbConnectionString);
            }
        }

        /// <summary>
        /// Works only on SQL Server and does nothing on HANA. If the table's primary key is named
        /// PK_ followed by the database name, it is dropped and recreated as a clustered key on Id
        /// named PK_ followed by the table name. For database Db and table Items, PK_Db is replaced
        /// by PK_Items; when no PK_Db is found, nothing changes.
        /// </summary>
        public static void AlterPrimaryKeyIfWrong(DbConnectionString dbConnectionString, string dataBaseName, string tableName)
        {
            if (!dbConnectionString.IsHana())
            {

                // INFORMATION_SCHEMA has no database prefix, so it reads the catalog of the
                // database the connection opens, and TABLE_CATALOG must equal dataBaseName for any
                // row to count.
                var sqlPrimaryKeyExisting = string.Format(@"SELECT COUNT(*) FROM INFORMATION_SCHEMA.TABLE_CONSTRAINTS "
                + "WHERE CONSTRAINT_TYPE = 'PRIMARY KEY' AND TABLE_CATALOG = '{0}' "
                + " AND TABLE_NAME = '{1}' AND CONSTRAINT_NAME = 'PK_{0}'",
               dataBaseName?.Replace("'", "''"), (tableName ?? "").Replace("'", "''"));

                decimal count = SqlDialectSingleton.Instance.ExecuteScalar<int>(sqlPrimaryKeyExisting, dbConnectionString);
                if (count > 0)
                {


                    // Drop and add run as one batch in a single ExecuteSql call. The drop has to
                    // come first because a table can hold only one primary key.
                    string sql = string.Format(
                        "ALTER TABLE [{0}]..[{1}] DROP CONSTRAINT [PK_{0}]; "
                        + "ALTER TABLE [{0}]..[{1}] ADD CONSTRAINT [PK_{1}] PRIMARY KEY CLUSTERED ( "
                        + "[Id] ASC"
                        + " ) WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, SORT_IN_TEMPDB = OFF, IGNORE_DUP_KEY = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]",
                        dataBaseName, tableName ?? "");

                    SqlDialectSingleton.Instance.ExecuteSql(sql, dbConnectionString);

                }
            }
        }


    }
}

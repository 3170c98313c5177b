/*
 * Describes one database connection and builds its connection string on every read of
 * ConnectionString: HANA client form when DBProvider is Hana, SQL Server form otherwise. IsHana is
 * the switch the query helpers use to pick SQL text. ReplaceForHana rewrites bracketed SQL Server
 * names into HANA quoting.
 */
using LicenseControlLib.Enums;
using System;
using System.Text.RegularExpressions;

namespace LicenseControlLib.Repositorio
{
    public class DbConnectionString
    {
        /// <summary>
        /// Computed, not stored: changing ServerName or Password changes the next value returned.
        /// Property values are concatenated as given.
        /// </summary>
        public string ConnectionString
        {
            get
            {
                if (this.DBProvider == DbServerType.Hana)
                {
                    return GetHanaV8ConnectionString();
                }
                return GetSqlServerConnectionString();
            }
        }

        public DbServerType DBProvider { get; set; }
        public string DBName { get; set; }
        public string TableName { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string ServerName { get; set; }
        public string InstanceName { get; set; }
        public string LinkSld { get; set; }


        public bool IsHana()
        {
            return DBProvider == DbServerType.Hana;
        }


        private string GetHanaOdbcConnectionString()
        {
            // serverNode comes from SubStringAteFinal on "@" with any "@" stripped. A databaseName
            // key, built from SubStringInicioAte, is appended only when ServerName contains "@".
            var serverNode = ServerName.SubStringAteFinal("@").Replace("@", string.Empty);
            var databaseName = ServerName.Contains("@") ? ";databaseName=" + ServerName.SubStringInicioAte("@").Replace("@", string.Empty) : string.Empty;

            // The ODBC driver name follows process bitness: HDBODBC in a 64-bit process and
            // HDBODBC32 otherwise.
            var driver = Environment.Is64BitProcess == true ? "HDBODBC" : "HDBODBC32";

            var connStr = $"driver={{{driver}}};UID={UserName};PWD={Password};serverNode={serverNode};CURRENTSCHEMA={DBName}{databaseName}";

            return connStr;
        }

        /// <summary>
        /// Uses the same keys as the ODBC form but with no driver entry; this is the form
        /// ConnectionString hands to the dialects.
        /// </summary>
        private string GetHanaV8ConnectionString()
        {
            var serverNode = ServerName.SubStringAteFinal("@").Replace("@", string.Empty);
            var databaseName = ServerName.Contains("@") ? ";databaseName=" + ServerName.SubStringInicioAte("@").Replace("@", string.Empty) : string.Empty;

            var connStr = $"UID={UserName};PWD={Password};serverNode={serverNode};CURRENTSCHEMA={DBName}{databaseName}";

            return connStr;
        }

        private string GetSqlServerConnectionString()
        {
            // TrustServerCertificate=True makes the client accept the server's TLS certificate
            // without validating its chain.
            var connectionString = $"Server={ServerName};Database={DBName};User Id={UserName};Password={Password};TrustServerCertificate=True;";
            return connectionString;

        }

        /// <summary>
        /// First removes uppercase .[DBO], then turns every bracket into a double quote, then
        /// collapses ".." into "."; the order matters because the first pattern needs the brackets.
        /// [Db].[DBO].[T] becomes "Db"."T", and [Db]..[T] also becomes "Db"."T". A lowercase .[dbo]
        /// is not removed.
        /// </summary>
        public string ReplaceForHana(string sql)
        {
            return Regex.Replace(Regex.Replace(Regex.Replace(sql, @"\.\[DBO\]", ""), @"\[|\]", "\""), @"\.\.", ".");
        }

    }
}

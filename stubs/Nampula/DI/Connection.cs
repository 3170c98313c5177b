// Stand-in for Nampula.DI (the add-on framework's data layer, not served): the one connection the
// add-on keeps to the company's database server, through ADO.NET.
using System.Data;
using System.Data.Common;
using Microsoft.Data.SqlClient;
using Sap.Data.Hana;

namespace Nampula.DI
{
    public class Connection
    {
        private static readonly Connection _instance = new Connection();

        private DbConnection _dbConnection;

        public static Connection Instance => _instance;

        public ConnectionParameter ConnectionParameter { get; private set; } = new ConnectionParameter();

        public bool IsHana => ConnectionParameter.DbServerType == DbServerType.dst_Hana;

        /// <summary>
        /// The transaction of the outermost open TransManager, which every command joins.
        /// </summary>
        internal DbTransaction Transaction { get; set; }

        /// <summary>
        /// Points the add-on at a server; the connection opens on the first command.
        /// </summary>
        public void Connect(ConnectionParameter connectionParameter)
        {
            _dbConnection?.Dispose();
            _dbConnection = null;
            Transaction = null;
            ConnectionParameter = connectionParameter;
        }

        public DataTable SqlServerQuery(string query)
        {
            return Query(new SqlStatement(query));
        }

        internal DbConnection OpenConnection()
        {
            if (_dbConnection == null)
                _dbConnection = CreateDbConnection();
            if (_dbConnection.State != ConnectionState.Open)
                _dbConnection.Open();
            return _dbConnection;
        }

        private DbConnection CreateDbConnection()
        {
            if (IsHana)
            {
                var hana = new DbConnectionStringBuilder
                {
                    ["UID"] = ConnectionParameter.DBUser,
                    ["PWD"] = ConnectionParameter.DBPassword,
                    ["serverNode"] = ConnectionParameter.Server,
                    ["CURRENTSCHEMA"] = ConnectionParameter.Database ?? ConnectionParameter.CompanyDb ?? ""
                };
                return new HanaConnection(hana.ConnectionString);
            }

            var builder = new SqlConnectionStringBuilder
            {
                DataSource = ConnectionParameter.Server,
                UserID = ConnectionParameter.DBUser,
                Password = ConnectionParameter.DBPassword,
                InitialCatalog = ConnectionParameter.Database ?? ConnectionParameter.CompanyDb ?? "",
                TrustServerCertificate = true
            };
            return new SqlConnection(builder.ConnectionString);
        }

        internal DataTable Query(SqlStatement statement)
        {
            using (var command = statement.CreateCommand(this))
            using (var reader = command.ExecuteReader())
            {
                var table = new DataTable();
                table.Load(reader);
                return table;
            }
        }

        internal object ExecuteScalar(SqlStatement statement)
        {
            using (var command = statement.CreateCommand(this))
                return command.ExecuteScalar();
        }

        internal int Execute(SqlStatement statement)
        {
            using (var command = statement.CreateCommand(this))
                return command.ExecuteNonQuery();
        }
    }
}

// Stand-in for the SAP HANA ADO.NET client (Sap.Data.Hana): no HANA server can be had, so on .NET a
// connection hands on to PostgreSQL through Npgsql. The HANA connection string keeps its form:
// SERVERNODE (or Server) is host:port, UID/PWD the role, DATABASENAME the database (the role's
// name when absent), CURRENTSCHEMA the schema searched first; each HANA schema is a schema of that
// one database. The netstandard2.0 build (the net48 programs under Mono) uses Npgsql 8, the last
// one built for netstandard2.0. A connection that its owner drops unclosed goes back to the pool when
// the collector finalizes it, and an Open refused for too many connections collects them and tries again.
using System;
using System.Collections.Concurrent;
using System.Data;
using System.Data.Common;

namespace Sap.Data.Hana
{
    public sealed class HanaConnection : DbConnection
    {
        private static readonly ConcurrentDictionary<string, bool> BancosPreparados = new ConcurrentDictionary<string, bool>();
        private readonly DbConnectionStringBuilder _partes = new DbConnectionStringBuilder();

        static HanaConnection()
        {
            // HANA's TIMESTAMP has no time zone: DateTime values of any Kind are written as they are.
            AppContext.SetSwitch("Npgsql.EnableLegacyTimestampBehavior", true);
        }

        public HanaConnection()
        {
        }

        public HanaConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        internal DbConnection Interna { get; private set; }

        public override string ConnectionString
        {
            get => _partes.ConnectionString;
            set => _partes.ConnectionString = value ?? string.Empty;
        }

        public override string Database => Parte("CURRENTSCHEMA").Trim('"');

        public override string DataSource => Parte("SERVERNODE", "Server");

        public override string ServerVersion => Interna?.ServerVersion ?? string.Empty;

        public override ConnectionState State => Interna?.State ?? ConnectionState.Closed;

        public override void Open()
        {
            if (State == ConnectionState.Open)
                return;

            Interna ??= CriarConexaoInterna();
            try
            {
                Interna.Open();
            }
            catch (Npgsql.PostgresException e) when (e.SqlState == "53300")
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
                Interna.Open();
            }

            // The HANA objects that PostgreSQL lacks are created once per database.
            if (BancosPreparados.TryAdd(Interna.DataSource + "/" + Interna.Database, true))
                ObjetosDoHana.Criar(Interna);
        }

        public override void Close() => Interna?.Close();

        public override void ChangeDatabase(string databaseName)
        {
            _partes["CURRENTSCHEMA"] = databaseName;
            if (State != ConnectionState.Open)
                return;

            using var comando = Interna.CreateCommand();
            comando.CommandText = "SET search_path TO " + CaminhoDeBusca();
            comando.ExecuteNonQuery();
        }

        public new HanaTransaction BeginTransaction() => (HanaTransaction)BeginDbTransaction(IsolationLevel.Unspecified);

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) =>
            new HanaTransaction(this, Interna.BeginTransaction(isolationLevel));

        public new HanaCommand CreateCommand() => new HanaCommand { Connection = this };

        protected override DbCommand CreateDbCommand() => CreateCommand();

        protected override void Dispose(bool disposing)
        {
            // Finalized unclosed (disposing false): the Npgsql connection is still there, and closing it
            // hands its server connection back to the pool.
            Interna?.Dispose();
            base.Dispose(disposing);
        }

        // CURRENTSCHEMA first, then public, where the HANA objects live.
        private string CaminhoDeBusca()
        {
            var esquema = Database;
            return string.IsNullOrEmpty(esquema) ? "public" : "\"" + esquema.Replace("\"", "\"\"") + "\", public";
        }

        private DbConnection CriarConexaoInterna()
        {
            var servidor = DataSource.Split(',')[0];
            var separador = servidor.LastIndexOf(':');
            var npgsql = new Npgsql.NpgsqlConnectionStringBuilder
            {
                Host = separador < 0 ? servidor : servidor.Substring(0, separador),
                Username = Parte("UID", "User Id", "UserName"),
                Password = Parte("PWD", "Password"),
                SearchPath = CaminhoDeBusca(),
                Enlist = false,
            };
            if (separador >= 0)
                npgsql.Port = int.Parse(servidor.Substring(separador + 1));
            var banco = Parte("DATABASENAME");
            if (!string.IsNullOrEmpty(banco))
                npgsql.Database = banco;
            if (int.TryParse(Parte("Max Pool Size"), out var maximo))
                npgsql.MaxPoolSize = maximo;
            return new Npgsql.NpgsqlConnection(npgsql.ConnectionString);
        }

        private string Parte(params string[] nomes)
        {
            foreach (var nome in nomes)
                if (_partes.TryGetValue(nome, out var valor) && valor != null)
                    return valor.ToString();
            return string.Empty;
        }
    }
}

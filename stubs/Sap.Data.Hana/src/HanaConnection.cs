// Stand-in for the SAP HANA ADO.NET client (Sap.Data.Hana): no HANA server can be reached from
// this machine, so a connection keeps its connection string and fails to open.
using System;
using System.Data;
using System.Data.Common;

namespace Sap.Data.Hana
{
    public sealed class HanaConnection : DbConnection
    {
        private readonly DbConnectionStringBuilder _partes = new DbConnectionStringBuilder();

        public HanaConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public override string ConnectionString
        {
            get => _partes.ConnectionString;
            set => _partes.ConnectionString = value ?? string.Empty;
        }

        public override string Database => Parte("CURRENTSCHEMA");

        public override string DataSource => Parte("serverNode");

        public override string ServerVersion => string.Empty;

        public override ConnectionState State => ConnectionState.Closed;

        public override void Open() =>
            throw new InvalidOperationException($"Nenhum servidor HANA está disponível em [{DataSource}].");

        public override void Close()
        {
        }

        public override void ChangeDatabase(string databaseName) => _partes["CURRENTSCHEMA"] = databaseName;

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => throw new InvalidOperationException("A conexão HANA não está aberta.");

        protected override DbCommand CreateDbCommand() => throw new InvalidOperationException("A conexão HANA não está aberta.");

        private string Parte(string nome) => _partes.TryGetValue(nome, out var valor) ? valor?.ToString() : string.Empty;
    }
}

// Stand-in for Sap.Data.Hana.HanaBulkCopy (linq2db's provider-specific bulk copy): writes each row
// of a reader into the destination table through an INSERT of its mapped columns.
using System;
using System.Data;
using System.Linq;

namespace Sap.Data.Hana
{
    public sealed class HanaBulkCopy : IDisposable
    {
        private readonly HanaConnection _conexao;
        private readonly HanaTransaction _transacao;

        /// <summary>
        /// The options argument is ignored here, and WriteToServer never reads BatchSize: each row
        /// goes to the server as its own INSERT, whereas the provider's HanaBulkCopy honours its
        /// options and sends rows in batches.
        /// </summary>
        public HanaBulkCopy(HanaConnection connection, HanaBulkCopyOptions options, HanaTransaction transaction)
        {
            _conexao = connection;
            _transacao = transaction;
        }

        public event HanaRowsCopiedEventHandler HanaRowsCopied;

        public int NotifyAfter { get; set; }

        public int BatchSize { get; set; }

        public int BulkCopyTimeout { get; set; } = 30;

        public string DestinationTableName { get; set; }

        public HanaBulkCopyColumnMappingCollection ColumnMappings { get; } = new HanaBulkCopyColumnMappingCollection();

        public void WriteToServer(IDataReader reader)
        {
            var mapas = ColumnMappings.Itens;
            var colunas = string.Join(", ", mapas.Select(m => m.DestinationColumn));
            var marcadores = string.Join(", ", mapas.Select(m => "?"));
            long linhas = 0;
            while (reader.Read())
            {
                using var comando = new HanaCommand($"INSERT INTO {DestinationTableName} ({colunas}) VALUES ({marcadores})", _conexao)
                {
                    Transaction = _transacao,
                    CommandTimeout = BulkCopyTimeout
                };
                foreach (var mapa in mapas)
                    comando.Parameters.Add(new HanaParameter(mapa.DestinationColumn, reader.GetValue(mapa.SourceOrdinal)));
                comando.ExecuteNonQuery();
                linhas++;

                if (NotifyAfter <= 0 || linhas % NotifyAfter != 0 || HanaRowsCopied == null)
                    continue;
                var argumentos = new HanaRowsCopiedEventArgs(linhas);
                HanaRowsCopied(this, argumentos);
                if (argumentos.Abort)
                    return;
            }
        }

        public void Dispose()
        {
        }
    }
}

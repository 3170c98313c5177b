// Stand-in for Sap.Data.Hana.HanaCommand: its HANA text is rewritten (TradutorDeSql) and run on the
// PostgreSQL connection behind its HanaConnection, with its parameters' values.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace Sap.Data.Hana
{
    public sealed class HanaCommand : DbCommand
    {
        private readonly HanaParameterCollection _parametros = new HanaParameterCollection();
        private string _texto = string.Empty;

        public HanaCommand()
        {
        }

        public HanaCommand(string commandText, HanaConnection connection)
        {
            CommandText = commandText;
            Connection = connection;
        }

        public override string CommandText
        {
            get => _texto;
            set => _texto = value ?? string.Empty;
        }

        public override int CommandTimeout { get; set; } = 30;

        public override CommandType CommandType { get; set; } = CommandType.Text;

        public override bool DesignTimeVisible { get; set; }

        public override UpdateRowSource UpdatedRowSource { get; set; }

        public new HanaConnection Connection { get; set; }

        public new HanaParameterCollection Parameters => _parametros;

        public new HanaTransaction Transaction { get; set; }

        protected override DbConnection DbConnection
        {
            get => Connection;
            set => Connection = (HanaConnection)value;
        }

        protected override DbParameterCollection DbParameterCollection => _parametros;

        protected override DbTransaction DbTransaction
        {
            get => Transaction;
            set => Transaction = (HanaTransaction)value;
        }

        /// <summary>
        /// Cancel does nothing in this stub, whereas the provider's HanaCommand asks the server to
        /// stop the running statement, so a query started here runs on to its end.
        /// </summary>
        public override void Cancel()
        {
        }

        public override int ExecuteNonQuery()
        {
            using var comando = CriarComandoInterno();
            return comando.ExecuteNonQuery();
        }

        public override object ExecuteScalar()
        {
            using var comando = CriarComandoInterno();
            return comando.ExecuteScalar();
        }

        public new HanaDataReader ExecuteReader() => (HanaDataReader)ExecuteDbDataReader(CommandBehavior.Default);

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            var comando = CriarComandoInterno();
            return new HanaDataReader(comando.ExecuteReader(behavior), comando);
        }

        /// <summary>
        /// Prepare does nothing here. The text is rewritten and sent again on every execution
        /// rather than prepared once on the server.
        /// </summary>
        public override void Prepare()
        {
        }

        protected override DbParameter CreateDbParameter() => new HanaParameter();

        private DbCommand CriarComandoInterno()
        {
            var usados = new List<HanaParameter>();
            var texto = CommandType == CommandType.StoredProcedure ? "CALL " + _texto + "(" + string.Join(", ", new string('?', _parametros.Count).ToCharArray()) + ")" : _texto;
            var comando = Connection.Interna.CreateCommand();
            comando.CommandText = TradutorDeSql.Traduzir(texto, _parametros, usados);
            comando.CommandTimeout = CommandTimeout;
            comando.Transaction = Transaction?.Interna;
            for (var i = 0; i < usados.Count; i++)
            {
                var parametro = comando.CreateParameter();
                parametro.ParameterName = "p" + i;
                parametro.Value = Valor(usados[i].Value);
                // HANA converts a string to the column's type (a number, a date); PostgreSQL does so
                // only for a value whose type it infers, as it does for a literal.
                if (parametro.Value is string && parametro is Npgsql.NpgsqlParameter npgsql)
                    npgsql.NpgsqlDbType = NpgsqlTypes.NpgsqlDbType.Unknown;
                comando.Parameters.Add(parametro);
            }
            return comando;
        }

        // Values that PostgreSQL keeps in another type than HANA: a Guid or a char is text there, a
        // BOOLEAN column is a SMALLINT (TradutorDeSql).
        private static object Valor(object valor) => valor switch
        {
            null => DBNull.Value,
            Guid guid => guid.ToString(),
            char caractere => caractere.ToString(),
            bool logico => (short)(logico ? 1 : 0),
            sbyte numero => (short)numero,
            ushort numero => (int)numero,
            uint numero => (long)numero,
            ulong numero => (decimal)numero,
            _ => valor
        };
    }
}

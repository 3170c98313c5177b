// Stand-in for Nampula.DI (the add-on framework's data layer, not served): SQL text with its
// values as parameters, "@pN" on SQL Server and positional "?" on HANA.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;

namespace Nampula.DI
{
    internal class SqlStatement
    {
        private readonly List<KeyValuePair<object, DbType?>> _values = new List<KeyValuePair<object, DbType?>>();

        public SqlStatement(string text = null)
        {
            Text = new StringBuilder(text ?? "");
        }

        public StringBuilder Text { get; }

        public SqlStatement Append(string text)
        {
            Text.Append(text);
            return this;
        }

        /// <summary>
        /// Appends the marker of a new parameter holding the value; enums go as their number.
        /// </summary>
        public SqlStatement AppendValue(object value, DbType? type = null)
        {
            if (value != null && value.GetType().IsEnum)
                value = Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType()));
            Text.Append(Connection.Instance.IsHana ? "?" : "@p" + _values.Count);
            _values.Add(new KeyValuePair<object, DbType?>(value, type));
            return this;
        }

        public static string Quote(string name) => "\"" + name.Replace("\"", "\"\"") + "\"";

        /// <summary>
        /// The table name, qualified by its database when one is given: "Db".."Table" on SQL Server,
        /// "Db"."Table" on HANA.
        /// </summary>
        public static string TableName(string dbName, string tableName)
        {
            if (string.IsNullOrEmpty(dbName)) return Quote(tableName);
            return Quote(dbName) + (Connection.Instance.IsHana ? "." : "..") + Quote(tableName);
        }

        public DbCommand CreateCommand(Connection connection)
        {
            var command = connection.OpenConnection().CreateCommand();
            command.Transaction = connection.Transaction;
            command.CommandText = Text.ToString();
            for (var i = 0; i < _values.Count; i++)
            {
                var parameter = command.CreateParameter();
                parameter.ParameterName = "@p" + i;
                if (_values[i].Value != null) parameter.DbType = _values[i].Value.Value;
                parameter.Value = _values[i].Key ?? DBNull.Value;
                command.Parameters.Add(parameter);
            }
            return command;
        }
    }
}

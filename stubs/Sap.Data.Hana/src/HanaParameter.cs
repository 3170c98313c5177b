// Stand-in for Sap.Data.Hana.HanaParameter: a named (":name") or positional ("?") parameter of a
// HanaCommand; its value is handed to PostgreSQL when the command runs.
using System.Data;
using System.Data.Common;

namespace Sap.Data.Hana
{
    public sealed class HanaParameter : DbParameter
    {
        private string _nome = string.Empty;

        public HanaParameter()
        {
        }

        public HanaParameter(string parameterName, object value)
        {
            ParameterName = parameterName;
            Value = value;
        }

        public HanaDbType HanaDbType { get; set; }

        public override DbType DbType { get; set; } = DbType.String;

        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;

        public override bool IsNullable { get; set; }

        public override string ParameterName
        {
            get => _nome;
            set => _nome = value ?? string.Empty;
        }

        public override string SourceColumn { get; set; } = string.Empty;

        public override bool SourceColumnNullMapping { get; set; }

        public override object Value { get; set; }

        public override int Size { get; set; }

        public override void ResetDbType() => DbType = DbType.String;

        // The name without the ':' or '@' that a caller may put before it.
        internal string Nome => _nome.TrimStart(':', '@').Trim('"');
    }
}

// Stand-in for Sap.Data.Hana.HanaDataReader: the rows PostgreSQL returns for a HanaCommand.
using System;
using System.Collections;
using System.Data.Common;

namespace Sap.Data.Hana
{
    public sealed class HanaDataReader : DbDataReader
    {
        private readonly DbDataReader _interno;
        private readonly DbCommand _comando;

        internal HanaDataReader(DbDataReader interno, DbCommand comando)
        {
            _interno = interno;
            _comando = comando;
        }

        public override object this[int ordinal] => _interno[ordinal];

        public override object this[string name] => _interno[name];

        public override int Depth => _interno.Depth;

        public override int FieldCount => _interno.FieldCount;

        public override bool HasRows => _interno.HasRows;

        public override bool IsClosed => _interno.IsClosed;

        public override int RecordsAffected => _interno.RecordsAffected;

        public override bool GetBoolean(int ordinal) => _interno.GetBoolean(ordinal);

        /// <summary>
        /// Here GetByte and the other numeric getters pass the column's value through Convert, so a
        /// text or other-width number still gives a result, where a provider's data reader throws
        /// InvalidCastException when the column's type differs.
        /// </summary>
        public override byte GetByte(int ordinal) => Convert.ToByte(_interno.GetValue(ordinal));

        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) => _interno.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);

        public override char GetChar(int ordinal) => _interno.GetChar(ordinal);

        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) => _interno.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);

        public override string GetDataTypeName(int ordinal) => _interno.GetDataTypeName(ordinal);

        public override DateTime GetDateTime(int ordinal) => _interno.GetDateTime(ordinal);

        public override decimal GetDecimal(int ordinal) => Convert.ToDecimal(_interno.GetValue(ordinal));

        public override double GetDouble(int ordinal) => Convert.ToDouble(_interno.GetValue(ordinal));

        public override IEnumerator GetEnumerator() => _interno.GetEnumerator();

        public override Type GetFieldType(int ordinal) => _interno.GetFieldType(ordinal);

        public override float GetFloat(int ordinal) => Convert.ToSingle(_interno.GetValue(ordinal));

        public override Guid GetGuid(int ordinal) => _interno.GetValue(ordinal) is string texto ? Guid.Parse(texto) : _interno.GetGuid(ordinal);

        public override short GetInt16(int ordinal) => Convert.ToInt16(_interno.GetValue(ordinal));

        public override int GetInt32(int ordinal) => Convert.ToInt32(_interno.GetValue(ordinal));

        public override long GetInt64(int ordinal) => Convert.ToInt64(_interno.GetValue(ordinal));

        public override System.Data.DataTable GetSchemaTable() => _interno.GetSchemaTable();

        public override string GetName(int ordinal) => _interno.GetName(ordinal);

        public override int GetOrdinal(string name) => _interno.GetOrdinal(name);

        public override string GetString(int ordinal) => _interno.GetValue(ordinal) is string texto ? texto : Convert.ToString(_interno.GetValue(ordinal));

        public override object GetValue(int ordinal) => _interno.GetValue(ordinal);

        public override int GetValues(object[] values) => _interno.GetValues(values);

        public override bool IsDBNull(int ordinal) => _interno.IsDBNull(ordinal);

        public override bool NextResult() => _interno.NextResult();

        public override bool Read() => _interno.Read();

        public override void Close() => _interno.Close();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _interno.Dispose();
                _comando.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

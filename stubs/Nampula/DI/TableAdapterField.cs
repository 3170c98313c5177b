// Stand-in for Nampula.DI (the add-on framework's data layer, not served): one column of a
// table adapter and its value in the current record.
using System;
using System.Data;
using System.Globalization;

namespace Nampula.DI
{
    public class TableAdapterField
    {
        private object _value;

        public TableAdapterField(string name, string description, DbType type, int size = 0, object defaultValue = null,
            bool isKey = false, bool isIdentity = false)
        {
            Name = name;
            Description = description;
            Type = type;
            Size = size;
            IsKey = isKey;
            IsIdentity = isIdentity;
            _value = defaultValue;
        }

        /// <summary>
        /// A text column of the given length.
        /// </summary>
        public TableAdapterField(string name, string description, int strLenght)
            : this(name, description, DbType.String, strLenght)
        {
        }

        public string Name { get; }

        public string Description { get; }

        public DbType Type { get; }

        public int Size { get; }

        public bool IsKey { get; }

        /// <summary>
        /// The database numbers the column on insert.
        /// </summary>
        public bool IsIdentity { get; }

        /// <summary>
        /// The record the field belongs to, told of every change so it is saved.
        /// </summary>
        internal TableAdapter Owner { get; set; }

        public object Value
        {
            get => _value;
            set
            {
                _value = value;
                Owner?.MarkUpdated();
            }
        }

        /// <summary>
        /// Sets the value as read from the database, without marking the record changed.
        /// </summary>
        internal void Load(object value)
        {
            _value = value is DBNull ? null : value;
        }

        public int GetInt32() => _value == null ? 0 : Convert.ToInt32(_value, CultureInfo.InvariantCulture);

        public decimal GetDecimal() => _value == null ? 0m : Convert.ToDecimal(_value, CultureInfo.InvariantCulture);

        public string GetString() => _value == null ? null : Convert.ToString(_value, CultureInfo.InvariantCulture);

        public DateTime GetDateTime() => _value == null ? DateTime.MinValue : Convert.ToDateTime(_value, CultureInfo.InvariantCulture);

        /// <summary>
        /// True for true, a non-zero number, or "Y"/"1"/"true" as text.
        /// </summary>
        public bool GetBoolean()
        {
            switch (_value)
            {
                case null: return false;
                case bool b: return b;
                case string s: return s == "Y" || s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase);
                default: return Convert.ToDecimal(_value, CultureInfo.InvariantCulture) != 0;
            }
        }

        public bool GetBool() => GetBoolean();
    }
}

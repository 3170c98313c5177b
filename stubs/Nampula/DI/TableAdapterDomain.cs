// Stand-in for Nampula.DI (the add-on framework's data layer, not served): a lookup table of an
// enum's values (ID) and their descriptions, seeded with its initial values.
using System;
using System.Data;

namespace Nampula.DI
{
    public class TableAdapterDomain<T> : TableAdapter where T : struct
    {
        private readonly TableAdapterField m_ID = new TableAdapterField("ID", "Código", DbType.Int32, 11, 0, true, false);
        private readonly TableAdapterField m_Description = new TableAdapterField("Description", "Descrição", 100);

        public TableAdapterDomain(string tableName) : base(tableName, false)
        {
            InicialValue = true;
        }

        public T ID
        {
            get => (T)Enum.ToObject(typeof(T), m_ID.GetInt32());
            set => m_ID.Value = Convert.ToInt32(value);
        }

        public string Description
        {
            get => m_Description.GetString();
            set => m_Description.Value = value;
        }
    }
}

// Stand-in for Nampula.DI.B1 (the add-on framework's SAP Business One tables, not served): a bank
// of the SAP banks table (ODSC).
using System.Data;

namespace Nampula.DI.B1.Banks
{
    public class Bank : TableAdapter
    {
        private readonly TableAdapterField m_AbsEntry = new TableAdapterField("AbsEntry", "Código", DbType.Int32, 11, 0, true, false);
        private readonly TableAdapterField m_BankCode = new TableAdapterField("BankCode", "Código do Banco", 30);
        private readonly TableAdapterField m_BankName = new TableAdapterField("BankName", "Nome do Banco", 250);

        public Bank() : base("ODSC", false)
        {
        }

        public int AbsEntry
        {
            get => m_AbsEntry.GetInt32();
            set => m_AbsEntry.Value = value;
        }

        public string BankCode
        {
            get => m_BankCode.GetString();
            set => m_BankCode.Value = value;
        }

        public string BankName
        {
            get => m_BankName.GetString();
            set => m_BankName.Value = value;
        }
    }
}

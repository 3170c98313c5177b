// Stand-in for Nampula.DI.B1 (the add-on framework's SAP Business One tables, not served): an
// account of a company's chart of accounts (OACT).
namespace Nampula.DI.B1.ChartOfAccounts
{
    public class ChartOfAccount : TableAdapter
    {
        public struct FieldsName
        {
            public static readonly string AcctCode = "AcctCode";
            public static readonly string AcctName = "AcctName";
            public static readonly string Postable = "Postable";
        }

        private readonly TableAdapterField m_AcctCode = new TableAdapterField(FieldsName.AcctCode, "Conta", System.Data.DbType.String, 15, null, true, false);
        private readonly TableAdapterField m_AcctName = new TableAdapterField(FieldsName.AcctName, "Nome da Conta", 100);
        private readonly TableAdapterField m_Postable = new TableAdapterField(FieldsName.Postable, "Conta Analítica", 1);

        public ChartOfAccount(string companyDb) : base("OACT", false)
        {
            DBName = companyDb;
        }
    }
}

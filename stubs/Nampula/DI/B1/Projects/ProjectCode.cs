// Stand-in for Nampula.DI.B1 (the add-on framework's SAP Business One tables, not served): a
// project of a company (OPRJ).
namespace Nampula.DI.B1.Projects
{
    public class ProjectCode : TableAdapter
    {
        public struct FieldsName
        {
            public static readonly string PrjCode = "PrjCode";
            public static readonly string PrjName = "PrjName";
            public static readonly string Active = "Active";
        }

        private readonly TableAdapterField m_PrjCode = new TableAdapterField(FieldsName.PrjCode, "Projeto", System.Data.DbType.String, 20, null, true, false);
        private readonly TableAdapterField m_PrjName = new TableAdapterField(FieldsName.PrjName, "Nome do Projeto", 100);
        private readonly TableAdapterField m_Active = new TableAdapterField(FieldsName.Active, "Ativo", 1);

        public ProjectCode(string companyDb) : base("OPRJ", false)
        {
            DBName = companyDb;
        }
    }
}

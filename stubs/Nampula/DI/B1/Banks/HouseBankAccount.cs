// Stand-in for Nampula.DI.B1 (the add-on framework's SAP Business One tables, not served): the
// column names of a company's house bank accounts (DSC1).
namespace Nampula.DI.B1.Banks
{
    public class HouseBankAccount
    {
        public struct FieldsName
        {
            public static readonly string Country = "Country";
            public static readonly string BranchChk = "BranchChk";
            public static readonly string AccountChk = "AccountChk";
        }
    }
}

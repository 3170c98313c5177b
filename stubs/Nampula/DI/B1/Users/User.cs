// Stand-in for Nampula.DI.B1 (the add-on framework's SAP Business One tables, not served): a user
// of a company (OUSR).
using System.Data;

namespace Nampula.DI.B1.Users
{
    public class User : TableAdapter
    {
        public struct FieldsName
        {
            public static readonly string UserId = "USERID";
            public static readonly string UserCode = "USER_CODE";
            public static readonly string UserName = "U_NAME";
        }

        private readonly TableAdapterField m_UserId = new TableAdapterField(FieldsName.UserId, "Código", DbType.Int32, 11, 0, true, false);
        private readonly TableAdapterField m_UserCode = new TableAdapterField(FieldsName.UserCode, "Usuário", 25);
        private readonly TableAdapterField m_UserName = new TableAdapterField(FieldsName.UserName, "Nome", 155);

        public User() : base("OUSR", false)
        {
        }
    }
}

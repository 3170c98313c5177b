// Stand-in for Nampula.DI.B1 (the add-on framework's SAP Business One tables, not served): reads
// of a company's SAP tables.
using System.Linq;
using Nampula.DI.B1.Users;

namespace Nampula.DI.B1.Helpers
{
    public static class B1Helper
    {
        /// <summary>
        /// The company's user with that user code, or null.
        /// </summary>
        public static User GetUser(string userName, string companyDb)
        {
            var user = new User { DBName = companyDb };
            var query = new TableQuery(user, false);
            query.Where.Add(new QueryParam(user.Collumns[User.FieldsName.UserCode], userName));
            return user.FillCollection<User>(query).FirstOrDefault();
        }
    }
}

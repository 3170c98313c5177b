/*
 * Manages user fields: check whether a column exists on a table, then add, update or delete
 * UserField definitions.
 */
namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO
{
    public interface IUserFieldRepository
    {
        bool ColumnExists(string tableName, string userFieldName);

        void Add(UserField userField);
        void Delete(UserField userField);

        void Update(UserField userField);
    }
}

/*
 * Checks, adds and deletes SAP user tables by name or by UserTable definition.
 */
namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO
{
    public interface ITableUserRepository
    {
        bool TableExists(string tableName);
        void AddTable(UserTable userField);
        void DeleteTable(string tableName);
    }
}

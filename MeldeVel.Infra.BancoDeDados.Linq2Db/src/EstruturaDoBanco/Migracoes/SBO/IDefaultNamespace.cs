/*
 * Exposes a base table name and a field name as read-only strings.
 */
namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO
{
    public interface IDefaultNamespace
    {
        string TableNameBase { get; }
        string FieldName { get; }

    }
}

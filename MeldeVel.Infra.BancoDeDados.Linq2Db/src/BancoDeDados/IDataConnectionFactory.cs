/*
 * Abstracts creating a DataConnection, optionally for a named database.
 */
namespace MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados
{
    public interface IDataConnectionFactory
    {
        DataConnection Crie(string bancoDeDados = "");
    }
}

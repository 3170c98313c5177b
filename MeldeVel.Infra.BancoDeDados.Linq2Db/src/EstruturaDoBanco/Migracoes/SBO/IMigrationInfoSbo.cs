/*
 * Describes one SBO migration: its version number, description, migration instance and a name.
 */
namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO
{
    public interface IMigrationInfoSbo
    {
        long Version { get; }
        string Description { get; }
        IMigrationSbo Migration { get; }

        string GetName();
    }
}

/*
 * Holds the SBO migration version record. LoadVersionInfo takes the runner, VersionInfo exposes
 * applied versions, and UpdateVersionInfo records a version with a string.
 */
namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO
{
    public interface IVersionLoaderSbo
    {
        bool AlreadyCreatedVersionTable { get; }
        void LoadVersionInfo(IMigrationRunnerSbo migrationRunner);
        IVersionInfoSbo VersionInfo { get; }

        void UpdateVersionInfo(long version, string s);
    }
}

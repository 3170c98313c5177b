/*
 * Loads SBO migrations from a settable Assembly into a list sorted by their long version.
 */
using System.Collections.Generic;
using System.Reflection;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO
{
    public interface IMigrationInformationLoaderSbo
    {
        SortedList<long, IMigrationInfoSbo> LoadMigrations();
        Assembly Assembly { get; set; }

    }
}

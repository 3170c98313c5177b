/*
 * Reads all VersionRow records and appends new ones.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO
{
    public interface IVersionRepositorySbo
    {
        List<VersionRow> GetAll();
        void Add(VersionRow versionRow);
    }
}

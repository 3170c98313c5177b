/*
 * Points FluentMigrator's applied-version table and its unique index at names passed through the
 * shared table-prefix helper. The table is based on "Version" and the index on the default index
 * name.
 */
using FluentMigrator.Runner.VersionTableInfo;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [VersionTableMetaData]
    public class VersionTable : DefaultVersionTableMetaData
    {
        public override string TableName => ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("Version");

        public override string UniqueIndexName => ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela(base.UniqueIndexName);
    }
}

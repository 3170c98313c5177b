/*
 * Tells FluentMigrator which table records applied billing migrations. The table and unique index
 * names are passed through PrefixoDaMigrationCobranca rather than using the defaults.
 */
using FluentMigrator.Runner.VersionTableInfo;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[VersionTableMetaData]
public class VersionTableCobranca : DefaultVersionTableMetaData
{
    public override string TableName => ExtencoesParaObjetosDoBancoDeDados.PrefixoDaMigrationCobranca("Version");
    public override string UniqueIndexName => ExtencoesParaObjetosDoBancoDeDados.PrefixoDaMigrationCobranca("UC_Version");
}

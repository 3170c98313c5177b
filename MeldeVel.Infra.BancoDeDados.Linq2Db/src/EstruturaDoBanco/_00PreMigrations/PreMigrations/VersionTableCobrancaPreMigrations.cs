/*
 * Gives the pre-migrations their own FluentMigrator version table and unique index, named through
 * PrefixoDaMigrationCobranca, so their applied versions are recorded apart from the default
 * version table.
 */
using FluentMigrator.Runner.VersionTableInfo;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

[VersionTableMetaData]
public class VersionTableCobrancaPreMigrations : DefaultVersionTableMetaData
{
    public override string TableName => ExtencoesParaObjetosDoBancoDeDados.PrefixoDaMigrationCobranca("Version");
    public override string UniqueIndexName => ExtencoesParaObjetosDoBancoDeDados.PrefixoDaMigrationCobranca("UC_Version");
}

/*
 * Version-table metadata for the test migrations. It passes the default table name and the default
 * unique index name through PrefixoDeTabela.
 */
using FluentMigrator.Runner.VersionTableInfo;

using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes;

[VersionTableMetaData]
public class VersionTableDeTeste : DefaultVersionTableMetaData
{
  public override string TableName => PrefixoDeTabela("Version");

  public override string UniqueIndexName => PrefixoDeTabela(base.UniqueIndexName);
}

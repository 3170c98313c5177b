/*
 * Builds the AdministracaoCreditoScoreAtividade table under the billing prefix, keyed by an
 * identity Codigo, and drops it on rollback. Both directions check whether the table exists first,
 * so each one can run against a database in either state.
 */
using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

/// <summary>
/// Creates the credit-score economic activity table on a fresh database, with the columns of its entity (no migration
/// creates it).
/// </summary>
[Migration(20261213220036, "Criação da tabela IV_IB_AdministracaoCreditoScoreAtividade")]
public class _20261213220036_Criacao_da_Tabela_AdministracaoCreditoScoreAtividade : Migration
{
    /// <summary>
    /// The prefixed name is computed once per migration instance and shared by Up and Down.
    /// </summary>
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("AdministracaoCreditoScoreAtividade");

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        Create.Table(_nomeDaTabela)
            .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Codigo").Identity().NotNullable()
            .WithColumn("ScoreCodigo").AsInt32().Nullable()
            .WithColumn("Cnae").AsString(254).Nullable()
            .WithColumn("Principal").AsBoolean().Nullable()
            .WithColumn("Descricao").AsString(254).Nullable()
            .WithColumn("Grupo").AsString(254).Nullable();
    }

    public override void Down()
    {
        // Skipping the drop when the table is absent lets a rollback finish on a database where
        // the table was never created.
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}

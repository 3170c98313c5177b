/*
 * Adds the credit-score address table when absent and drops it on rollback when present. Each row
 * is keyed by a generated Codigo and linked to a score only through the ScoreCodigo integer
 * column.
 */
using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

/// <summary>
/// Creates the credit-score address table on a fresh database, with the columns of its entity but
/// Responsavel, which a later migration adds.
/// </summary>
[Migration(20260115160016, "Criação da tabela IV_IB_AdministracaoCreditoScoreEndereco")]
public class _20260115160016_Criacao_da_Tabela_AdministracaoCreditoScoreEndereco : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("AdministracaoCreditoScoreEndereco");

    public override void Up()
    {
        // The live schema lookup lets Up be rerun without a duplicate-table error.
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        Create.Table(_nomeDaTabela)
            .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Codigo").Identity().NotNullable()
            .WithColumn("ScoreCodigo").AsInt32().Nullable()
            .WithColumn("TipoLogradouro").AsString(50).Nullable()
            .WithColumn("Logradouro").AsString(200).Nullable()
            .WithColumn("Numero").AsString(20).Nullable()
            .WithColumn("Complemento").AsString(100).Nullable()
            .WithColumn("Bairro").AsString(100).Nullable()
            .WithColumn("Cidade").AsString(100).Nullable()
            .WithColumn("Uf").AsString(10).Nullable()
            .WithColumn("Cep").AsString(10).Nullable()
            .WithColumn("Latitude").AsString(50).Nullable()
            .WithColumn("Longitude").AsString(50).Nullable();
    }

    public override void Down()
    {
        // Nothing happens when the table is missing, so a repeated rollback does not fail.
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}

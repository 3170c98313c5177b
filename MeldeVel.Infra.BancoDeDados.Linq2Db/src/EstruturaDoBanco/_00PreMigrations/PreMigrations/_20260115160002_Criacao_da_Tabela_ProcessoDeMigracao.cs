/*
 * Adds the migration-process table, keyed by a generated Codigo, when it is absent, and drops it
 * on rollback when present. The guard in Up lets it run on a database that already has the table,
 * with no error and no change.
 */
using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

/// <summary>
/// Creates the migration-process table on a fresh database, with the columns of its entity but
/// BaixarBoletoSap, which a later migration adds.
/// </summary>
[Migration(20260115160002, "Criação da tabela IV_IB_ProcessoDeMigracao")]
public class _20260115160002_Criacao_da_Tabela_ProcessoDeMigracao : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("ProcessoDeMigracao");

    public override void Up()
    {
        // If the table exists with other columns, they are left as found; nothing here reconciles
        // them.
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        Create.Table(_nomeDaTabela)
            .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Codigo").Identity().NotNullable()
            .WithColumn("Origem").AsInt32().Nullable()
            .WithColumn("Processo").AsString(100).Nullable()
            .WithColumn("Descricao").AsString(254).Nullable()
            .WithColumn("ContaContabil").AsString(50).Nullable()
            .WithColumn("ContaContabilDescricao").AsString(100).Nullable()
            .WithColumn("SituacaoBoleto").AsInt32().Nullable()
            .WithColumn("ImportarCarteiraB1Bank").AsBoolean().Nullable();
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}

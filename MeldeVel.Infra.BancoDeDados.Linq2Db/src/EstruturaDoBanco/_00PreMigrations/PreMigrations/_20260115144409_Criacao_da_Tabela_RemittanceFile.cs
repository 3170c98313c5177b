/*
 * Creates the RemittanceFile table with an identity integer primary key Id and three nullable
 * integer columns, or, when the table already exists, adds whichever of those columns the helper
 * hands back a builder for. Down drops the table whenever it exists, so both directions can run
 * against a database in either state.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

/// <summary>
/// FluentMigrator applies migrations in ascending version order, so this one runs just before the
/// RemittanceBillOfExchange migration, whose version is one higher.
/// </summary>
[Migration(20260115144409, "Criação da tabela IV_IB_RemittanceFile")]
public class _20260115144409_Criacao_da_Tabela_RemittanceFile : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("RemittanceFile");

    public override void Up()
    {
        var tabelaExiste = Schema.Table(_nomeDaTabela).Exists();

        if (tabelaExiste)
        {
            // When CriarCampoSeNaoExiste returns null, the ?. skips the whole chain, so that
            // column keeps its current type, nullability and key.
            ExtencoesParaMigration
                .CriarCampoSeNaoExiste(this, _nomeDaTabela, "Id")?
                .AsInt32()
                .PrimaryKey("PK_" + _nomeDaTabela + "_Id")
                .Identity()
                .NotNullable();

            ExtencoesParaMigration
                .CriarCampoSeNaoExiste(this, _nomeDaTabela, "RemittanceId")?
                .AsInt32()
                .Nullable();

            ExtencoesParaMigration
                .CriarCampoSeNaoExiste(this, _nomeDaTabela, "ArchiveId")?
                .AsInt32()
                .Nullable();

            ExtencoesParaMigration
                .CriarCampoSeNaoExiste(this, _nomeDaTabela, "ModeId")?
                .AsInt32()
                .Nullable();
        }
        else
        {
            Create.Table(_nomeDaTabela)
                .WithColumn("Id").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Id").Identity().NotNullable()
                .WithColumn("RemittanceId").AsInt32().Nullable()
                .WithColumn("ArchiveId").AsInt32().Nullable()
                .WithColumn("ModeId").AsInt32().Nullable();
        }
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
        {
            Delete.Table(_nomeDaTabela);
        }
    }
}

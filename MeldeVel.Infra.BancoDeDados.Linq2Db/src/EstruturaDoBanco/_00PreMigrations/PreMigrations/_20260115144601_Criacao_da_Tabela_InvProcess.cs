/*
 * Creates the prefixed InvProcess table, or completes it if it already exists. Its rows hold an
 * identity integer key BatchId plus nullable CompanyId, DocType, DocEntry, CreateDate, KeyNfe,
 * StatusId, IsManual and IsCanceled columns. If the table exists, Up passes each column name to a
 * helper and chains the definition onto the builder it returns. Otherwise a single Create.Table
 * expression declares all nine columns. Both branches repeat the same types and nullability, so a
 * new or changed column must be edited in both to stay consistent. Down drops the table only when
 * it exists.
 */
using FluentMigrator;
using FluentMigrator.Runner.Generators.Hana;
using FluentMigrator.Runner.Generators.SqlServer;
using System.Data.Common;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using B1SLayer;
using TipoBancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ConstantesDoBancoDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

[Migration(20260115144601, "Criação da tabela IV_IB_InvProcess")]
public class _20260115144601_Criacao_da_Tabela_InvProcess : Migration
{
    /// <summary>
    /// The name comes from PrefixoDeTabela("InvProcess"), and Up and Down share it.
    /// </summary>
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("InvProcess");

    public override void Up()
    {
        // The existence check runs once here, and the stored result chooses between the two
        // branches.
        var tabelaExiste = Schema.Table(_nomeDaTabela).Exists();

        if (tabelaExiste)
        {
            // Each ?. skips its chain when the helper returns null. BatchId is declared as an
            // identity primary key named PK_<table>_BatchId.
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "BatchId")?
                .AsInt32().PrimaryKey($"PK_{_nomeDaTabela}_BatchId").Identity().NotNullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "CompanyId")?
                .AsInt32().Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "DocType")?
                .AsInt32().Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "DocEntry")?
                .AsInt32().Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "CreateDate")?
                .AsDateTime().Nullable();
            // KeyNfe is limited to 200 characters, and the create branch below uses the same
            // length.
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "KeyNfe")?
                .AsString(200).Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "StatusId")?
                .AsInt32().Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "IsManual")?
                .AsBoolean().Nullable();
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "IsCanceled")?
                .AsBoolean().Nullable();
        }
        else
        {
            // This fluent chain declares all columns in one table creation, with BatchId as the
            // only non-nullable column.
            Create.Table(_nomeDaTabela)
                .WithColumn("BatchId").AsInt32().PrimaryKey($"PK_{_nomeDaTabela}_BatchId").Identity().NotNullable()
                .WithColumn("CompanyId").AsInt32().Nullable()
                .WithColumn("DocType").AsInt32().Nullable()
                .WithColumn("DocEntry").AsInt32().Nullable()
                .WithColumn("CreateDate").AsDateTime().Nullable()
                .WithColumn("KeyNfe").AsString(200).Nullable()
                .WithColumn("StatusId").AsInt32().Nullable()
                .WithColumn("IsManual").AsBoolean().Nullable()
                .WithColumn("IsCanceled").AsBoolean().Nullable();
        }
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
        {
            // If the table is missing, rollback does nothing.
            Delete.Table(_nomeDaTabela);
        }
    }
}

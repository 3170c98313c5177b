/*
 * Defines FluentMigrator migration 71, which builds the OBNK table in the test database; Up
 * creates it with a two-column primary key only if it is absent, and Down drops it.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;


[Migration(71)]
public class _071_OBNK_Criacao_de_Tabela : Migration
{
    private readonly string _nomeDaTabela = "OBNK";

    public override void Up()
    {
        // The early return means rerunning Up against a database that already has OBNK leaves its
        // columns and rows unchanged.
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        // Both AcctCode and Sequence are marked as primary key, forming one composite key, so each
        // row is unique per pair of values.
        Create.Table(_nomeDaTabela)
            .WithColumn("AcctCode").AsString(15).NotNullable().PrimaryKey()
            .WithColumn("Sequence").AsInt32().NotNullable().PrimaryKey()
            .WithColumn("AcctName").AsString(100).Nullable()
            .WithColumn("Ref").AsString(27).Nullable()
            .WithColumn("DueDate").AsDateTime().Nullable()
            .WithColumn("Memo").AsString(254).Nullable()
            .WithColumn("DebAmount").AsDouble().Nullable()
            .WithColumn("CredAmnt").AsDouble().Nullable()
            .WithColumn("BankMatch").AsInt32().Nullable()
            .WithColumn("ExternCode").AsString(50).Nullable()
            .WithColumn("StatemNo").AsInt32().Nullable()
            .WithColumn("DocNum").AsString(30).Nullable()
            .WithColumn("ObjCrtType").AsInt32().Nullable()
            .WithColumn("CardCode").AsString(15).Nullable()
            .WithColumn("CardName").AsString(100).Nullable()
            .WithColumn("DocNumType").AsString(1).Nullable()
            .WithColumn("VisOrder").AsInt32().Nullable();
    }

    public override void Down()
    {
        // Drops the table even when Up skipped creation because OBNK already existed.
        Delete.Table(_nomeDaTabela);
    }
}

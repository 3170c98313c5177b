/*
 * Defines the FluentMigrator migration, version 20260101001500, that creates the OJDT test table
 * on Up and drops it on Down. Each direction is guarded by an existence check, so repeated runs do
 * nothing.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

[Migration(20260101001500)]
public class _20260101001500_OJDT_Criacao_de_Tabela : FluentMigrator.Migration
{
    private readonly string _nomeDaTabelaDoSap = "OJDT";

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabelaDoSap).Exists()) return;

        // TransId is the only NOT NULL column, and no key is defined. TransRate and TransCurr give
        // no precision or length, so the provider's defaults apply.
        Create.Table(_nomeDaTabelaDoSap)
            .WithColumn("TransId").AsInt32().NotNullable()
            .WithColumn("BtfStatus").AsString(1).Nullable()
            .WithColumn("TransType").AsString(20).Nullable()
            .WithColumn("BaseRef").AsString(11).Nullable()
            .WithColumn("RefDate").AsDateTime().Nullable()
            .WithColumn("Memo").AsString(50).Nullable()
            .WithColumn("CreatedBy").AsInt32().Nullable()
            .WithColumn("LocTotal").AsDouble().Nullable()
            .WithColumn("FcTotal").AsDouble().Nullable()
            .WithColumn("SysTotal").AsDouble().Nullable()
            .WithColumn("DueDate").AsDateTime().Nullable()
            .WithColumn("TaxDate").AsDateTime().Nullable()
            .WithColumn("VersionNum").AsInt64().Nullable()
            .WithColumn("TransRate").AsDecimal().Nullable()
            .WithColumn("TransCurr").AsString().Nullable();

    }

    /// <summary>
    /// Down drops the table whenever it exists, even one that Up left untouched because it was
    /// already there.
    /// </summary>
    public override void Down()
    {
        if (!Schema.Table(_nomeDaTabelaDoSap).Exists()) return;

        Delete.Table(_nomeDaTabelaDoSap);
    }
}

/*
 * Migration 20260101002600 creates OITR, keyed by the integer ReconNum, with 27 other columns that
 * may all be null. Up returns early when the table already exists, and Down returns early when it
 * is missing.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

[Migration(20260101002600)]
public class _20260101002600_OITR_Criacao_de_Tabela : Migration
{
    private readonly string NomeDaTabela = "OITR";

    public override void Up()
    {
        if (Schema.Table(NomeDaTabela).Exists())
            return;

        Create.Table(NomeDaTabela)
            .WithColumn("ReconNum").AsInt32().PrimaryKey()
            .WithColumn("IsCard").AsBoolean().Nullable()
            .WithColumn("ReconType").AsString(2).Nullable()
            .WithColumn("ReconDate").AsDateTime().Nullable()
            .WithColumn("Total").AsDouble().Nullable()
            .WithColumn("Phone2").AsString(20).Nullable()
            .WithColumn("ReconCurr").AsString(3).Nullable()
            .WithColumn("Canceled").AsBoolean().Nullable()
            .WithColumn("CancelAbs").AsInt32().Nullable()
            .WithColumn("IsSystem").AsBoolean().Nullable()
            .WithColumn("InitObjTyp").AsString(20).Nullable()
            .WithColumn("InitObjAbs").AsInt32().Nullable()
            .WithColumn("CreateDate").AsDateTime().Nullable()
            .WithColumn("CreateTime").AsDateTime().Nullable()
            .WithColumn("DataSource").AsBoolean().Nullable()
            .WithColumn("UserSign").AsInt32().Nullable()
            .WithColumn("IsMultiBP").AsBoolean().Nullable()
            .WithColumn("VersionNum").AsString(13).Nullable()
            .WithColumn("OldMatNum").AsInt32().Nullable()
            .WithColumn("ReconJEId").AsInt32().Nullable()
            .WithColumn("BuildDesc").AsString(50).Nullable()
            .WithColumn("BPLId").AsInt32().Nullable()
            .WithColumn("BPLName").AsString(100).Nullable()
            .WithColumn("VATRegNum").AsString(32).Nullable()
            .WithColumn("IsElectr").AsBoolean().Nullable()
            .WithColumn("CreateTS").AsInt32().Nullable()
            .WithColumn("UpdateTS").AsInt32().Nullable()
            .WithColumn("ObjType").AsString(20).Nullable();
    }

    public override void Down()
    {
        if (Schema.Table(NomeDaTabela).Exists() is false)
            return;

        Delete.Table(NomeDaTabela);
    }
}

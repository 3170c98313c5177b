/*
 * Creates the ODPS table with an integer DeposId primary key and all other columns nullable. Up
 * and Down both check first whether the table exists, so running Up where ODPS is already present
 * changes nothing, and Down where it is absent does nothing.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

/// <summary>
/// FluentMigrator orders migrations and records which have run by this number, so it must not
/// repeat among the project's migrations.
/// </summary>
[Migration(20260918171701)]
public class _20260918171701_ODPS_Criacao_de_Tabela : Migration
{
    private readonly string _nomeDaTabela = "ODPS";

    public override void Up()
    {
        // An existing ODPS is kept as it is, even if its columns differ from the ones defined
        // below.
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        // https://help.sap.com/saphelp_sbo100/helpdata/en/eb/0ae2f415f541c691b9c98282358d33/content.htm?no_cache=true
        Create.Table(_nomeDaTabela)
            .WithColumn("DeposId").AsInt32().PrimaryKey()
            .WithColumn("DeposType").AsString(1).Nullable()
            .WithColumn("DeposNum").AsInt32().Nullable()
            .WithColumn("DeposDate").AsDateTime().Nullable()
            .WithColumn("BanckAcct").AsString(15).Nullable()
            .WithColumn("Memo").AsString(254).Nullable()
            .WithColumn("TransAbs").AsInt32().Nullable()
            .WithColumn("ComissAct").AsString(15).Nullable()
            .WithColumn("Comission").AsDecimal(19, 6).Nullable()
            .WithColumn("ComissDate").AsDateTime().Nullable()
            .WithColumn("BPLId").AsInt32().Nullable()
            .WithColumn("OcrCode").AsString(8).Nullable()
            .WithColumn("OcrCode2").AsString(8).Nullable()
            .WithColumn("OcrCode3").AsString(8).Nullable()
            .WithColumn("OcrCode4").AsString(8).Nullable()
            .WithColumn("OcrCode5").AsString(8).Nullable();
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}

/*
 * Creates the CUFD table with its columns and composite primary key when it is missing, and drops
 * it on rollback. Up and Down both check whether the table exists first, so repeating either one
 * does not fail on that account.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

/// <summary>
/// FluentMigrator runs migrations in ascending order of this number on Up and in reverse on Down.
/// </summary>
[Migration(2026_01_01_0012_00)]
public class _20260101001200_CUFD_Criacao_de_Tabela : Migration
{
    private readonly string _nomeDaTabelaDoSap = "CUFD";
    
    public override void Up()
    {
        // An existing table is left as it stands, even if its columns differ from those below.
        if (Schema.Table(_nomeDaTabelaDoSap).Exists())
            return;

        Create.Table(_nomeDaTabelaDoSap)
            .WithColumn("TableID").AsString(20).NotNullable()
            .WithColumn("FieldID").AsInt16().NotNullable()
            .WithColumn("AliasID").AsString(18)
            .WithColumn("Descr").AsString(30)
            .WithColumn("TypeID").AsString(1)
            .WithColumn("EditType").AsString(1)
            .WithColumn("SizeID").AsInt16()
            .WithColumn("EditSize").AsInt16()
            .WithColumn("Dflt").AsString(254)
            .WithColumn("NotNull").AsString(1)
            .WithColumn("IndexID").AsString(1)
            .WithColumn("RTable").AsString(20)
            .WithColumn("RField").AsInt16()
            .WithColumn("Action").AsString(1)
            .WithColumn("Sys").AsString(1)
            .WithColumn("DfltDate").AsDateTime()
            .WithColumn("RelUDO").AsString(20)
            .WithColumn("ValidRule").AsString(254);

        // The key is TableID, FieldID and AliasID.
        Create.PrimaryKey().OnTable(_nomeDaTabelaDoSap)
            .Columns(new[] { "TableID", "FieldID", "AliasID" });
    }

    public override void Down()
    {
        // Down drops the table even when Up found it already present and created nothing.
        if (!Schema.Table(_nomeDaTabelaDoSap).Exists())
            return;

        Delete.Table(_nomeDaTabelaDoSap);
    }
}

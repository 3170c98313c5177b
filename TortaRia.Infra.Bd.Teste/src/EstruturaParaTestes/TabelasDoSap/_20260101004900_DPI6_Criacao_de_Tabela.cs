/*
 * Creates table DPI6 keyed jointly on DocEntry, ObjType and InstlmntID, with a nullable DueDate;
 * Down drops it.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

/// <summary>
/// The version number fixes this migration's run order among the others and is what FluentMigrator
/// records once it has been applied.
/// </summary>
[Migration(20260101004900)]
public class _20260101004900_DPI6_Criacao_de_Tabela : Migration
{
    private readonly string _nomeDaTabela = "DPI6";

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        Create.Table(_nomeDaTabela)
            .WithColumn("DocEntry").AsInt32().PrimaryKey()
            .WithColumn("ObjType").AsInt32().PrimaryKey()
            .WithColumn("InstlmntID").AsInt32().PrimaryKey()
            .WithColumn("DueDate").AsDateTime().Nullable();
    }

    public override void Down()
    {
        if (!Schema.Table(_nomeDaTabela).Exists())
            return;

        Delete.Table(_nomeDaTabela);
    }
}

/*
 * Creates table RIN6 with a three-column primary key and a nullable DueDate, and drops it in Down.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

[Migration(20260101005000)]
public class _20260101005000_RIN6_Criacao_de_Tabela : Migration
{
    private readonly string _nomeDaTabela = "RIN6";

    public override void Up()
    {
        // An existing RIN6 makes Up a no-op, yet the version is still recorded as applied, so a
        // pre-existing table's shape is never compared with this one.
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

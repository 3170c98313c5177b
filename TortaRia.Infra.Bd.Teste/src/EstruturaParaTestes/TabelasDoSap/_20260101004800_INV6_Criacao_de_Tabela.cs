/*
 * Creates the INV6 test table with a composite primary key and a nullable DueDate, and drops it on
 * rollback; either direction does nothing when the table is already in the target state.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

[Migration(20260101004800)]
public class _20260101004800_INV6_Criacao_de_Tabela : Migration
{
    private readonly string _nomeDaTabela = "INV6";

    public override void Up()
    {
        // Schema checks query the database at once, before any queued Create expression runs.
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

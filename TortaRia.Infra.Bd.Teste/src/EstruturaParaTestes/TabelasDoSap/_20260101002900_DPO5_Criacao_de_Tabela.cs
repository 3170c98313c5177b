/*
 * Creates the DPO5 test table with the same five nullable columns as RPC5 and drops it on
 * rollback, and each direction first checks whether the table exists.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

[Migration(20260101002900)]
public class _20260101002900_DPO5_Criacao_de_Tabela : Migration
{
    private readonly string _nomeDaTabela = "DPO5";
    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists()) return;

        Create.Table(_nomeDaTabela)
            .WithColumn("AbsEntry").AsInt32().Nullable()
            .WithColumn("WTCode").AsString(4).Nullable()
            .WithColumn("WTAmnt").AsDouble().Nullable()
            .WithColumn("Category").AsString(1).Nullable()
            .WithColumn("ObjType").AsString(20).Nullable();
    }

    public override void Down()
    {
        // Rolling back a database that lacks the table does nothing instead of failing.
        if (!Schema.Table(_nomeDaTabela).Exists()) return;
        Delete.Table(_nomeDaTabela);
    }
}

/*
 * Creates the RPC5 test table with five nullable columns and drops it on rollback, and each
 * direction first checks whether the table exists.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

[Migration(20260101002800)]
public class _20260101002800_RPC5_Criacao_de_Tabela : Migration
{
    private readonly string _nomeDaTabela = "RPC5";
    public override void Up()
    {
        // A table that already exists is left as it is, even if its columns differ from the ones
        // below.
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
        if (!Schema.Table(_nomeDaTabela).Exists()) return;
        Delete.Table(_nomeDaTabela);
    }
}

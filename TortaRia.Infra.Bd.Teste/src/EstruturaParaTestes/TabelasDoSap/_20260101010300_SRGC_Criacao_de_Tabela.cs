/*
 * Creates an SRGC table keyed by a 100-character dbName string, with nullable cmpName and versStr
 * columns, and drops it on rollback if it exists.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

[Migration(20260101010300)]
public class _20260101010300_SRGC_Criacao_de_Tabela : Migration
{
    private readonly string _nomeDaTabela = "SRGC";

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists()) return;

        // Because dbName is the key, each value can appear in only one row.
        Create.Table(_nomeDaTabela)
            .WithColumn("dbName").AsString(100).PrimaryKey()
            .WithColumn("cmpName").AsString(100).Nullable()
            .WithColumn("versStr").AsString(50).Nullable();
    }

    public override void Down()
    {
        if (!Schema.Table(_nomeDaTabela).Exists()) return; 
        Delete.Table(_nomeDaTabela);
    }
}

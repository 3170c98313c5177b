/*
 * Creates the OUTB table, keyed by TableName, only if it does not exist yet.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

[Migration(20260914165301)]
public class _20260914165301_OUTB_Criacao_de_Tabela : Migration
{
    
    private readonly string _nomeDaTabelaDoSap = "OUTB";    
    
    public override void Up()
    {
        if (Schema.Table(_nomeDaTabelaDoSap).Exists())
            return;

        Create.Table(_nomeDaTabelaDoSap)
            .WithColumn("TableName").AsString(30).NotNullable().PrimaryKey()
            .WithColumn("TableDescription").AsString(60).Nullable()
            .WithColumn("TableType").AsString(1).Nullable();
    }

    public override void Down()
    {
        // This step has no existence check, unlike Up, so rollback drops OUTB even when the table
        // existed before Up ran.
        Delete.Table(_nomeDaTabelaDoSap);
    }
}

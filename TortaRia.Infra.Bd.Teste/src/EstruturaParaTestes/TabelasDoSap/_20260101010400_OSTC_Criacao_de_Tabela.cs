/*
 * Creates an OSTC table with Code, Name and a double Rate, and drops it on rollback, each guarded
 * by a table existence check.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

[Migration(20260101010400)]
public class _20260101010400_OSTC_Criacao_de_Tabela : Migration
{
    private const string NomeDaTabelaOstcDoSap = "OSTC";

    public override void Up()
    {
        if (Schema.Table(NomeDaTabelaOstcDoSap).Exists()) return;

        // No primary key is declared and every column is nullable, so duplicate or empty codes are
        // accepted.
        Create.Table(NomeDaTabelaOstcDoSap)
            .WithColumn("Code").AsString(8).Nullable()
            .WithColumn("Name").AsString(100).Nullable()
            .WithColumn("Rate").AsDouble().Nullable();
    }

    public override void Down()
    {
        if (Schema.Table(NomeDaTabelaOstcDoSap).Exists())
            Delete.Table(NomeDaTabelaOstcDoSap);
    }
}

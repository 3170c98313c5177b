/*
 * Creates table WTD3 with four nullable columns and no key, allowing duplicate or empty rows, and
 * drops it in Down.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

[Migration(20260101005400)]
public class _20260101005400_WTD3_Criacao_de_Tabela : Migration
{
    private readonly string _nomeDaTabela = "WTD3";

    public override void Up()
    {
        // Exists queries the database at once, while Create is only queued and runs after Up
        // returns.
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        Create.Table(_nomeDaTabela)
            .WithColumn("WTCode").AsString(4).Nullable()
            .WithColumn("KeyPart1").AsString(32).Nullable()
            .WithColumn("DateFrom").AsDateTime().Nullable()
            .WithColumn("DateTo").AsDateTime().Nullable();
    }

    public override void Down()
    {
        if (!Schema.Table(_nomeDaTabela).Exists())
            return;

        Delete.Table(_nomeDaTabela);
    }
}

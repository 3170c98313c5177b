/*
 * Creates table OWTD with three nullable columns and no primary key, so duplicate rows are
 * accepted; Down drops it.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

[Migration(20260101005300)]
public class _20260101005300_OWTD_Criacao_de_Tabela : Migration
{
    private readonly string _nomeDaTabela = "OWTD";

    public override void Up()
    {
        // Skips creation when OWTD already exists, whatever columns it has.
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        Create.Table(_nomeDaTabela)
            .WithColumn("WTCode").AsString(4).Nullable()
            .WithColumn("Rate").AsDouble().Nullable()
            .WithColumn("Inactive").AsString(1).Nullable();
    }

    public override void Down()
    {
        if (!Schema.Table(_nomeDaTabela).Exists())
            return;

        Delete.Table(_nomeDaTabela);
    }
}

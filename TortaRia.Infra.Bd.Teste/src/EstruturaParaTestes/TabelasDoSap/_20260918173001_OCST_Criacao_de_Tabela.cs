/*
 * Creates the OCST table, keyed by a Code of up to three characters, with nullable Name and
 * Country columns, and skips creation when the table already exists.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

[Migration(20260918173001)]
public class _20260918173001_OCST_Criacao_de_Tabela : Migration
{
    private readonly string _nomeDaTabela = "OCST";

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        // https://help.sap.com/saphelp_1688/helpdata/en/73/3d6fe5c2bf4124bf8a2c65c571542e/content.htm?no_cache=true
        Create.Table(_nomeDaTabela)
            .WithColumn("Code").AsString(3).PrimaryKey()
            .WithColumn("Name").AsString(100).Nullable()
            .WithColumn("Country").AsString(3).Nullable();
    }

    public override void Down()
    {
        // Returning early when OCST is absent lets Down run on a database where Up never created
        // the table.
        if (!Schema.Table(_nomeDaTabela).Exists())
            return;

        Delete.Table(_nomeDaTabela);
    }
}

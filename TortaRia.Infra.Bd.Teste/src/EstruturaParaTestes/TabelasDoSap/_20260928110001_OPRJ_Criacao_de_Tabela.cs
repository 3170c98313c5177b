/*
 * Creates the OPRJ test table, keyed by a 20-character PrjCode with a nullable PrjName and a
 * one-character Active column, unless the table already exists; Down drops the table.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

[Migration(20260928110001)]
public class _20260928110001_OPRJ_Criacao_de_Tabela : Migration
{
    private readonly string _nomeDaTabela = "OPRJ";

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        Create.Table(_nomeDaTabela)
            .WithColumn("PrjCode").AsString(20).PrimaryKey()
            .WithColumn("PrjName").AsString(100).Nullable()
            .WithColumn("Active").AsString(1).Nullable();
    }

    public override void Down()
    {
        Delete.Table(_nomeDaTabela);
    }
}

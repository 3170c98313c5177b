/*
 * Creates the OCDC test table, with an eight-character Code and a 30-character TableDesc, and
 * drops it on rollback. Each direction returns early when the table is already in its target
 * state.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

[Migration(20260101003200)]
public class _20260101003200_OCDC_Criacao_de_Tabela : Migration
{
    private readonly string _nomeDaTabela = "OCDC";
    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists()) return;

        Create.Table(_nomeDaTabela)
            .WithColumn("Code").AsString(8).Nullable()
            .WithColumn("TableDesc").AsString(30).Nullable();
    }

    public override void Down()
    {
        if (!Schema.Table(_nomeDaTabela).Exists()) return;
        Delete.Table(_nomeDaTabela);
    }
}

/*
 * Creates a BOT1 table keyed by BOENumber with two nullable integer columns, and drops it on
 * rollback; each direction returns early when the table's presence already matches its goal.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

[Migration(20260101010000)]
public class _20260101010000_BOT1_Criacao_de_Tabela : Migration
{
    private readonly string _nomeDaTabela = "BOT1";

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists()) return;

        Create.Table(_nomeDaTabela)
            .WithColumn("BOENumber").AsInt32().PrimaryKey()
            .WithColumn("AbsEntry").AsInt32().Nullable()
            .WithColumn("BOEAbs").AsInt32().Nullable();
    }

    public override void Down()
    {
        if (!Schema.Table(_nomeDaTabela).Exists()) return; 
        Delete.Table(_nomeDaTabela);
    }
}

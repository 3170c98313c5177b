/*
 * Creates the OCTG test table with a nullable integer GroupNum and an eight-character DiscCode,
 * and drops it on rollback. Both directions do nothing when the table is already in the target
 * state.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

[Migration(20260101003100)]
public class _20260101003100_OCTG_Criacao_de_Tabela : Migration
{
    private readonly string _nomeDaTabela = "OCTG";
    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists()) return;

        Create.Table(_nomeDaTabela)
            .WithColumn("GroupNum").AsInt32().Nullable()
            .WithColumn("DiscCode").AsString(8).Nullable();
    }

    public override void Down()
    {
        if (!Schema.Table(_nomeDaTabela).Exists()) return;
        Delete.Table(_nomeDaTabela);
    }
}

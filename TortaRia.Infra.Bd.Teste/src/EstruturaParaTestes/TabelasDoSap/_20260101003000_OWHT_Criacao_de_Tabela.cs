/*
 * Creates the two-column OWHT test table and drops it on rollback. Each direction first checks
 * whether the table exists, so running it again has no effect.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

[Migration(20260101003000)]
public class _20260101003000_OWHT_Criacao_de_Tabela : Migration
{
    private readonly string _nomeDaTabela = "OWHT";
    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists()) return;

        Create.Table(_nomeDaTabela)
            .WithColumn("WTCode").AsString(4).Nullable()
            .WithColumn("WTTypeId").AsString(155).Nullable();
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}

/*
 * Creates B1_AllDocumentsView as a plain four-column table, not a view, and drops it on Down.
 * Either step is skipped when the table is already in the target state.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

[Migration(20260101001600)]
public class _20260101001600_AllDocumentsView_Criacao_de_Tabela : FluentMigrator.Migration
{
    private readonly string _nomeDaTabelaDoSap = "B1_AllDocumentsView";

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabelaDoSap).Exists()) return;

        // No column states Nullable or NotNullable, so FluentMigrator's default nullability
        // applies.
        Create.Table(_nomeDaTabelaDoSap)
            .WithColumn("ObjType").AsString(20)
            .WithColumn("DocEntry").AsInt32()
            .WithColumn("DocNum").AsInt32()
            .WithColumn("Serial").AsInt32()
            ;
    }

    public override void Down()
    {
        if (!Schema.Table(_nomeDaTabelaDoSap).Exists()) return;

        Delete.Table(_nomeDaTabelaDoSap);
    }
}

/*
 * Migration 20260101002500 creates OWTT with an optional WTTypeId string and a required WTThresh
 * double, and it declares no key. Up and Down each do nothing when no change is needed.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

[Migration(20260101002500)]
public class _20260101002500_OWTT_Criacao_de_Tabela : Migration
{
    private readonly string NomeDaTabela = "OWTT";

    public override void Up()
    {
        if (Schema.Table(NomeDaTabela).Exists())
            return;

        Create.Table(NomeDaTabela)
            .WithColumn("WTTypeId").AsString(155).Nullable()
            .WithColumn("WTThresh").AsDouble().NotNullable();

    }

    public override void Down()
    {
        if (Schema.Table(NomeDaTabela).Exists() is false)
            return;

        Delete.Table(NomeDaTabela);
    }
}

using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

/// <summary>
/// Cria a tabela auxiliar RCT2 (linhas de aplicação de recebimento).
/// O script é idempotente: verifica se a tabela já existe antes de criar.
/// </summary>
[Migration(20260917140000, "Criação da tabela de fixture RCT2")]
public class _20260917140000_RCT2_Criacao_de_Tabela : Migration
{
    private readonly string NomeDaTabela = "RCT2";

    public override void Up()
    {
        // If RCT2 already exists, Up leaves it untouched. An existing table keeps its own columns
        // even when they differ from the set below.
        if (Schema.Table(NomeDaTabela).Exists())
            return;

        Create.Table(NomeDaTabela)
            .WithColumn("DocNum").AsInt32().Nullable()
            .WithColumn("ObjType").AsString(20).Nullable()
            .WithColumn("DocEntry").AsInt32().Nullable()
            .WithColumn("InvType").AsString(20).Nullable()
            .WithColumn("InstId").AsInt32().Nullable()
            .WithColumn("SumApplied").AsDouble().Nullable()
            .WithColumn("DocLine").AsInt32().Nullable();
    }

    public override void Down()
    {
        // Down drops the whole table, including any rows the tests inserted, and does nothing when
        // RCT2 is absent.
        if (!Schema.Table(NomeDaTabela).Exists())
            return;

        Delete.Table(NomeDaTabela);
    }
}

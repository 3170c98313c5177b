using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

/// <summary>
/// The documents paid by each outgoing payment (OVPM), with the columns that the open-instalment queries of the
/// payments read.
/// </summary>
[Migration(20260101020007)]
public class _20260101020007_VPM2_Criacao_de_Tabela : Migration
{
    private const string NomeDaTabela = "VPM2";

    public override void Up()
    {
        if (Schema.Table(NomeDaTabela).Exists()) return;

        Create.Table(NomeDaTabela)
            .WithColumn("DocNum").AsInt32().PrimaryKey()
            .WithColumn("InvoiceId").AsInt32().PrimaryKey()
            .WithColumn("DocEntry").AsInt32().Nullable()
            .WithColumn("InvType").AsString(20).Nullable()
            .WithColumn("InstId").AsInt32().Nullable()
            .WithColumn("DocLine").AsInt32().Nullable()
            .WithColumn("SumApplied").AsDecimal(19, 6).Nullable()
            .WithColumn("DcntSum").AsDecimal(19, 6).Nullable();
    }

    public override void Down()
    {
        Delete.Table(NomeDaTabela);
    }
}

using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

/// <summary>
/// The documents paid by each outgoing payment (OVPM), with the columns that the open-instalment queries of the
/// payments and View_ParcelaBaixadaDoSap read (U_TipoDeJurosId: the add-on's user field, alphanumeric of 7).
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
            .WithColumn("DcntSum").AsDecimal(19, 6).Nullable()
            .WithColumn("U_TipoDeJurosId").AsString(7).Nullable();
    }

    public override void Down()
    {
        Delete.Table(NomeDaTabela);
    }
}

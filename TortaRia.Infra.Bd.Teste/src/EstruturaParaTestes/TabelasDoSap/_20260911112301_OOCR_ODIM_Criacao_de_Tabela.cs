/*
 * Creates the OOCR and ODIM tables in the test database, each in its own guarded method. A table
 * that already exists is skipped, and this does not stop the other from being created. Down drops
 * whichever of the two is present.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

[Migration(20260911112301)]
public class _20260911112301_OOCR_ODIM_Criacao_de_Tabela : Migration
{
    private readonly string _nomeDaTabelaCentroDeCusto = $"OOCR";
    private readonly string _nomeDaTabelaDimensao = $"ODIM";
    
    public override void Up()
    {
        CriarTabelaCentroDeCusto();
        CriarTabelaDimensao();
    }
    
    private void CriarTabelaCentroDeCusto()
    {
        if (Schema.Table(_nomeDaTabelaCentroDeCusto).Exists())
            return;

        // OcrCode is a string primary key. DimCode is stored as a nullable integer with no foreign
        // key to ODIM, so the two tables can be created or dropped in either order.
        Create.Table(_nomeDaTabelaCentroDeCusto)
            .WithColumn("OcrCode").AsString(8).PrimaryKey()
            .WithColumn("OcrName").AsString(30).Nullable()
            .WithColumn("DimCode").AsInt32().Nullable()
            .WithColumn("Active").AsString(1).Nullable();
    }
    
    private void CriarTabelaDimensao()
    {
        if (Schema.Table(_nomeDaTabelaDimensao).Exists())
            return;

        Create.Table(_nomeDaTabelaDimensao)
            .WithColumn("DimCode").AsInt32().PrimaryKey()
            .WithColumn("DimName").AsString(30).Nullable()
            .WithColumn("DimActive").AsString(1).Nullable()
            .WithColumn("DimDesc").AsString(30).Nullable();
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabelaDimensao).Exists())
            Delete.Table(_nomeDaTabelaDimensao);

        if (Schema.Table(_nomeDaTabelaCentroDeCusto).Exists())
            Delete.Table(_nomeDaTabelaCentroDeCusto);
    }
}

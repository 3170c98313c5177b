/*
 * Adds SeriesStr, TaxDate, Comments and PayBlock to the OINV test table as nullable columns, and
 * Down drops them. Both directions return early when the table is missing, and SeriesStr acts as
 * the marker for all four columns.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

[Migration(20260101004500)]
public class _20260101004500_OINV_Alteracao_de_Colunas : Migration
{
    private readonly string _nomeDaTabela = "OINV";
    
    public override void Up()
    {
        if (!Schema.Table(_nomeDaTabela).Exists())
            return;

        // Only SeriesStr is checked. If it is present, the other three columns are assumed present
        // too.
        if (Schema.Table(_nomeDaTabela).Column("SeriesStr").Exists())
            return;
        
        Alter.Table(_nomeDaTabela)
            .AddColumn("SeriesStr").AsString(3).Nullable()
            .AddColumn("TaxDate").AsDateTime().Nullable()
            .AddColumn("Comments").AsString(254).Nullable()
            .AddColumn("PayBlock").AsString(1).Nullable();
    }

    public override void Down()
    {
        if (!Schema.Table(_nomeDaTabela).Exists())
            return;
        
        // Down drops all four columns only when the marker column exists.
        if(!Schema.Table(_nomeDaTabela).Column("SeriesStr").Exists())
            return;
        
        Delete.Column("SeriesStr").FromTable(_nomeDaTabela);
        Delete.Column("TaxDate").FromTable(_nomeDaTabela);
        Delete.Column("Comments").FromTable(_nomeDaTabela);
        Delete.Column("PayBlock").FromTable(_nomeDaTabela);
    }
}

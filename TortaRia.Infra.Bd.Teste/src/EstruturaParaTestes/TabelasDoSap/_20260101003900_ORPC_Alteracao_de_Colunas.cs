/*
 * Extends the ORPC test table with six nullable string columns in Up and removes them in Down. The
 * migration runs at version 20260101003900 in the runner's ascending order. Both directions do
 * nothing when the table is missing, and both treat U_IB_NumeroFaturaDDA as the marker for the
 * whole set.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

[Migration(20260101003900)]
public class _20260101003900_ORPC_Alteracao_de_Colunas : Migration
{
    private readonly string _nomeDaTabela = "ORPC";

    public override void Up()
    {
        if (!Schema.Table(_nomeDaTabela).Exists())
            return;

        // Only the first column is checked. If it exists, all six are assumed present and nothing
        // is added.
        if (Schema.Table(_nomeDaTabela).Column("U_IB_NumeroFaturaDDA").Exists())
            return;
        
        Alter.Table(_nomeDaTabela)
            .AddColumn("U_IB_NumeroFaturaDDA").AsString(50).Nullable()
            .AddColumn("U_IV_IB_CentroDeCusto1").AsString(20).Nullable()
            .AddColumn("U_IV_IB_CentroDeCusto2").AsString(20).Nullable()
            .AddColumn("U_IV_IB_CentroDeCusto3").AsString(20).Nullable()
            .AddColumn("U_IV_IB_CentroDeCusto4").AsString(20).Nullable()
            .AddColumn("U_IV_IB_CentroDeCusto5").AsString(20).Nullable();

    }

    public override void Down()
    {
        if(!Schema.Table(_nomeDaTabela).Exists())
            return;
        
        // Uses the same marker as Up, so Down drops all six columns only when U_IB_NumeroFaturaDDA
        // is there.
        if(!Schema.Table(_nomeDaTabela).Column("U_IB_NumeroFaturaDDA").Exists())
            return;

        Delete.Column("U_IB_NumeroFaturaDDA").FromTable(_nomeDaTabela);
        Delete.Column("U_IV_IB_CentroDeCusto1").FromTable(_nomeDaTabela);
        Delete.Column("U_IV_IB_CentroDeCusto2").FromTable(_nomeDaTabela);
        Delete.Column("U_IV_IB_CentroDeCusto3").FromTable(_nomeDaTabela);
        Delete.Column("U_IV_IB_CentroDeCusto4").FromTable(_nomeDaTabela);
        Delete.Column("U_IV_IB_CentroDeCusto5").FromTable(_nomeDaTabela);
    }
}

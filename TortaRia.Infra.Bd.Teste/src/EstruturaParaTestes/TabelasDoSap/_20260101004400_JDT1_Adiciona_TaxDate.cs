/*
 * Adds a nullable TaxDate column to the JDT1 test table, and Down drops it.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

[Migration(20260101004400)]
public class _20260101004400_JDT1_Adiciona_TaxDate : Migration
{
    private readonly string _nomeDaTabela = "JDT1";

    public override void Up()
    {
        if(!Schema.Table(_nomeDaTabela).Exists())
            return;

        // Returns early if TaxDate already exists, so running Up again leaves the table unchanged.
        if (Schema.Table(_nomeDaTabela).Column("TaxDate").Exists())
            return;
        
        Alter.Table(_nomeDaTabela)
            .AddColumn("TaxDate").AsDateTime().Nullable();
    }

    public override void Down()
    {
        if(!Schema.Table(_nomeDaTabela).Exists())
            return;
     
        // Skips the drop when TaxDate is already gone.
        if (!Schema.Table(_nomeDaTabela).Column("TaxDate").Exists())
            return;

        Delete.Column("TaxDate").FromTable(_nomeDaTabela);
    }
}

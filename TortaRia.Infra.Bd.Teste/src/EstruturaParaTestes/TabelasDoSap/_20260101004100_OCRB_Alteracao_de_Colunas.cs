/*
 * Adds four nullable columns to the OCRB test table, one at a time. Each column is added only if
 * it is not already there, so a table that holds some of them gets just the missing ones.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

[Migration(20260101004100)]
public class _20260101004100_OCRB_Alteracao_de_Colunas : Migration
{
    public override void Up()
    {
        if (!Schema.Table("OCRB").Column("U_TipoConta").Exists())
            Alter.Table("OCRB").AddColumn("U_TipoConta").AsInt32().Nullable();
        
        if (!Schema.Table("OCRB").Column("U_TipoChavePix").Exists())
            Alter.Table("OCRB").AddColumn("U_TipoChavePix").AsInt32().Nullable();
        
        if (!Schema.Table("OCRB").Column("U_ChavePix").Exists())
            Alter.Table("OCRB").AddColumn("U_ChavePix").AsString(100).Nullable();

        if (!Schema.Table("OCRB").Column("U_IB_Operacao").Exists())
            Alter.Table("OCRB").AddColumn("U_IB_Operacao").AsString(20).Nullable();
    }

    public override void Down()
    {
        // Down has no table or column checks and drops all four columns in the order Up added
        // them.
        Delete.Column("U_TipoConta").FromTable("OCRB");
        Delete.Column("U_TipoChavePix").FromTable("OCRB");
        Delete.Column("U_ChavePix").FromTable("OCRB");
        Delete.Column("U_IB_Operacao").FromTable("OCRB");
    }
}

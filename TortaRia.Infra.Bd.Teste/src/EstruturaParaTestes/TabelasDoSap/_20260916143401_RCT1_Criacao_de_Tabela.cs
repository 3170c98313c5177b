/*
 * Creates the RCT1 table in the test database, with CheckAbs as its integer primary key and every
 * other column nullable, and drops it in Down. Both directions check for the table first, so each
 * does nothing when the table already exists or is already gone.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

[Migration(20260916143401)]
public class _20260916143401_RCT1_Criacao_de_Tabela : Migration
{
    private readonly string _nomeDaTabelaCheque = "RCT1";

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabelaCheque).Exists()) return;

        // CheckSum is decimal(19, 6), which keeps 6 fractional digits and leaves 19 - 6 = 13
        // digits for the integer part.
        Create.Table(_nomeDaTabelaCheque)
            .WithColumn("CheckAbs").AsInt32().PrimaryKey()
            .WithColumn("DocNum").AsInt32().Nullable()
            .WithColumn("CheckNum").AsInt32().Nullable()
            .WithColumn("ObjType").AsInt32().Nullable()
            .WithColumn("LineID").AsInt32().Nullable()
            .WithColumn("DueDate").AsDateTime().Nullable()
            .WithColumn("CountryCod").AsString(3).Nullable()
            .WithColumn("BankCode").AsString(20).Nullable()
            .WithColumn("Branch").AsString(20).Nullable()
            .WithColumn("AcctNum").AsString(35).Nullable()
            .WithColumn("CheckAct").AsString(15).Nullable()
            .WithColumn("CheckSum").AsDecimal(19, 6).Nullable();
    }

    public override void Down()
    {
        if (!Schema.Table(_nomeDaTabelaCheque).Exists()) return;
        
        Delete.Table(_nomeDaTabelaCheque);
    }
}

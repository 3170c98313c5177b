/*
 * FluentMigrator migration that builds a PCH5 table for the test database and removes it on
 * rollback. Up creates the table with a fixed set of columns, all of them nullable, and Down drops
 * it. Each of the two methods first checks whether the table exists, so running it against a
 * database that already matches the target state changes nothing. Both methods use the one name
 * constant, so they always look at and act on the same table.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

/// <summary>
/// FluentMigrator records this number in its version table once the migration has been applied. It
/// must be unique among the migrations it scans, and its value sets the run order: ascending for
/// Up, reverse for Down.
/// </summary>
[Migration(20260101002100)]
public class _20260101002100_PCH5_Criacao_de_Tabela : Migration
{
    /// <summary>
    /// Used as the table name both in the existence checks and in the create and delete calls.
    /// </summary>
    private const string NomeDaTabelaPch5DoSap = "PCH5";
    
    /// <summary>
    /// Runs when the runner migrates up past this version.
    /// </summary>
    public override void Up()
    {
        // If a PCH5 table is already present, Up returns without checking its columns. Whatever
        // shape that table has stays in place, and since no exception is thrown the runner still
        // counts this version as applied.
        if (Schema.Table(NomeDaTabelaPch5DoSap).Exists()) return;
        
        // No primary key, index or default is defined, and every column accepts null. A test can
        // therefore insert a row that fills only the columns it needs. String columns have fixed
        // maximum lengths, for example 4 for WTCode and 15 for the account columns. Many numeric
        // columns appear as a base name plus SC and FC variants, and all of these are doubles.
        Create.Table(NomeDaTabelaPch5DoSap)
            .WithColumn("AbsEntry").AsInt32().Nullable()
            .WithColumn("WTCode").AsString(4).Nullable()
            .WithColumn("Rate").AsDouble().Nullable()
            .WithColumn("TaxbleAmnt").AsDouble().Nullable()
            .WithColumn("TxblAmntSC").AsDouble().Nullable()
            .WithColumn("TxblAmntFC").AsDouble().Nullable()
            .WithColumn("WTAmnt").AsDouble().Nullable()
            .WithColumn("WTAmntSC").AsDouble().Nullable()
            .WithColumn("WTAmntFC").AsDouble().Nullable()
            .WithColumn("ApplAmnt").AsDouble().Nullable()
            .WithColumn("ApplAmntSC").AsDouble().Nullable()
            .WithColumn("ApplAmntFC").AsDouble().Nullable()
            .WithColumn("Category").AsString(1).Nullable()
            .WithColumn("Criteria").AsString(1).Nullable()
            .WithColumn("Account").AsString(15).Nullable()
            .WithColumn("Type").AsString(1).Nullable()
            .WithColumn("RoundType").AsString(1).Nullable()
            .WithColumn("BaseType").AsString(1).Nullable()
            .WithColumn("BaseAbsEnt").AsInt32().Nullable()
            .WithColumn("BaseLine").AsInt32().Nullable()
            .WithColumn("BaseNum").AsInt32().Nullable()
            .WithColumn("LineNum").AsInt32().Nullable()
            .WithColumn("BaseRef").AsInt32().Nullable()
            .WithColumn("Status").AsString(1).Nullable()
            .WithColumn("TrgType").AsInt32().Nullable()
            .WithColumn("TrgAbsEntr").AsInt32().Nullable()
            .WithColumn("LogInstanc").AsInt32().Nullable()
            .WithColumn("ObjType").AsString(20).Nullable()
            .WithColumn("Doc1LineNo").AsInt32().Nullable()
            .WithColumn("WtLineType").AsString(1).Nullable()
            .WithColumn("TxblCurr").AsString(3).Nullable()
            .WithColumn("DtblCurr").AsString(3).Nullable()
            .WithColumn("DtblRate").AsDouble().Nullable()
            .WithColumn("txblRate").AsDouble().Nullable()
            .WithColumn("DtblAmount").AsDouble().Nullable()
            .WithColumn("TdsAcc").AsString(15).Nullable()
            .WithColumn("SurAcc").AsString(15).Nullable()
            .WithColumn("CessAcc").AsString(15).Nullable()
            .WithColumn("HscAcc").AsString(15).Nullable()
            .WithColumn("TdsRate").AsDouble().Nullable()
            .WithColumn("SurRate").AsDouble().Nullable()
            .WithColumn("CessRate").AsDouble().Nullable()
            .WithColumn("HscRate").AsDouble().Nullable()
            .WithColumn("TdsBAmt").AsDouble().Nullable()
            .WithColumn("TdsBAmtSC").AsDouble().Nullable()
            .WithColumn("TdsBAmtFC").AsDouble().Nullable()
            .WithColumn("SurBAmt").AsDouble().Nullable()
            .WithColumn("SurBAmtSC").AsDouble().Nullable()
            .WithColumn("SurBAmtFC").AsDouble().Nullable()
            .WithColumn("CessBAmt").AsDouble().Nullable()
            .WithColumn("CessBAmtSC").AsDouble().Nullable()
            .WithColumn("CessBAmtFC").AsDouble().Nullable()
            .WithColumn("HscBAmt").AsDouble().Nullable()
            .WithColumn("HscBAmtSC").AsDouble().Nullable()
            .WithColumn("HscBAmtFC").AsDouble().Nullable()
            .WithColumn("TdsAmnt").AsDouble().Nullable()
            .WithColumn("TdsAmntSC").AsDouble().Nullable()
            .WithColumn("TdsAmntFC").AsDouble().Nullable()
            .WithColumn("SurAmnt").AsDouble().Nullable()
            .WithColumn("SurAmntSC").AsDouble().Nullable()
            .WithColumn("SurAmntFC").AsDouble().Nullable()
            .WithColumn("CessAmnt").AsDouble().Nullable()
            .WithColumn("CessAmntSC").AsDouble().Nullable()
            .WithColumn("CessAmntFC").AsDouble().Nullable()
            .WithColumn("HscAmnt").AsDouble().Nullable()
            .WithColumn("HscAmntSC").AsDouble().Nullable()
            .WithColumn("HscAmntFC").AsDouble().Nullable()
            .WithColumn("TdsAppl").AsDouble().Nullable()
            .WithColumn("TdsApplSC").AsDouble().Nullable()
            .WithColumn("TdsApplFC").AsDouble().Nullable()
            .WithColumn("SurAppl").AsDouble().Nullable()
            .WithColumn("SurApplSC").AsDouble().Nullable()
            .WithColumn("SurApplFC").AsDouble().Nullable()
            .WithColumn("CessAppl").AsDouble().Nullable()
            .WithColumn("CessApplSC").AsDouble().Nullable()
            .WithColumn("CessApplFC").AsDouble().Nullable()
            .WithColumn("HscAppl").AsDouble().Nullable()
            .WithColumn("HscApplSC").AsDouble().Nullable()
            .WithColumn("HscApplFC").AsDouble().Nullable()
            .WithColumn("BatchNum").AsInt32().Nullable()
            .WithColumn("InCSTCode").AsString(2).Nullable()
            .WithColumn("OutCSTCode").AsString(2).Nullable()
            .WithColumn("DpmWTApl").AsDouble().Nullable()
            .WithColumn("DpmWTAplSC").AsDouble().Nullable()
            .WithColumn("DpmWTAplFC").AsDouble().Nullable()
            .WithColumn("WTTypeId").AsString(155).Nullable()
            ;
    }

    /// <summary>
    /// Runs when the runner rolls back below this version.
    /// </summary>
    public override void Down()
    {
        // Returns early when the table is absent, so the delete below is never issued against a
        // missing table.
        if (!Schema.Table(NomeDaTabelaPch5DoSap).Exists()) return;
        // Drops the table together with all its rows. This includes a table that already existed
        // when Up ran, since Up did not record whether it created the table itself.
        Delete.Table(NomeDaTabelaPch5DoSap);
    }
}

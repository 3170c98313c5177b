/*
 * Creates the DSC1 table for the test database through FluentMigrator, and drops it again on
 * rollback. Up and Down share one table name and each checks first whether the table exists, so
 * running either one twice does nothing the second time. The runner applies Up when migrating
 * forward and Down when rolling back. Later migrations can assume DSC1 exists once this one has
 * run.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap
{
    /// <summary>
    /// FluentMigrator orders migrations by this number and records it as applied after Up succeeds.
    /// Changing the number makes the runner treat this as a new migration, and since the table
    /// already exists, Up would then do nothing.
    /// </summary>
    [Migration(20260101001100)]
    public class _20260101001100_DSC1_Criacao_de_tabela : Migration
    {
        /// <summary>
        /// Up and Down both read this field, so they always act on the same table; renaming it here
        /// renames it for both.
        /// </summary>
        private readonly string _nomeDaTabela = "DSC1";

        /// <summary>
        /// Builds the table in a single fluent Create.Table chain. FluentMigrator turns it into one
        /// create statement for the configured database provider.
        /// </summary>
        public override void Up()
        {
            // If the table is already there, Up returns and leaves its existing columns untouched.
            // A column added to the list below will therefore not reach a database where DSC1
            // already exists.
            if (Schema.Table(_nomeDaTabela).Exists())
            {
                return;
            }

            // BankCode is the only column declared NotNullable. The chain declares no primary key,
            // unique constraint or index, so rows with the same BankCode are accepted. AsString(n)
            // sets the maximum length, so a value longer than n characters is rejected or
            // truncated according to the database. AsDouble columns hold floating-point amounts,
            // not exact decimals.
            Create.Table(_nomeDaTabela)
                .WithColumn("BankCode").AsString(30).NotNullable()
                .WithColumn("Account").AsString(50).Nullable()
                .WithColumn("Branch").AsString(50).Nullable()
                .WithColumn("NextCheck").AsInt32().Nullable()
                .WithColumn("GLAccount").AsString(15).Nullable()
                .WithColumn("Free").AsString(1).Nullable()
                .WithColumn("Street").AsString(100).Nullable()
                .WithColumn("Block").AsString(100).Nullable()
                .WithColumn("ZipCode").AsString(20).Nullable()
                .WithColumn("City").AsString(100).Nullable()
                .WithColumn("County").AsString(100).Nullable()
                .WithColumn("Country").AsString(3).Nullable()
                .WithColumn("State").AsString(3).Nullable()
                .WithColumn("BISR").AsString(1).Nullable()
                .WithColumn("ControlKey").AsString(2).Nullable()
                .WithColumn("UsrNumber1").AsString(25).Nullable()
                .WithColumn("UsrNumber2").AsString(25).Nullable()
                .WithColumn("UsrNumber3").AsString(25).Nullable()
                .WithColumn("UsrNumber4").AsString(25).Nullable()
                .WithColumn("IBAN").AsString(50).Nullable()
                .WithColumn("DscountBOE").AsString(15).Nullable()
                .WithColumn("TolrnceDay").AsInt32().Nullable()
                .WithColumn("MinAmntBOE").AsDouble().Nullable()
                .WithColumn("MaxAmntBOE").AsDouble().Nullable()
                .WithColumn("DscntLimit").AsDouble().Nullable()
                .WithColumn("DaysInAdva").AsInt32().Nullable()
                .WithColumn("BankCollec").AsString(15).Nullable()
                .WithColumn("BankDiscou").AsString(15).Nullable()
                .WithColumn("BranchName").AsString(50).Nullable()
                .WithColumn("AliasName").AsString(50).Nullable()
                .WithColumn("CompanyCod").AsString(10).Nullable()
                .WithColumn("AcctType").AsString(1).Nullable()
                .WithColumn("Building").AsString(2000).Nullable()
                .WithColumn("BIK").AsString(15).Nullable()
                .WithColumn("AcctName").AsString(250).Nullable()
                .WithColumn("CorresAcct").AsString(30).Nullable()
                .WithColumn("Phone").AsString(25).Nullable()
                .WithColumn("Fax").AsString(25).Nullable()
                .WithColumn("GLIntriAct").AsString(15).Nullable()
                .WithColumn("ChkPaper").AsString(1).Nullable()
                .WithColumn("MaxChkLine").AsInt16().Nullable()
                .WithColumn("TmpltName").AsString(8).Nullable()
                .WithColumn("AbsEntry").AsInt32().Nullable()
                .WithColumn("BankKey").AsInt32().Nullable()
                .WithColumn("LockChk").AsString(1).Nullable()
                .WithColumn("OurNum").AsInt32().Nullable()
                .WithColumn("AgreeNum").AsString(10).Nullable()
                .WithColumn("AccountChk").AsString(1).Nullable()
                .WithColumn("ISRType").AsInt16().Nullable()
                .WithColumn("ISRBillerI").AsString(9).Nullable()
                .WithColumn("CustIdNum").AsString(6).Nullable()
                .WithColumn("InSeri").AsInt16().Nullable()
                .WithColumn("OutSeri").AsInt16().Nullable()
                .WithColumn("JDTSeri").AsInt16().Nullable()
                .WithColumn("FilePlug").AsString(50).Nullable()
                .WithColumn("ImpStmt").AsString(1).Nullable()
                .WithColumn("PreNumber").AsString(1).Nullable()
                .WithColumn("AddrType").AsString(100).Nullable()
                .WithColumn("StreetNo").AsString(100).Nullable()
                .WithColumn("LogInstanc").AsInt32().Nullable()
                .WithColumn("UpdateDate").AsDateTime().Nullable()
                .WithColumn("UsrLogSign").AsInt16().Nullable()
                .WithColumn("UserSign2").AsInt16().Nullable()
                .WithColumn("SwiftNum").AsString(50).Nullable()
                .WithColumn("FineAcct").AsString(15).Nullable()
                .WithColumn("IntrstAcct").AsString(15).Nullable()
                .WithColumn("DscntAcct").AsString(15).Nullable()
                .WithColumn("SvcFeeAcct").AsString(15).Nullable()
                .WithColumn("BranchChk").AsString(5).Nullable()
                .WithColumn("RetFile").AsString(50).Nullable()
                .WithColumn("IOFTaxAcct").AsString(15).Nullable()
                .WithColumn("OthExpAcct").AsString(15).Nullable()
                .WithColumn("OthIncAcct").AsString(15).Nullable()
                .WithColumn("CollCode").AsString(50).Nullable()
                .WithColumn("FileSeqNNo").AsInt32().Nullable()
                .WithColumn("U_CodeCSLA").AsString(8).Nullable()
                .WithColumn("U_CodeILAY").AsString(8).Nullable()
                .WithColumn("U_Contract").AsString(12).Nullable()
                .WithColumn("U_CntractChk").AsString(2).Nullable()
                .WithColumn("U_Branch").AsString(20).Nullable()
                .WithColumn("U_OLAYCount").AsInt32().Nullable();
        }

        /// <summary>
        /// Down runs even when Up skipped creation because the table already existed, so a rollback
        /// also drops a table this migration did not create, along with all its rows.
        /// </summary>
        public override void Down()
        {
            // Returning when the table is missing keeps a rollback from failing on a database
            // where DSC1 was never created or was already dropped.
            if (!Schema.Table(_nomeDaTabela).Exists())
            {
                return;
            }

            Delete.Table(_nomeDaTabela);
        }
    }
}

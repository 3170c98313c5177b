/*
 * A FluentMigrator migration that builds five tables named OCRH, RCT3, ORCT, OCRP and OCRC in a
 * test database. Up calls one private method per table, and each method first asks the database
 * whether that table exists and creates it only if it does not. Every column is nullable, and no
 * table gets a primary key, index, default or foreign key, so tests can insert rows that fill any
 * subset of columns. Down drops whichever of the five tables exist, using the same name constants,
 * so the names in both directions always match.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

/// <summary>
/// The literal uses digit separators and equals 20260101002200. FluentMigrator orders migrations
/// and records applied ones by this number, so it must differ from every other migration's number
/// in the assembly. Changing it makes a database that already recorded this one treat it as new.
/// </summary>
[Migration(2026_01_01__00_22_00)]
public class _20260101002200_OCRH_RCT3_ORCT_OCRP_OCRC_Criacao_de_Tabela : Migration
{
    /// <summary>
    /// Each table name lives in one constant shared by the existence check, Create.Table and Down.
    /// Renaming a table here changes all three together, so Down keeps dropping exactly what Up
    /// created.
    /// </summary>
    private const string NomeDaTabelaOcrh = "OCRH";
    private const string NomeDaTabelaRct3 = "RCT3";
    private const string NomeDaTabelaOrct = "ORCT";
    private const string NomeDaTabelaOcrp = "OCRP";
    private const string NomeDaTabelaOcrc = "OCRC";

    /// <summary>
    /// Runs the five creators in a fixed order. No table references another through a constraint,
    /// so the order has no effect on whether creation succeeds. Re-running against a database that
    /// already holds some of the tables creates only the missing ones.
    /// </summary>
    public override void Up()
    {
        CriacaoDaTabelaOcrh();
        CriacaoDaTabelaRct3();
        CriacaoDaTabelaOrct();
        // The method name is spelled as shown; calls and the declaration must keep using that
        // exact name.
        CriacaoDaTabelOcrp();
        CriacaoDaTabelaOcrc();
    }

    /// <summary>
    /// Creates OCRC with 13 columns. If the table already exists, it is left untouched even when
    /// its columns differ from the ones listed here, so a stale table from an earlier run keeps its
    /// old shape.
    /// </summary>
    private void CriacaoDaTabelaOcrc()
    {
        // The check runs against the live database while Up is building its expressions, before
        // any queued Create expression executes. It therefore sees the state from before this
        // migration started.
        if (Schema.Table(NomeDaTabelaOcrc).Exists()) return;

        // AsString(n) declares a string column that holds at most n characters. Here CardName
        // allows 30, AcctCode 15 and Country 3. CreditCard is a 16-bit integer, which is the same
        // type it has in OCRP, RCT3 and OCRH, so values compare directly across these tables.
        Create.Table(NomeDaTabelaOcrc)
            .WithColumn("CreditCard").AsInt16().Nullable()
            .WithColumn("CardName").AsString(30).Nullable()
            .WithColumn("AcctCode").AsString(15).Nullable()
            .WithColumn("Phone").AsString(20).Nullable()
            .WithColumn("CompanyId").AsString(20).Nullable()
            .WithColumn("Locked").AsString(1).Nullable()
            .WithColumn("DataSource").AsString(1).Nullable()
            .WithColumn("UserSign").AsInt16().Nullable()
            .WithColumn("LogInstanc").AsInt32().Nullable()
            .WithColumn("UpdateDate").AsDateTime().Nullable()
            .WithColumn("IntTaxCode").AsString(2).Nullable()
            .WithColumn("UserSign2").AsInt16().Nullable()
            .WithColumn("Country").AsString(3).Nullable();
    }

    /// <summary>
    /// Creates OCRP with 12 columns, or skips it when OCRP is already present. CreditCard and
    /// CrTypeCode are both Int16 here, matching their types in RCT3 and OCRH.
    /// </summary>
    private void CriacaoDaTabelOcrp()
    {
        // Returning early skips only this table; Up still goes on to create OCRC afterwards.
        if (Schema.Table(NomeDaTabelaOcrp).Exists()) return;

        // MinCredit, MinToPay and MaxValid are declared with AsDouble, so they hold binary
        // floating-point values. A test that stores 0.1 and reads it back compares a double, not
        // an exact decimal.
        Create.Table(NomeDaTabelaOcrp)
            .WithColumn("CrTypeCode").AsInt16().Nullable()
            .WithColumn("CrTypeName").AsString(30).Nullable()
            .WithColumn("CreditCard").AsInt16().Nullable()
            .WithColumn("DueTerms").AsString(8).Nullable()
            .WithColumn("MinCredit").AsDouble().Nullable()
            .WithColumn("MinToPay").AsDouble().Nullable()
            .WithColumn("MaxValid").AsDouble().Nullable()
            .WithColumn("InstalMent").AsString(1).Nullable()
            .WithColumn("Locked").AsString(1).Nullable()
            .WithColumn("DataSource").AsString(1).Nullable()
            .WithColumn("UserSign").AsInt16().Nullable()
            .WithColumn("U_BankCharge").AsString(1).Nullable();
    }

    /// <summary>
    /// Creates ORCT, by far the widest of the five tables, with 183 columns, unless it already
    /// exists. Most numeric amounts are declared AsDouble, and flag-style columns are
    /// single-character strings.
    /// </summary>
    private void CriacaoDaTabelaOrct()
    {
        // As in the other creators, an existing ORCT is kept as it is, so columns added to this
        // list later never reach a database where the table was made earlier.
        if (Schema.Table(NomeDaTabelaOrct).Exists()) return;

        // Column names go to the database exactly as written, including their spelling and letter
        // case, for example "Handwrtten", "SpiltTrans" and "confirmed". Queries and inserts in
        // tests must use the same names. Many money fields come in groups of three, such as
        // CashSum, CashSumFC and CashSumSy, and each member of a group is a separate nullable
        // double that is not linked to the others. DocEntry and DocNum are plain nullable Int32
        // columns with no identity or uniqueness, so a test has to supply their values, and
        // duplicate values are accepted. The date columns use AsDateTime, while DocTime is an
        // Int16.
        Create.Table(NomeDaTabelaOrct)
            .WithColumn("DocEntry").AsInt32().Nullable()
            .WithColumn("DocNum").AsInt32().Nullable()
            .WithColumn("DocType").AsString(1).Nullable()
            .WithColumn("Canceled").AsString(1).Nullable()
            .WithColumn("Handwrtten").AsString(1).Nullable()
            .WithColumn("Printed").AsString(1).Nullable()
            .WithColumn("DocDate").AsDateTime().Nullable()
            .WithColumn("DocDueDate").AsDateTime().Nullable()
            .WithColumn("CardCode").AsString(15).Nullable()
            .WithColumn("CardName").AsString(100).Nullable()
            .WithColumn("Address").AsString(254).Nullable()
            .WithColumn("DdctPrcnt").AsDouble().Nullable()
            .WithColumn("DdctSum").AsDouble().Nullable()
            .WithColumn("DdctSumFC").AsDouble().Nullable()
            .WithColumn("CashAcct").AsString(15).Nullable()
            .WithColumn("CashSum").AsDouble().Nullable()
            .WithColumn("CashSumFC").AsDouble().Nullable()
            .WithColumn("CreditSum").AsDouble().Nullable()
            .WithColumn("CredSumFC").AsDouble().Nullable()
            .WithColumn("CheckAcct").AsString(15).Nullable()
            .WithColumn("CheckSum").AsDouble().Nullable()
            .WithColumn("CheckSumFC").AsDouble().Nullable()
            .WithColumn("TrsfrAcct").AsString(15).Nullable()
            .WithColumn("TrsfrSum").AsDouble().Nullable()
            .WithColumn("TrsfrSumFC").AsDouble().Nullable()
            .WithColumn("TrsfrDate").AsDateTime().Nullable()
            .WithColumn("TrsfrRef").AsString(27).Nullable()
            .WithColumn("PayNoDoc").AsString(1).Nullable()
            .WithColumn("NoDocSum").AsDouble().Nullable()
            .WithColumn("NoDocSumFC").AsDouble().Nullable()
            .WithColumn("DocCurr").AsString(3).Nullable()
            .WithColumn("DiffCurr").AsString(1).Nullable()
            .WithColumn("DocRate").AsDouble().Nullable()
            .WithColumn("SysRate").AsDouble().Nullable()
            .WithColumn("DocTotal").AsDouble().Nullable()
            .WithColumn("DocTotalFC").AsDouble().Nullable()
            .WithColumn("Ref1").AsString(8).Nullable()
            .WithColumn("Ref2").AsString(8).Nullable()
            .WithColumn("CounterRef").AsString(8).Nullable()
            .WithColumn("Comments").AsString(254).Nullable()
            .WithColumn("JrnlMemo").AsString(50).Nullable()
            .WithColumn("TransId").AsInt32().Nullable()
            .WithColumn("DocTime").AsInt16().Nullable()
            .WithColumn("ShowAtCard").AsString(1).Nullable()
            .WithColumn("SpiltTrans").AsString(1).Nullable()
            .WithColumn("CreateTran").AsString(1).Nullable()
            .WithColumn("Flags").AsInt32().Nullable()
            .WithColumn("CntctCode").AsInt32().Nullable()
            .WithColumn("DdctSumSy").AsDouble().Nullable()
            .WithColumn("CashSumSy").AsDouble().Nullable()
            .WithColumn("CredSumSy").AsDouble().Nullable()
            .WithColumn("CheckSumSy").AsDouble().Nullable()
            .WithColumn("TrsfrSumSy").AsDouble().Nullable()
            .WithColumn("NoDocSumSy").AsDouble().Nullable()
            .WithColumn("DocTotalSy").AsDouble().Nullable()
            .WithColumn("ObjType").AsString(20).Nullable()
            .WithColumn("StornoRate").AsDouble().Nullable()
            .WithColumn("UpdateDate").AsDateTime().Nullable()
            .WithColumn("CreateDate").AsDateTime().Nullable()
            .WithColumn("ApplyVAT").AsString(1).Nullable()
            .WithColumn("TaxDate").AsDateTime().Nullable()
            .WithColumn("Series").AsInt16().Nullable()
            .WithColumn("confirmed").AsString(1).Nullable()
            .WithColumn("ShowJDT").AsString(1).Nullable()
            .WithColumn("BankCode").AsString(30).Nullable()
            .WithColumn("BankAcct").AsString(50).Nullable()
            .WithColumn("DataSource").AsString(1).Nullable()
            .WithColumn("UserSign").AsInt16().Nullable()
            .WithColumn("LogInstanc").AsInt32().Nullable()
            .WithColumn("VatGroup").AsString(8).Nullable()
            .WithColumn("VatSum").AsDouble().Nullable()
            .WithColumn("VatSumFC").AsDouble().Nullable()
            .WithColumn("VatSumSy").AsDouble().Nullable()
            .WithColumn("FinncPriod").AsInt32().Nullable()
            .WithColumn("VatPrcnt").AsDouble().Nullable()
            .WithColumn("Dcount").AsDouble().Nullable()
            .WithColumn("DcntSum").AsDouble().Nullable()
            .WithColumn("DcntSumFC").AsDouble().Nullable()
            .WithColumn("DcntSumSy").AsDouble().Nullable()
            .WithColumn("SpltCredLn").AsString(1).Nullable()
            .WithColumn("PrjCode").AsString(20).Nullable()
            .WithColumn("PaymentRef").AsString(27).Nullable()
            .WithColumn("Submitted").AsString(1).Nullable()
            .WithColumn("Status").AsString(1).Nullable()
            .WithColumn("PayMth").AsString(15).Nullable()
            .WithColumn("BankCountr").AsString(3).Nullable()
            .WithColumn("FreightSum").AsDouble().Nullable()
            .WithColumn("FreigtFC").AsDouble().Nullable()
            .WithColumn("FreigtSC").AsDouble().Nullable()
            .WithColumn("BoeAcc").AsString(15).Nullable()
            .WithColumn("BoeNum").AsInt32().Nullable()
            .WithColumn("BoeSum").AsDouble().Nullable()
            .WithColumn("BoeSumFc").AsDouble().Nullable()
            .WithColumn("BoeSumSc").AsDouble().Nullable()
            .WithColumn("BoeAgent").AsString(32).Nullable()
            .WithColumn("BoeStatus").AsString(1).Nullable()
            .WithColumn("WtCode").AsString(4).Nullable()
            .WithColumn("WtSum").AsDouble().Nullable()
            .WithColumn("WtSumFrgn").AsDouble().Nullable()
            .WithColumn("WtSumSys").AsDouble().Nullable()
            .WithColumn("WtAccount").AsString(15).Nullable()
            .WithColumn("WtBaseAmnt").AsDouble().Nullable()
            .WithColumn("Proforma").AsString(1).Nullable()
            .WithColumn("BoeAbs").AsInt32().Nullable()
            .WithColumn("BpAct").AsString(15).Nullable()
            .WithColumn("BcgSum").AsDouble().Nullable()
            .WithColumn("BcgSumFC").AsDouble().Nullable()
            .WithColumn("BcgSumSy").AsDouble().Nullable()
            .WithColumn("PIndicator").AsString(10).Nullable()
            .WithColumn("PaPriority").AsString(1).Nullable()
            .WithColumn("PayToCode").AsString(50).Nullable()
            .WithColumn("IsPaytoBnk").AsString(1).Nullable()
            .WithColumn("PBnkCnt").AsString(3).Nullable()
            .WithColumn("PBnkCode").AsString(30).Nullable()
            .WithColumn("PBnkAccnt").AsString(50).Nullable()
            .WithColumn("PBnkBranch").AsString(50).Nullable()
            .WithColumn("WizDunBlck").AsString(1).Nullable()
            .WithColumn("WtBaseSum").AsDouble().Nullable()
            .WithColumn("WtBaseSumF").AsDouble().Nullable()
            .WithColumn("WtBaseSumS").AsDouble().Nullable()
            .WithColumn("UndOvDiff").AsDouble().Nullable()
            .WithColumn("UndOvDiffS").AsDouble().Nullable()
            .WithColumn("BankActKey").AsInt32().Nullable()
            .WithColumn("VersionNum").AsString(11).Nullable()
            .WithColumn("VatDate").AsDateTime().Nullable()
            .WithColumn("TransCode").AsString(4).Nullable()
            .WithColumn("PaymType").AsString(1).Nullable()
            .WithColumn("TfrRealAmt").AsDouble().Nullable()
            .WithColumn("CancelDate").AsDateTime().Nullable()
            .WithColumn("OpenBal").AsDouble().Nullable()
            .WithColumn("OpenBalFc").AsDouble().Nullable()
            .WithColumn("OpenBalSc").AsDouble().Nullable()
            .WithColumn("BcgTaxSum").AsDouble().Nullable()
            .WithColumn("BcgTaxSumF").AsDouble().Nullable()
            .WithColumn("BcgTaxSumS").AsDouble().Nullable()
            .WithColumn("TpwID").AsInt32().Nullable()
            .WithColumn("ChallanNo").AsString(32).Nullable()
            .WithColumn("ChallanBak").AsString(60).Nullable()
            .WithColumn("ChallanDat").AsDateTime().Nullable()
            .WithColumn("WddStatus").AsString(1).Nullable()
            .WithColumn("BcgVatGrp").AsString(8).Nullable()
            .WithColumn("BcgVatPcnt").AsDouble().Nullable()
            .WithColumn("SeqCode").AsInt16().Nullable()
            .WithColumn("Serial").AsInt32().Nullable()
            .WithColumn("SeriesStr").AsString(3).Nullable()
            .WithColumn("SubStr").AsString(3).Nullable()
            .WithColumn("BSRCode").AsString(25).Nullable()
            .WithColumn("LocCode").AsInt32().Nullable()
            .WithColumn("WTOnhldPst").AsDouble().Nullable()
            .WithColumn("UserSign2").AsInt16().Nullable()
            .WithColumn("BuildDesc").AsString(50).Nullable()
            .WithColumn("ResidenNum").AsString(1).Nullable()
            .WithColumn("OperatCode").AsString(1).Nullable()
            .WithColumn("UndOvDiffF").AsDouble().Nullable()
            .WithColumn("MIEntry").AsInt32().Nullable()
            .WithColumn("FreeText1").AsString(100).Nullable()
            .WithColumn("FreeText2").AsString(100).Nullable()
            .WithColumn("FreeText3").AsString(100).Nullable()
            .WithColumn("ShowDocNo").AsString(1).Nullable()
            .WithColumn("TDSInterst").AsDouble().Nullable()
            .WithColumn("TDSCharges").AsDouble().Nullable()
            .WithColumn("CUP").AsInt32().Nullable()
            .WithColumn("CIG").AsInt32().Nullable()
            .WithColumn("MIType").AsString(20).Nullable()
            .WithColumn("SupplCode").AsString(254).Nullable()
            .WithColumn("BPLId").AsInt32().Nullable()
            .WithColumn("BPLName").AsString(100).Nullable()
            .WithColumn("VATRegNum").AsString(32).Nullable()
            .WithColumn("BPLCentPmt").AsString(1).Nullable()
            .WithColumn("DraftKey").AsInt32().Nullable()
            .WithColumn("TDSFee").AsDouble().Nullable()
            .WithColumn("MinHeadCL").AsInt32().Nullable()
            .WithColumn("SEPADate").AsDateTime().Nullable()
            .WithColumn("U_IsAuto").AsInt16().Nullable()
            .WithColumn("U_IsBSPmnt").AsInt16().Nullable()
            .WithColumn("U_PayMthod").AsString(15).Nullable()
            .WithColumn("U_TrnfsNum").AsString(8).Nullable()
            .WithColumn("U_PaymtNum").AsString(254).Nullable()
            .WithColumn("U_DDAPayNum").AsString(254).Nullable()
            .WithColumn("U_DDAInfAdd").AsString(254).Nullable()
            .WithColumn("U_CIRTCode").AsString(46).Nullable()
            .WithColumn("U_BnkChgAmt").AsDouble().Nullable()
            .WithColumn("U_DtTransacaoCartao").AsDateTime().Nullable();
    }

    /// <summary>
    /// Creates RCT3 with 27 columns unless it already exists. DocNum and LineID are ordinary
    /// nullable integers with no key, so nothing stops two rows from sharing the same pair. Any
    /// link to ORCT rows exists only through values that a test inserts.
    /// </summary>
    private void CriacaoDaTabelaRct3()
    {
        // When RCT3 already exists, the method returns before any Create expression is queued, so
        // this migration adds no columns to it.
        if (Schema.Table(NomeDaTabelaRct3).Exists()) return;

        // CrCardNum allows 64 characters and VoucherNum 20. OCRH declares the matching columns as
        // CrdCardNum with 64 characters and VoucherNum with 27, so the names and lengths are not
        // identical between the two tables. MagnetStr allows 40 characters.
        Create.Table(NomeDaTabelaRct3)
            .WithColumn("DocNum").AsInt32().Nullable()
            .WithColumn("LineID").AsInt32().Nullable()
            .WithColumn("CreditCard").AsInt16().Nullable()
            .WithColumn("CreditAcct").AsString(15).Nullable()
            .WithColumn("CrCardNum").AsString(64).Nullable()
            .WithColumn("CardValid").AsDateTime().Nullable()
            .WithColumn("VoucherNum").AsString(20).Nullable()
            .WithColumn("OwnerIdNum").AsString(15).Nullable()
            .WithColumn("OwnerPhone").AsString(20).Nullable()
            .WithColumn("CrTypeCode").AsInt16().Nullable()
            .WithColumn("NumOfPmnts").AsInt16().Nullable()
            .WithColumn("FirstDue").AsDateTime().Nullable()
            .WithColumn("FirstSum").AsDouble().Nullable()
            .WithColumn("AddPmntSum").AsDouble().Nullable()
            .WithColumn("CreditSum").AsDouble().Nullable()
            .WithColumn("CreditCur").AsString(3).Nullable()
            .WithColumn("CreditRate").AsDouble().Nullable()
            .WithColumn("ConfNum").AsString(20).Nullable()
            .WithColumn("CreditType").AsString(1).Nullable()
            .WithColumn("CredPmnts").AsInt16().Nullable()
            .WithColumn("PlCrdStat").AsString(4).Nullable()
            .WithColumn("MagnetStr").AsString(40).Nullable()
            .WithColumn("SpiltCred").AsString(1).Nullable()
            .WithColumn("ConsolNum").AsInt32().Nullable()
            .WithColumn("ObjType").AsString(20).Nullable()
            .WithColumn("LogInstanc").AsInt32().Nullable()
            .WithColumn("U_IV_IB_NrComprovanteCartao").AsString(20).Nullable();
    }

    /// <summary>
    /// Creates OCRH, with 61 columns, when it is missing. This is the first table Up builds and the
    /// first that Down drops.
    /// </summary>
    private void CriacaoDaTabelaOcrh()
    {
        // The same guard as in the other creators: an existing OCRH stays exactly as it was found.
        if (Schema.Table(NomeDaTabelaOcrh).Exists()) return;

        // AbsId, RctAbs, RcptLineId and DepNum are nullable Int32 columns with no key or foreign
        // key. Any relation they have to rows in other tables is not enforced by the database.
        // U_MotivoCancelamento allows up to 1000 characters, the longest string column in this
        // migration. U_Parcela allows 2 characters, so a value such as "12" fits and "123" does
        // not. Recived and the other amount columns are doubles, like those in ORCT.
        Create.Table(NomeDaTabelaOcrh)
            .WithColumn("AbsId").AsInt32().Nullable()
            .WithColumn("CreditCard").AsInt16().Nullable()
            .WithColumn("CrdCardNum").AsString(64).Nullable()
            .WithColumn("CardValid").AsDateTime().Nullable()
            .WithColumn("VoucherNum").AsString(27).Nullable()
            .WithColumn("OwnerIdNum").AsString(15).Nullable()
            .WithColumn("OwnerPhone").AsString(20).Nullable()
            .WithColumn("CrTypeCode").AsInt16().Nullable()
            .WithColumn("NumOfPmnts").AsInt16().Nullable()
            .WithColumn("PayDate").AsDateTime().Nullable()
            .WithColumn("FirstSum").AsDouble().Nullable()
            .WithColumn("AddPmntSum").AsDouble().Nullable()
            .WithColumn("CreditSum").AsDouble().Nullable()
            .WithColumn("CreditCurr").AsString(3).Nullable()
            .WithColumn("CreditRate").AsDouble().Nullable()
            .WithColumn("ConfNum").AsString(20).Nullable()
            .WithColumn("CreditType").AsString(1).Nullable()
            .WithColumn("CreditDps").AsString(1).Nullable()
            .WithColumn("Deposited").AsString(1).Nullable()
            .WithColumn("DeposDate").AsDateTime().Nullable()
            .WithColumn("RctAbs").AsInt32().Nullable()
            .WithColumn("DepNum").AsInt32().Nullable()
            .WithColumn("AcctCode").AsString(15).Nullable()
            .WithColumn("CreditAcct").AsString(15).Nullable()
            .WithColumn("CardCode").AsString(15).Nullable()
            .WithColumn("Canceled").AsString(1).Nullable()
            .WithColumn("Storno").AsString(1).Nullable()
            .WithColumn("RcptLineId").AsInt32().Nullable()
            .WithColumn("Recived").AsDouble().Nullable()
            .WithColumn("Converted").AsString(1).Nullable()
            .WithColumn("ConvertTo").AsString(15).Nullable()
            .WithColumn("Transfered").AsString(1).Nullable()
            .WithColumn("Instance").AsInt16().Nullable()
            .WithColumn("UserSign").AsInt16().Nullable()
            .WithColumn("TransRef").AsString(20).Nullable()
            .WithColumn("CreateDate").AsDateTime().Nullable()
            .WithColumn("ConsolNum").AsInt32().Nullable()
            .WithColumn("Project").AsString(20).Nullable()
            .WithColumn("CardName").AsString(100).Nullable()
            .WithColumn("U_Reconhecido").AsInt32().Nullable()
            .WithColumn("U_ConciliadoMan").AsInt32().Nullable()
            .WithColumn("U_DataReconhecimento").AsDateTime().Nullable()
            .WithColumn("U_MotivoCancelamento").AsString(1000).Nullable()
            .WithColumn("U_DataCancelamento").AsDateTime().Nullable()
            .WithColumn("U_OrigemCancelamento").AsString(100).Nullable()
            .WithColumn("U_NumeroDocNsu").AsString(20).Nullable()
            .WithColumn("U_NrProcessoCbk").AsString(20).Nullable()
            .WithColumn("U_DataDoProcesso").AsDateTime().Nullable()
            .WithColumn("U_NumeroRvRo").AsString(20).Nullable()
            .WithColumn("U_DataDoRvRo").AsDateTime().Nullable()
            .WithColumn("U_ConciliacaoVendaId").AsInt32().Nullable()
            .WithColumn("U_ConciliacaoPagId").AsInt32().Nullable()
            .WithColumn("U_MovVendaId").AsInt32().Nullable()
            .WithColumn("U_MovPagamentoId").AsInt32().Nullable()
            .WithColumn("U_Banco").AsString(5).Nullable()
            .WithColumn("U_Agencia").AsString(10).Nullable()
            .WithColumn("U_ContaCorrente").AsString(20).Nullable()
            .WithColumn("U_DataDeVencimento").AsDateTime().Nullable()
            .WithColumn("U_Comprovante").AsString(20).Nullable()
            .WithColumn("U_Parcela").AsString(2).Nullable()
            .WithColumn("U_ParcelaLegado").AsString(20).Nullable();
    }

    /// <summary>
    /// Reverses Up by dropping each of the five tables, each behind its own existence check, so
    /// running it on a database where some tables are already missing still succeeds. Tables that
    /// existed before Up ran are dropped as well, because nothing records which ones this migration
    /// created.
    /// </summary>
    public override void Down()
    {
        // OCRH is dropped first, mirroring its place at the start of Up. No foreign keys are
        // declared, so the drop order does not matter.
        if (Schema.Table(NomeDaTabelaOcrh).Exists()) Delete.Table(NomeDaTabelaOcrh);
        if (Schema.Table(NomeDaTabelaRct3).Exists()) Delete.Table(NomeDaTabelaRct3);
        if (Schema.Table(NomeDaTabelaOrct).Exists()) Delete.Table(NomeDaTabelaOrct);
        if (Schema.Table(NomeDaTabelaOcrp).Exists()) Delete.Table(NomeDaTabelaOcrp);
        // As with the other drops, the existence check is evaluated while Down builds its
        // expressions, so each Delete.Table is queued only for a table that is present at that
        // moment.
        if (Schema.Table(NomeDaTabelaOcrc).Exists()) Delete.Table(NomeDaTabelaOcrc);
    }
}

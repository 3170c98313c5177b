/*
 * Defines a FluentMigrator migration that creates and drops a table named OBOE for the test
 * database structure. Up builds the table with an integer BoeKey primary key and well over a
 * hundred other columns, all nullable, including a group of U_-prefixed columns with longer text
 * and numeric fields. Down removes the same table. Both directions read the table name from one
 * shared field and first check whether the table exists, so running either step when the database
 * is already in that state changes nothing.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

/// <summary>
/// The runner orders migrations by this version number and records it once applied, so changing the
/// number makes the runner treat the class as a new, unapplied migration and run Up again.
/// </summary>
[Migration(20260101001700)]
public class _20260101001700_OBOE_Criacao_de_Tabela : Migration
{
    /// <summary>
    /// Up and Down both read this one name, so the table they create and drop is always the same;
    /// renaming it here changes both directions at once.
    /// </summary>
    private readonly string NomeDaTabela = "OBOE";

    /// <summary>
    /// Only creates the table; it never alters one that already exists, so column changes to an
    /// existing database need a separate migration.
    /// </summary>
    public override void Up()
    {
        // When a table with this name is already present, Up returns without creating anything and
        // without comparing its columns. An existing OBOE is kept with whatever shape it has, and
        // the migration is still recorded as applied.
        if (Schema.Table(NomeDaTabela).Exists()) return;

        // BoeKey is the only column without Nullable; as the primary key it is required, and
        // because no identity is declared, every insert must supply its own BoeKey value. Every
        // other column accepts null, so a row can be inserted with only the key and whichever
        // fields a test needs. AsString(n) sets the maximum text length, for example 1 for
        // single-character flags such as BoeStatus and 2000 for U_Observacao. Monetary and
        // percentage values use AsDouble, counters and references use AsInt32 or AsInt16, and
        // dates use AsDateTime.
        Create.Table(NomeDaTabela)
            .WithColumn("BoeKey").AsInt32().PrimaryKey()
            .WithColumn("BoeNum").AsInt32().Nullable()
            .WithColumn("BoeStatus").AsString(1).Nullable()
            .WithColumn("BoeType").AsString(1).Nullable()
            .WithColumn("DpsBankCod").AsString(30).Nullable()
            .WithColumn("DpsCntrCod").AsString(3).Nullable()
            .WithColumn("DueDate").AsDateTime().Nullable()
            .WithColumn("DpstAcct").AsString(50).Nullable()
            .WithColumn("DpstBranch").AsString(50).Nullable()
            .WithColumn("Details").AsString(50).Nullable()
            .WithColumn("TransRef").AsString(8).Nullable()
            .WithColumn("PmntDate").AsDateTime().Nullable()
            .WithColumn("PmntNum").AsInt32().Nullable()
            .WithColumn("BoeSum").AsDouble().Nullable()
            .WithColumn("BoeSumSC").AsDouble().Nullable()
            .WithColumn("BoeSumFC").AsDouble().Nullable()
            .WithColumn("CardCode").AsString(15).Nullable()
            .WithColumn("CardName").AsString(100).Nullable()
            .WithColumn("BoeAcct").AsString(15).Nullable()
            .WithColumn("Currency").AsString(3).Nullable()
            .WithColumn("Printed").AsString(1).Nullable()
            .WithColumn("TotalWords").AsString(100).Nullable()
            .WithColumn("Signature").AsString(155).Nullable()
            .WithColumn("TransNum").AsInt32().Nullable()
            .WithColumn("LinesSum").AsDouble().Nullable()
            .WithColumn("DdctPrcnt").AsDouble().Nullable()
            .WithColumn("Address").AsString(254).Nullable()
            .WithColumn("UpdateDate").AsDateTime().Nullable()
            .WithColumn("CreateDate").AsDateTime().Nullable()
            .WithColumn("VatTotal").AsDouble().Nullable()
            .WithColumn("VatTotalSC").AsDouble().Nullable()
            .WithColumn("VatTotalFC").AsDouble().Nullable()
            .WithColumn("VatCalcult").AsString(1).Nullable()
            .WithColumn("TaxDate").AsDateTime().Nullable()
            .WithColumn("DataSource").AsString(1).Nullable()
            .WithColumn("SumRfndCln").AsDouble().Nullable()
            .WithColumn("UserSign").AsInt16().Nullable()
            .WithColumn("PrintedBy").AsInt16().Nullable()
            .WithColumn("Transfered").AsString(1).Nullable()
            .WithColumn("Instance").AsInt16().Nullable()
            .WithColumn("LogInstanc").AsInt32().Nullable()
            .WithColumn("BPBankCod").AsString(30).Nullable()
            .WithColumn("BPBankNam").AsString(250).Nullable()
            .WithColumn("BPBankAct").AsString(50).Nullable()
            .WithColumn("BPBankBrnc").AsString(50).Nullable()
            .WithColumn("BPBankCtr").AsString(3).Nullable()
            .WithColumn("RefNum").AsString(254).Nullable()
            .WithColumn("IsReconcld").AsString(1).Nullable()
            .WithColumn("Comments").AsString(254).Nullable()
            .WithColumn("PayMethCod").AsString(15).Nullable()
            .WithColumn("DepositNum").AsInt32().Nullable()
            .WithColumn("PymMethNam").AsString(100).Nullable()
            .WithColumn("DeductSum").AsDouble().Nullable()
            .WithColumn("ControlKey").AsString(2).Nullable()
            .WithColumn("AgentCode").AsString(32).Nullable()
            .WithColumn("ReconcilNu").AsInt32().Nullable()
            .WithColumn("DepositTyp").AsString(1).Nullable()
            .WithColumn("CreatStatu").AsString(1).Nullable()
            .WithColumn("Ref2").AsString(254).Nullable()
            .WithColumn("PayEngSt1").AsString(1).Nullable()
            .WithColumn("PayEngSt2").AsString(1).Nullable()
            .WithColumn("PayEngSt3").AsString(3).Nullable()
            .WithColumn("StampTax").AsString(8).Nullable()
            .WithColumn("StmpTxAmnt").AsDouble().Nullable()
            .WithColumn("DpsActKey").AsInt32().Nullable()
            .WithColumn("OutBnkKey").AsInt32().Nullable()
            .WithColumn("Portfolio").AsString(8).Nullable()
            .WithColumn("VndCodeCEE").AsString(15).Nullable()
            .WithColumn("VndNameCEE").AsString(100).Nullable()
            .WithColumn("OurNum").AsInt32().Nullable()
            .WithColumn("BarcodeNum").AsString(120).Nullable()
            .WithColumn("BarcodeRep").AsString(100).Nullable()
            .WithColumn("OurNumChk").AsString(1).Nullable()
            .WithColumn("FolioPref").AsString(4).Nullable()
            .WithColumn("FolioNum").AsInt32().Nullable()
            .WithColumn("LPgFolioN").AsInt32().Nullable()
            .WithColumn("UserSign2").AsInt16().Nullable()
            .WithColumn("IntrstAmnt").AsDouble().Nullable()
            .WithColumn("DiscAmnt").AsDouble().Nullable()
            .WithColumn("FineAmnt").AsDouble().Nullable()
            .WithColumn("IntrstDate").AsDateTime().Nullable()
            .WithColumn("DiscDate").AsDateTime().Nullable()
            .WithColumn("FineDate").AsDateTime().Nullable()
            .WithColumn("PostType").AsString(1).Nullable()
            .WithColumn("IOFAmnt").AsDouble().Nullable()
            .WithColumn("ServFeeAm").AsDouble().Nullable()
            .WithColumn("OtherExAm").AsDouble().Nullable()
            .WithColumn("OtherInAm").AsDouble().Nullable()
            .WithColumn("U_SituacaoDoBoleto").AsInt32().Nullable()
            .WithColumn("U_TipoMeioPagamento").AsInt32().Nullable()
            .WithColumn("U_TipoTransf").AsInt32().Nullable()
            .WithColumn("U_CodigoBanco").AsString(8).Nullable()
            .WithColumn("U_TipoBoleto").AsInt32().Nullable()
            .WithColumn("U_CodigoBarras").AsString(254).Nullable()
            .WithColumn("U_LinhaDigitavel").AsString(254).Nullable()
            .WithColumn("U_NumeroDoDocumento").AsString(100).Nullable()
            .WithColumn("U_Vencimento").AsDateTime().Nullable()
            .WithColumn("U_ValorDoBoleto").AsDouble().Nullable()
            .WithColumn("U_Observacao").AsString(2000).Nullable()
            .WithColumn("U_VlDescAntecip1").AsDouble().Nullable()
            .WithColumn("U_PrcDescAntecip1").AsDouble().Nullable()
            .WithColumn("U_VlDescAntecip2").AsDouble().Nullable()
            .WithColumn("U_PrcDescAntecip2").AsDouble().Nullable()
            .WithColumn("U_CodigoContaDoForn").AsInt32().Nullable()
            .WithColumn("U_NumeroDaConta").AsString(30).Nullable()
            .WithColumn("U_NumeroDaAgencia").AsString(30).Nullable()
            .WithColumn("U_CodigoDoContrato").AsInt32().Nullable()
            .WithColumn("U_Finalidade").AsString(30).Nullable()
            .WithColumn("U_VlDaTransferencia").AsDouble().Nullable()
            .WithColumn("U_NossoNumeroBanco").AsString(15).Nullable()
            .WithColumn("U_FormaPagtoBanco").AsInt32().Nullable()
            .WithColumn("U_SegmentoDoBoleto").AsInt32().Nullable()
            .WithColumn("U_AutenticacaoPag").AsString(100).Nullable()
            .WithColumn("U_IdentificadorFgts").AsString(16).Nullable()
            .WithColumn("U_CodigoDaReceita").AsString(4).Nullable()
            .WithColumn("U_TipoDePagamento").AsString(4).Nullable()
            .WithColumn("U_Assinaturas").AsString(4).Nullable()
            .WithColumn("U_VlrPrincipDarf").AsDouble().Nullable()
            .WithColumn("U_VlrMultaDarf").AsDouble().Nullable()
            .WithColumn("U_VlrJuroDarf").AsDouble().Nullable()
            .WithColumn("U_DtReferenciaDarf").AsDateTime().Nullable()
            .WithColumn("U_ItemDeFormulario").AsDouble().Nullable()
            .WithColumn("U_BeneficPag").AsString(100).Nullable()
            .WithColumn("U_CnpjContribuinte").AsString(100).Nullable();
    }

    /// <summary>
    /// Reverses Up by dropping the whole table, so any rows stored in OBOE are lost when this runs.
    /// </summary>
    public override void Down()
    {
        // When the table is absent, Down returns without error, so rolling back twice or against a
        // database that never had the table is harmless.
        if (!Schema.Table(NomeDaTabela).Exists()) return;

        // Drops OBOE whenever it exists, including a table that Up skipped creating because it was
        // already there, since the existence check is the only condition.
        Delete.Table(NomeDaTabela);
    }
}

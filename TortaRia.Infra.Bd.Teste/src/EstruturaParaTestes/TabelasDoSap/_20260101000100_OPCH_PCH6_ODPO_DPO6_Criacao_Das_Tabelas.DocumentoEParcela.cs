/*
 * Builds the test database's document tables: each call to CriarTabelaDocumentoEParcela with a
 * suffix (for example "PCH") yields a header table "O" plus the suffix ("OPCH") and an installment
 * table named by the suffix plus "6" ("PCH6"). Both helpers live in the partial migration class
 * and work through its shared Schema, Create and Alter expression builders. The header is created
 * first with its core columns, then AlterarTabelaParaAdicionarMaisColunas appends the nullable
 * extra columns. Order matters, because the Alter step targets a table that must already exist.
 * Each table is guarded by an existence check, so a schema that already has these tables is left
 * as it is.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

public partial class _20260101000100_OPCH_PCH6_ODPO_DPO6_Criacao_Das_Tabelas : Migration
{
    /// <summary>
    /// Prepends "O" to the suffix so that it addresses the header table, and chains every column
    /// into one Alter expression. Each column is nullable, so rows inserted by tests can leave any
    /// of them out. The helper does no existence check of its own, so it relies on its caller to
    /// invoke it only on a header table that does not yet have these columns.
    /// </summary>
    private void AlterarTabelaParaAdicionarMaisColunas(string sufixoDaTabela)
    {
        // Column types and lengths here fix what test data can hold. For example, a 45-character
        // value would not fit U_ChaveAcesso at length 44, and a value above the Int16 range would
        // not fit U_TX_HoraSaid.
        Alter.Table("O" + sufixoDaTabela)
            .AddColumn("FreeChrg").AsDouble().Nullable()
            .AddColumn("FreeChrgFC").AsDouble().Nullable()
            .AddColumn("FreeChrgSC").AsDouble().Nullable()
            .AddColumn("NfeValue").AsDouble().Nullable()
            .AddColumn("FiscDocNum").AsString(100).Nullable()
            .AddColumn("RelatedTyp").AsInt32().Nullable()
            .AddColumn("RelatedEnt").AsInt32().Nullable()
            .AddColumn("CCDEntry").AsInt32().Nullable()
            .AddColumn("NfePrntFo").AsInt32().Nullable()
            .AddColumn("ZrdAbs").AsInt32().Nullable()
            .AddColumn("POSRcptNo").AsInt32().Nullable()
            .AddColumn("FoCTax").AsDouble().Nullable()
            .AddColumn("FoCTaxFC").AsDouble().Nullable()
            .AddColumn("FoCTaxSC").AsDouble().Nullable()
            .AddColumn("TpCusPres").AsInt32().Nullable()
            .AddColumn("ExcDocDate").AsDateTime().Nullable()
            .AddColumn("FoCFrght").AsDouble().Nullable()
            .AddColumn("FoCFrghtFC").AsDouble().Nullable()
            .AddColumn("FoCFrghtSC").AsDouble().Nullable()
            .AddColumn("InterimTyp").AsInt16().Nullable()
            .AddColumn("PTICode").AsString(5).Nullable()
            .AddColumn("Letter").AsString(1).Nullable()
            .AddColumn("FolNumFrom").AsInt32().Nullable()
            .AddColumn("FolNumTo").AsInt32().Nullable()
            .AddColumn("FolSeries").AsInt32().Nullable()
            .AddColumn("SplitTax").AsDouble().Nullable()
            .AddColumn("SplitTaxFC").AsDouble().Nullable()
            .AddColumn("SplitTaxSC").AsDouble().Nullable()
            .AddColumn("U_B1SYS_ConnTypeCode").AsInt16().Nullable()
            .AddColumn("U_B1SYS_TensGrpCode").AsInt16().Nullable()
            .AddColumn("U_B1SYS_EnergConsCls").AsInt16().Nullable()
            .AddColumn("U_B1SYS_ParticipantC").AsString(25).Nullable()
            .AddColumn("U_B1SYS_SubscrCode").AsInt16().Nullable()
            .AddColumn("U_B1SYS_MeterCode").AsString(25).Nullable()
            .AddColumn("U_B1SYS_RevIndC510").AsInt16().Nullable()
            .AddColumn("U_B1SYS_RevIndD600").AsInt16().Nullable()
            .AddColumn("U_B1SYS_RevIndD510").AsInt16().Nullable()
            .AddColumn("U_B1SYS_FisDocStatus").AsString(2).Nullable()
            .AddColumn("U_B1SYS_CargoTranTyp").AsString(2).Nullable()
            .AddColumn("U_B1SYS_BpSenCNPJ").AsString(100).Nullable()
            .AddColumn("U_B1SYS_BPSenIE").AsString(100).Nullable()
            .AddColumn("U_B1SYS_BPSenCPF").AsString(100).Nullable()
            .AddColumn("U_B1SYS_BPSenIBGE").AsString(10).Nullable()
            .AddColumn("U_B1SYS_BpRecCNPJ").AsString(100).Nullable()
            .AddColumn("U_B1SYS_BPRecIE").AsString(100).Nullable()
            .AddColumn("U_B1SYS_BPRecCPF").AsString(100).Nullable()
            .AddColumn("U_B1SYS_BPRecIBGE").AsString(10).Nullable()
            .AddColumn("U_B1SYS_TaxID12").AsString(50).Nullable()
            .AddColumn("U_B1SYS_ImportProc").AsInt16().Nullable()
            .AddColumn("U_B1SYS_CNPJFromC").AsString(25).Nullable()
            .AddColumn("U_B1SYS_StateOfTP").AsString(25).Nullable()
            .AddColumn("U_ChaveAcesso").AsString(44).Nullable()
            .AddColumn("U_TX_DtSaid").AsDateTime().Nullable()
            .AddColumn("U_TX_HoraSaid").AsInt16().Nullable()
            .AddColumn("U_ChaveAutenticacao").AsString(44).Nullable()
            .AddColumn("U_TX_OrigemIbge").AsString(7).Nullable()
            .AddColumn("U_SituacaoDocumento").AsString(2).Nullable()
            .AddColumn("U_TX_IndNatFrete").AsString(1).Nullable()
            .AddColumn("U_ObjectId").AsString(254).Nullable()
            .AddColumn("U_ObjectType").AsString(254).Nullable()
            .AddColumn("U_IB_OrderType").AsString(2).Nullable()
            .AddColumn("U_IB_Conference").AsString(2).Nullable()
            .AddColumn("U_IB_RefDocEntry").AsInt32().Nullable()
            .AddColumn("U_IB_OrderEntry").AsInt32().Nullable()
            .AddColumn("U_IB_DocDateTime").AsDateTime().Nullable()
            .AddColumn("U_IB_NegocId").AsInt32().Nullable()
            .AddColumn("U_IB_MedicalProcDate").AsDateTime().Nullable()
            .AddColumn("U_IB_CardCodeDoctor").AsString(20).Nullable()
            .AddColumn("U_IB_CardCodeNurse").AsString(20).Nullable()
            .AddColumn("U_IB_Patient").AsString(200).Nullable()
            .AddColumn("U_IB_MedicalProc").AsString(254).Nullable()
            .AddColumn("U_IB_CardCodeBilling").AsString(20).Nullable()
            .AddColumn("U_IB_IndirectSale").AsString(2).Nullable()
            .AddColumn("U_VencOrigi").AsDateTime().Nullable()
            .AddColumn("U_IB_SaleOperation").AsString(4).Nullable()
            .AddColumn("U_TX_DtComp").AsDateTime().Nullable()
            .AddColumn("U_TX_IsDeCon").AsString(2).Nullable()
            .AddColumn("U_TX_Participacao").AsString(60).Nullable()
            .AddColumn("U_TX_TipoUtilizacao").AsString(1).Nullable()
            .AddColumn("U_TX_QueryPrint").AsString(250).Nullable()
            .AddColumn("U_IB_ObFiscal").AsString(50).Nullable()
            .AddColumn("U_IB_ANFISCAL").AsString(30).Nullable()
            .AddColumn("U_IB_NFNDT").AsInt32().Nullable()
            .AddColumn("U_IB_MESORIG").AsInt16().Nullable()
            .AddColumn("U_IB_VencOrig2").AsDateTime().Nullable()
            .AddColumn("U_IB_VencOrig3").AsDateTime().Nullable()
            .AddColumn("U_IB_VencOrig4").AsDateTime().Nullable()
            .AddColumn("U_TX_Just").AsString(250).Nullable()
            .AddColumn("U_IB_ApprovalSales").AsString(1).Nullable()
            .AddColumn("U_IB_CardNameBilling").AsString(100).Nullable()
            .AddColumn("U_IB_Pedido_id").AsInt32().Nullable()
            .AddColumn("U_IB_Agreement").AsString(25).Nullable()
            .AddColumn("U_TX_DctfReceita").AsString(7).Nullable();
    }

    /// <summary>
    /// Creates the header table "O" + pchOuDpoOuTpc and its installment table pchOuDpoOuTpc + "6"
    /// with the columns that the queries read, ObjType defaulting to the document's object code,
    /// then adds the optional header columns.
    /// </summary>
    private void CriarTabelaDocumentoEParcela(string pchOuDpoOuTpc, string objType)
    {
        // If the header table already exists, both its creation and the extra-column step are
        // skipped. Control then falls through to the installment check, so a rerun against an
        // existing header does not fail.
        if (!Schema.Table("O" + pchOuDpoOuTpc).Exists())
        {
            // DocEntry is the only key column. ObjType has no Nullable() call, so in
            // FluentMigrator it is NOT NULL, and inserts that omit it receive the objType passed
            // in. Every other column is nullable, so test inserts can fill just the columns a
            // query reads.
            Create.Table("O" + pchOuDpoOuTpc)
                .WithColumn("DocEntry").AsInt32().PrimaryKey()
                .WithColumn("DocNum").AsInt32().Nullable()
                .WithColumn("ObjType").AsString(20).WithDefaultValue(objType)
                .WithColumn("Serial").AsInt32().Nullable()
                .WithColumn("SeriesStr").AsString(3).Nullable()
                .WithColumn("Series").AsInt32().Nullable()
                .WithColumn("CardCode").AsString(15).Nullable()
                .WithColumn("CardName").AsString(100).Nullable()
                .WithColumn("DocDate").AsDateTime().Nullable()
                .WithColumn("DocDueDate").AsDateTime().Nullable()
                .WithColumn("TaxDate").AsDateTime().Nullable()
                .WithColumn("DocStatus").AsString(1).Nullable()
                .WithColumn("CANCELED").AsString(1).Nullable()
                .WithColumn("DocCur").AsString(3).Nullable()
                .WithColumn("DocRate").AsDouble().Nullable()
                .WithColumn("DocTotal").AsDouble().Nullable()
                .WithColumn("DocTotalFC").AsDouble().Nullable()
                .WithColumn("PaidToDate").AsDouble().Nullable()
                .WithColumn("VatSum").AsDouble().Nullable()
                .WithColumn("Comments").AsString(254).Nullable()
                .WithColumn("PeyMethod").AsString(15).Nullable()
                .WithColumn("NumAtCard").AsString(100).Nullable()
                .WithColumn("GroupNum").AsInt32().Nullable()
                .WithColumn("PayBlock").AsString(1).Nullable()
                .WithColumn("OwnerCode").AsInt32().Nullable()
                .WithColumn("UserSign").AsInt32().Nullable()
                .WithColumn("BPLId").AsInt32().Nullable()
                .WithColumn("BPLName").AsString(100).Nullable()
                .WithColumn("Project").AsString(20).Nullable()
                .WithColumn("DocType").AsString(1).Nullable()
                .WithColumn("SlpCode").AsInt32().Nullable()
                .WithColumn("ShipToCode").AsString(50).Nullable()
                .WithColumn("TrnspCode").AsInt32().Nullable()
                .WithColumn("WTSum").AsDouble().Nullable()
                .WithColumn("Header").AsString(254).Nullable()
                .WithColumn("Footer").AsString(254).Nullable();

            // Sits inside the creation branch, so the extra columns are added only in the same run
            // that created the header table. A header that already existed gets none of them added
            // here.
            AlterarTabelaParaAdicionarMaisColunas(pchOuDpoOuTpc);
        }

        // This check is independent of the header branch. The installment table is created even
        // when the header already existed, and the early return leaves an existing installment
        // table untouched.
        if (Schema.Table(pchOuDpoOuTpc + "6").Exists())
            return;

        // Both DocEntry and InstlmntID are marked PrimaryKey, which gives a composite key of one
        // row per installment per document. For example, rows (10, 1) and (10, 2) can coexist,
        // while a second (10, 1) is rejected. No foreign key to the header table is declared, so
        // installments can be inserted without a matching header row. ObjType again takes the
        // objType default when it is omitted.
        Create.Table(pchOuDpoOuTpc + "6")
            .WithColumn("DocEntry").AsInt32().PrimaryKey()
            .WithColumn("InstlmntID").AsInt32().PrimaryKey()
            .WithColumn("ObjType").AsString(20).WithDefaultValue(objType)
            .WithColumn("DueDate").AsDateTime().Nullable()
            .WithColumn("InstPrcnt").AsDouble().Nullable()
            .WithColumn("InsTotal").AsDouble().Nullable()
            .WithColumn("InsTotalFC").AsDouble().Nullable()
            .WithColumn("PaidToDate").AsDouble().Nullable()
            .WithColumn("PaidFC").AsDouble().Nullable()
            .WithColumn("Status").AsString(1).Nullable()
            .WithColumn("WTSum").AsDouble().Nullable()
            .WithColumn("U_CodigoDeBarras").AsString(254).Nullable();
    }
}

/*
 * Builds in-memory table rows for tests of bank-billing document printing. Each row is a
 * dictionary from column name to value, and every call returns a new list, so a test can alter its
 * copy freely. The rows are tied together only by the arguments passed in: documentoId joins the
 * document, its installment and its address; modeloId joins the model row to the document's Model
 * column; and formaDePagamento joins the payment-method row to the document and the installment.
 * Callers must pass the same values to each method for the rows to match.
 */
namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.DocumentosImpressao;

public static class DadosDeDocumentoImpressaoParaTeste
{
    /// <summary>
    /// Object type written into ObjType of the document and installment rows and into ObjectType of
    /// the address row, so all three refer to the same kind of document.
    /// </summary>
    public const int DocumentoTipo = 18;
    /// <summary>
    /// Partner code shared by the document's CardCode and by each journal line's ShortName, linking
    /// the document and the entry lines to one partner.
    /// </summary>
    public const string ParceiroCodigo = "F000001";

    /// <summary>
    /// One model row whose AbsEntry is the given id. Pass the same value as modeloId to
    /// ObterDocumentos so the document's Model column points at this row.
    /// </summary>
    public static List<Dictionary<string, object>> ObterModelos(int modeloId) =>
        [
            new()
            {
                ["AbsEntry"] = modeloId,
                ["NfmCode"] = "55",
                ["NfmName"] = "Nota fiscal",
                ["NfmDescrip"] = "Modelo 55"
            }
        ];

    /// <summary>
    /// One payment-method row keyed by PayMethCod. The same code goes to the document's PeyMethod
    /// and to the installment's U_IB_FormaPgto.
    /// </summary>
    public static List<Dictionary<string, object>> ObterFormasDePagamento(string formaDePagamento) =>
        [
            new()
            {
                ["PayMethCod"] = formaDePagamento,
                ["Descript"] = "Boleto DPI",
                ["Type"] = "I",
                ["BankTransf"] = "B"
            }
        ];

    /// <summary>
    /// One open, uncancelled document with nothing paid. Its totals match ObterParcelas: a single
    /// installment (Installmnt 1) covers 100 percent, so DocTotal 150 equals InsTotal 150 and
    /// DocTotalFC 145 equals InsTotalFC 145. DocDueDate is the same as the installment's DueDate.
    /// </summary>
    public static List<Dictionary<string, object>> ObterDocumentos(
        int documentoId,
        int modeloId,
        string formaDePagamento
    ) =>
        [
            new()
            {
                ["DocEntry"] = documentoId,
                ["DocNum"] = 18001,
                ["ObjType"] = DocumentoTipo,
                ["CANCELED"] = "N",
                ["DocStatus"] = "O",
                ["TaxDate"] = new DateTime(2026, 8, 14),
                ["DocDate"] = new DateTime(2026, 8, 14),
                ["DocDueDate"] = new DateTime(2026, 9, 14),
                ["CardCode"] = ParceiroCodigo,
                ["CardName"] = "Empresa Teste LTDA",
                ["Model"] = modeloId,
                ["Serial"] = 18001,
                ["SeriesStr"] = "1",
                ["SeqCode"] = 1,
                ["NumAtCard"] = "REF-DPI-18001",
                ["Installmnt"] = 1,
                ["DocTotal"] = 150m,
                ["DocTotalFC"] = 145m,
                ["PaidToDate"] = 0m,
                ["PeyMethod"] = formaDePagamento,
                ["BPLId"] = 1,
                ["Project"] = "DPI",
                ["Comments"] = "Documento para impressão",
                ["DocCur"] = "BRL",
                ["GroupNum"] = 30,
                ["DocRate"] = 1m,
                ["TrnspCode"] = 2,
                ["U_WB_RouteNumber"] = "ROTA-DPI",
                ["DocType"] = "I",
                ["SlpCode"] = 7,
                ["PayBlock"] = "N",
                ["U_GenerateBoeByServ"] = 1,
                ["U_BoletoGeradoServ"] = 0,
                ["U_BoeServiceStatus"] = 0,
                ["U_BoeStatus"] = 0,
                ["U_DanfeServiceStatus"] = 0,
                ["U_XmlServiceStatus"] = 0,
                ["U_BoeSavedByService"] = 0,
                ["U_NrTentaGerarBoleto"] = 2,
                ["U_NrImpressaoNfe"] = 3,
                ["Header"] = string.Empty,
                ["Footer"] = string.Empty,
                ["U_TX_PDV_NF_21_22_Gerado"] = false,
                ["U_IB_NumeroFaturaDDA"] = "FAT-DOC-DPI",
                ["CtlAccount"] = "2.01.01",
                ["U_TX_NDfe"] = "18001",
                ["ShipToCode"] = string.Empty
            }
        ];

    /// <summary>
    /// One open, unpaid installment. DocEntry and ObjType repeat the document row's keys, and the
    /// payment method is the one given to ObterDocumentos.
    /// </summary>
    public static List<Dictionary<string, object>> ObterParcelas(int documentoId, string formaDePagamento) =>
        [
            new()
            {
                ["DocEntry"] = documentoId,
                ["ObjType"] = DocumentoTipo,
                ["InstlmntID"] = 1,
                ["DueDate"] = new DateTime(2026, 9, 14),
                ["InstPrcnt"] = 100m,
                ["InsTotal"] = 150m,
                ["InsTotalFC"] = 145m,
                ["PaidToDate"] = 0m,
                ["Paid"] = 0m,
                ["PaidFC"] = 0m,
                ["WTSum"] = 0m,
                ["Status"] = "O",
                ["U_IB_GerarBoleto"] = "1",
                ["U_IB_FormaPgto"] = formaDePagamento,
                ["U_InformacaoCobranca"] = "Cobrança da parcela"
            }
        ];

    /// <summary>
    /// Billing address row for the document, keyed by DocEntry plus ObjectType rather than the
    /// ObjType used by the other rows.
    /// </summary>
    public static List<Dictionary<string, object>> ObterEnderecos(int documentoId) =>
        [
            new()
            {
                ["DocEntry"] = documentoId,
                ["ObjectType"] = DocumentoTipo,
                ["StateB"] = "SC",
                ["CountyB"] = "4205407"
            }
        ];

    /// <summary>
    /// One open journal entry. lancamentoId fills TransId and, as text, BaseRef. tipoDocumento
    /// fills both ObjType and TransType, so the entry can carry a type other than DocumentoTipo.
    /// </summary>
    public static List<Dictionary<string, object>> ObterLancamentos(int lancamentoId, int tipoDocumento) =>
        [
            new()
            {
                ["TransId"] = lancamentoId,
                ["ObjType"] = tipoDocumento,
                ["TransType"] = tipoDocumento,
                ["BtfStatus"] = "O",
                ["BaseRef"] = lancamentoId.ToString(),
                ["RefDate"] = new DateTime(2026, 8, 14),
                ["DueDate"] = new DateTime(2026, 9, 14),
                ["Memo"] = "Lançamento para impressão",
                ["Project"] = "DPI",
                ["TransRate"] = 1m,
                ["TransCurr"] = "BRL",
                ["OrignCurr"] = "BRL",
                ["U_IB_NumeroFaturaDDA"] = "FAT-DPI"
            }
        ];

    /// <summary>
    /// Two lines of that entry that differ only in Line_ID, 1 and 2. saldoDebito fills Debit,
    /// BalDueDeb, FCDebit and BalFcDeb, and saldoCredito fills Credit, BalDueCred and FCCredit, so
    /// each line's open balance equals its full amount. For example, saldoDebito 150 and
    /// saldoCredito 0 give two lines, each with 150 debit and 150 open, for 300 across the entry.
    /// </summary>
    public static List<Dictionary<string, object>> ObterLinhasDoLancamento(
        int lancamentoId,
        int tipoDocumento,
        decimal saldoDebito,
        decimal saldoCredito
    ) =>
        [
            new()
            {
                ["TransId"] = lancamentoId,
                ["ObjType"] = tipoDocumento,
                ["TransType"] = tipoDocumento,
                ["Line_ID"] = 1,
                ["ShortName"] = ParceiroCodigo,
                ["Account"] = "1.01.01",
                ["DueDate"] = new DateTime(2026, 9, 14),
                ["BPLId"] = 1,
                ["Debit"] = saldoDebito,
                ["Credit"] = saldoCredito,
                ["BalDueDeb"] = saldoDebito,
                ["BalDueCred"] = saldoCredito,
                ["FCDebit"] = saldoDebito,
                ["FCCredit"] = saldoCredito,
                ["BalFcDeb"] = saldoDebito,
                ["LineMemo"] = "Parcela do lançamento",
                ["Ref1"] = "REF-DPI",
                ["U_InformacaoCobranca"] = "Cobrança do lançamento"
            },
            new()
            {
                ["TransId"] = lancamentoId,
                ["ObjType"] = tipoDocumento,
                ["TransType"] = tipoDocumento,
                ["Line_ID"] = 2,
                ["ShortName"] = ParceiroCodigo,
                ["Account"] = "1.01.01",
                ["DueDate"] = new DateTime(2026, 9, 14),
                ["BPLId"] = 1,
                ["Debit"] = saldoDebito,
                ["Credit"] = saldoCredito,
                ["BalDueDeb"] = saldoDebito,
                ["BalDueCred"] = saldoCredito,
                ["FCDebit"] = saldoDebito,
                ["FCCredit"] = saldoCredito,
                ["BalFcDeb"] = saldoDebito,
                ["LineMemo"] = "Parcela do lançamento",
                ["Ref1"] = "REF-DPI",
                ["U_InformacaoCobranca"] = "Cobrança do lançamento"
            }
        ];
}

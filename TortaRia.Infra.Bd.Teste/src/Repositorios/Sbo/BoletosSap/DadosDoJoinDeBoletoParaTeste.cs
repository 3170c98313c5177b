/*
 * Builds sample rows for the tables named by the constants at the end, each as a dictionary from
 * field name to value. Key values are passed in so a test can give related rows matching keys. The
 * default object types equal ObjTypeIncomingPayment, ObjTypeInvoice and ObjTypeJournalEntry.
 */
namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.BoletosSap;

public static class DadosDoJoinDeBoletoParaTeste

{
    /// <summary>
    /// DocNum repeats docEntry. BoeAbs is added only when chaveBoleto has a value, so with null the
    /// key is absent rather than holding null.
    /// </summary>
    public static Dictionary<string, object?> ObterContaReceberParaTeste(int docEntry, int filialId = 1, int? chaveBoleto = null, string objType = "24")
    {
        var resultado = new Dictionary<string, object?>
        {
            ["DocEntry"] = docEntry,
            ["DocNum"] = docEntry,
            ["ObjType"] = objType,
            ["BPLId"] = filialId,
            ["CardCode"] = "C000001",
            ["CardName"] = "Cliente Teste",
            ["CashAcct"] = "1.1.1.01"
        };

        if (chaveBoleto.HasValue)
            resultado["BoeAbs"] = chaveBoleto.Value;

        return resultado;
    }

    /// <summary>
    /// The defaults put objType at ObjTypeIncomingPayment and invType at ObjTypeInvoice. SumApplied
    /// is fixed at 1000, the same as the default InsTotal of an installment row.
    /// </summary>
    public static Dictionary<string, object?> ObterContaReceberLinhaParaTeste(int docNum, int docEntry, int instId, int docLine = 0, string objType = "24", string invType = "13")
    {
        return new Dictionary<string, object?>
        {
            ["DocNum"] = docNum,
            ["ObjType"] = objType,
            ["DocEntry"] = docEntry,
            ["InvType"] = invType,
            ["InstId"] = instId,
            ["DocLine"] = docLine,
            ["SumApplied"] = 1000d
        };
    }

    /// <summary>
    /// insTotal arrives as decimal and is stored as double, so the default 1000m becomes 1000.0.
    /// Status is always O.
    /// </summary>
    public static Dictionary<string, object?> ObterParcelaInvoiceParaTeste(int docEntry, int instlmntId, decimal insTotal = 1000m, string objType = "13")
    {
        return new Dictionary<string, object?>
        {
            ["DocEntry"] = docEntry,
            ["ObjType"] = objType,
            ["InstlmntID"] = instlmntId,
            ["InsTotal"] = (double)insTotal,
            ["Status"] = "O"
        };
    }

    /// <summary>
    /// DocNum and Serial both take serial.
    /// </summary>
    public static Dictionary<string, object?> ObterDocumentoInvoiceParaTeste(int docEntry, int serial, string objType = "13")
    {
        return new Dictionary<string, object?>
        {
            ["DocEntry"] = docEntry,
            ["ObjType"] = objType,
            ["DocNum"] = serial,
            ["Serial"] = serial
        };
    }

    /// <summary>
    /// CreatedBy holds docEntry, and valorDebito is stored as double like InsTotal.
    /// </summary>
    public static Dictionary<string, object?> ObterLancamentoContabilLinhaParaTeste(int transacaoId, int linhaId, int docEntry, decimal valorDebito = 1000m, string objType = "30", string transType = "30")
    {
        return new Dictionary<string, object?>
        {
            ["TransId"] = transacaoId,
            ["Line_ID"] = linhaId,
            ["ObjType"] = objType,
            ["TransType"] = transType,
            ["CreatedBy"] = docEntry,
            ["Debit"] = (double)valorDebito
        };
    }

    /// <summary>
    /// CreatedBy here holds documentoId, the same field the line row fills from docEntry.
    /// </summary>
    public static Dictionary<string, object?> ObterLancamentoContabilParaTeste(int transacaoId, int numero, int documentoId, string objType = "30")
    {
        return new Dictionary<string, object?>
        {
            ["TransId"] = transacaoId,
            ["ObjType"] = objType,
            ["Number"] = numero,
            ["CreatedBy"] = documentoId
        };
    }

    /// <summary>
    /// Table names and object type codes that match the keys and defaults used above.
    /// </summary>
    public const string TabelaContaReceber = "ORCT";
    public const string TabelaContaReceberLinha = "RCT2";
    public const string TabelaParcelaInvoice = "INV6";
    public const string TabelaDocumentoInvoice = "OINV";
    public const string TabelaLancamentoContabilLinha = "JDT1";
    public const string TabelaLancamentoContabil = "OJDT";
    public const string ObjTypeInvoice = "13";
    public const string ObjTypeIncomingPayment = "24";
    public const string ObjTypeJournalEntry = "30";
}

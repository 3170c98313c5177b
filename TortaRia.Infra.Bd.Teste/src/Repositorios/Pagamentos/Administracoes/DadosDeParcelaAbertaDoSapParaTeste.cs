/*
 * Supplies one linked set of rows, as dictionaries keyed by column name, for a supplier, a
 * purchase document, its single installment, and a journal entry with one line; the method
 * comments name the tables OCRD, OPCH, PCH6, OJDT and JDT1. The rows point to each other through
 * shared values: the supplier code in CardCode and ShortName, DocEntry 1 in the document and the
 * installment, TransId 500 in both journal rows, and the text "18" in ObjType and TransType. Each
 * method returns a new dictionary, and dates follow DateTime.Today at call time.
 */
namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.Administracoes;

public static class DadosDeParcelaAbertaDoSapParaTeste
{
    public const string CodigoDoFornecedor = "F000001";
    public const int TipoDocumento = 18;
    /// <summary>
    /// DocumentoId and ParcelaId match the DocEntry 1 and InstlmntID 1 in the document and
    /// installment rows, but those rows write literals rather than reading these constants.
    /// </summary>
    public const int DocumentoId = 1;
    public const int ParcelaId = 1;
    private const int LancamentoContabilId = 500;
    public const int NumeroDaNota = 700;

    /// <summary>
    /// Gives the string "18" for the ObjType and TransType columns, which hold text here, while
    /// TipoDocumento stays an int.
    /// </summary>
    private static string TipoDocumentoDoSap => TipoDocumento.ToString();

    /// <summary>
    /// Equals the installment's InsTotal and the journal line's Debit and BalDueCred, which are
    /// written as literals, so changing this constant alone leaves those rows at 1000.
    /// </summary>
    public const decimal SaldoDaParcela = 1000m;

    /// <summary>
    /// Obtém os dados do fornecedor para inserção em OCRD
    /// </summary>
    public static Dictionary<string, object> ObterFornecedor()
    {
        return new Dictionary<string, object>
        {
            { "CardCode", CodigoDoFornecedor },
            { "CardName", "Fornecedor Teste" },
            { "CardType", "S" },
            { "GroupCode", (short)1 },
            { "BankCode", "001" },
            { "DflAccount", "12345" },
            { "DflBranch", "6789" },
            { "BankCtlKey", "0" }
        };
    }

    /// <summary>
    /// Obtém os dados do documento de compra para inserção em OPCH
    /// </summary>
    public static Dictionary<string, object> ObterDocumentoDeCompra()
    {
        return new Dictionary<string, object>
        {
            { "DocEntry", 1 },
            { "DocNum", 1001 },
            { "ObjType", TipoDocumentoDoSap },
            { "CardCode", CodigoDoFornecedor },
            { "DocRate", 1.0d },
            { "TaxDate", DateTime.Today },
            { "DocCur", "BRL" },
            { "VatSum", 0.0d },
            { "UserSign", (short)1 },
            { "GroupNum", 1 },
            { "PayBlock", "N" },
            { "OwnerCode", 0 },
            { "Serial", NumeroDaNota }
        };
    }

    /// <summary>
    /// Obtém os dados da parcela do documento para inserção em PCH6
    /// </summary>
    public static Dictionary<string, object> ObterParcelaDoDocumento()
    {
        // The installment is open: Status is "O", nothing is paid, and InsTotal is 1000 at 100
        // percent, which leaves a balance equal to SaldoDaParcela.
        return new Dictionary<string, object>
        {
            { "DocEntry", 1 },
            { "InstlmntID", (short)1 },
            { "DueDate", DateTime.Today.AddDays(5) },
            { "InstPrcnt", 100m },
            { "InsTotal", 1000m },
            { "PaidToDate", 0m },
            { "Paid", 0m },
            { "WTSum", 0m },
            { "Status", "O" },
            { "ObjType", TipoDocumentoDoSap },
            { "U_CodigoDeBarras", "00190000090123456789012345678901234567890123" },
            { "U_IB_TipoImposto", 0 }
        };
    }

    /// <summary>
    /// Obtém os dados do lançamento contábil para inserção em OJDT
    /// </summary>
    public static Dictionary<string, object> ObterLancamentoContabil()
    {
        return new Dictionary<string, object>
        {
            { "TransId", LancamentoContabilId },
            { "RefDate", DateTime.Today },
            { "DueDate", DateTime.Today.AddDays(5) },
            { "TaxDate", DateTime.Today },
            { "CreatedBy", 1 },
            { "TransRate", 1m },
            { "TransCurr", "BRL" }
        };
    }

    /// <summary>
    /// Obtém os dados do lançamento contábil da linha para inserção em JDT1
    /// </summary>
    public static Dictionary<string, object> ObterLancamentoContabilLinha()
    {
        // Amounts here are boxed as double, unlike the decimal amounts in the installment row, so
        // a consumer reading them gets a different type.
        return new Dictionary<string, object>
        {
            { "TransId", LancamentoContabilId },
            { "CreatedBy", 1 },
            { "TransType", TipoDocumentoDoSap },
            { "ShortName", CodigoDoFornecedor },
            { "RefDate", DateTime.Today },
            { "DueDate", DateTime.Today.AddDays(5) },
            { "SourceLine", (short)1 },
            { "Credit", 0.0d },
            { "Debit", 1000.0d },
            { "BalDueCred", 1000.0d },
            { "BalDueDeb", 0.0d },
            { "BalFcCred", 0.0d },
            { "BalFcDeb", 0.0d },
            { "FCCredit", 0.0d },
            { "FCDebit", 0.0d },
            { "BPLId", 1 }, // Matriz
            { "BPLName", "Filial Teste" },
            { "Line_ID", 1 },
            { "UserSign", (short)1 },
            { "PayBlock", "N" },
            { "U_IB_TipoImposto", 0 }
        };
    }
}

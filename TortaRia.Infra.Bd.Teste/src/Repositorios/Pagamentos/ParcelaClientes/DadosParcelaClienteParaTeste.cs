/*
 * Supplies fixed test data: a domain ParcelaCliente, plus key-value rows for a business partner,
 * an accounting entry header and one line of that entry. The rows are linked only through the
 * shared constants. CardCode and ShortName both carry CodigoCliente, TransId carries TransacaoId
 * in the header and the line, and CreatedBy carries DocumentoId. Dates are read from
 * DateTime.Today on each call, so values built on either side of midnight differ.
 */
namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.ParcelaClientes;

using MeldeVel.Dominio.Pagamentos.ParcelaClientes;

public static class DadosParcelaClienteParaTeste
{
    public const string CodigoCliente = "C000001";
    /// <summary>
    /// Equals the Credit and BalDueCred amounts written by ObterLancamentoContabilLinha.
    /// </summary>
    public const decimal SaldoDaParcela = 1500;
    public const int TransacaoId = 700;
    public const int DocumentoId = 200;
    public const int NumeroDaParcela = 1;

    /// <summary>
    /// Each omitted argument takes a fixed default, and omitted dates become DateTime.Today. The
    /// balance defaults to 0, not SaldoDaParcela. The document type is stored as the enum's int
    /// value.
    /// </summary>
    public static ParcelaCliente ObterParcelaCliente(
        int numeroInterno = 200,
        string codigoCliente = CodigoCliente,
        string codigoBloqueioPagamento = "N",
        DateTime? dataDocumento = null,
        DateTime? dataLancamento = null,
        DateTime? dataVencimento = null,
        int codigoDaFilial = 1,
        decimal saldoParcela = 0,
        TiposDeDocumentosDaParcelaClienteEnum codigoDoTipoDeDocumento = TiposDeDocumentosDaParcelaClienteEnum.Outros) =>
        new()
        {
            NumeroInterno = numeroInterno,
            CodigoCliente = codigoCliente,
            CodigoBloqueioPagamento = codigoBloqueioPagamento,
            DataDocumento = dataDocumento ?? DateTime.Today,
            DataLancamento = dataLancamento ?? DateTime.Today,
            DataVencimento = dataVencimento ?? DateTime.Today,
            CodigoDaFilial = codigoDaFilial,
            SaldoParcela = saldoParcela,
            CodigoDoTipoDeDocumento = (int)codigoDoTipoDeDocumento,
        };

    public static Dictionary<string, object> ObterParceiro()
    {
        return new Dictionary<string, object>
        {
            { "CardCode", CodigoCliente },
            { "CardName", "Cliente Teste" },
            { "CardType", "C" },
        };
    }

    public static Dictionary<string, object> ObterLancamentoContabil()
    {
        return new Dictionary<string, object>
        {
            { "TransId", TransacaoId },
            { "RefDate", DateTime.Today },
            { "DueDate", DateTime.Today.AddDays(5) },
            { "TaxDate", DateTime.Today },
            { "CreatedBy", DocumentoId },
            { "TransRate", 1m },
            { "TransCurr", "BRL" },
            { "Memo", "Lancamento teste" },
        };
    }

    /// <summary>
    /// Describes a credit whose full amount is still open, with zero on every debit and
    /// foreign-currency field. tipoDocumento fills TransType (30 if omitted), and DueDate is five
    /// days after RefDate, as in the header.
    /// </summary>
    public static Dictionary<string, object> ObterLancamentoContabilLinha(int tipoDocumento = 30)
    {
        return new Dictionary<string, object>
        {
            { "TransId", TransacaoId },
            { "Line_ID", 1 },
            { "CreatedBy", DocumentoId },
            { "TransType", tipoDocumento },
            { "ShortName", CodigoCliente },
            { "RefDate", DateTime.Today },
            { "DueDate", DateTime.Today.AddDays(5) },
            { "TaxDate", DateTime.Today },
            { "SourceLine", 1 },
            { "Credit", 1500m },
            { "Debit", 0m },
            { "BalDueCred", 1500m },
            { "BalDueDeb", 0m },
            { "BalFcCred", 0m },
            { "BalFcDeb", 0m },
            { "FCCredit", 0m },
            { "FCDebit", 0m },
            { "BPLId", 1 },
        };
    }
}

/*
 * Builds column maps for sale-document rows that tests seed into tables. Serial and total are
 * derived from the document id, so expected objects built elsewhere from the same id match the
 * seeded rows. Callers choose the table constant and the matching type code themselves.
 * ObterColunasDoDocumento defaults to the invoice type and the main branch.
 */
namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.TaxOne;

public static class DadosDeDocumentoDeVendaParaTeste
{
    internal const string TabelaDeNotaFiscalDeSaida = "OINV";
    internal const string TabelaDeDevolucaoDeNotaFiscalDeSaida = "ORIN";

    internal const int TipoDaNotaFiscalDeSaida = 13;
    internal const int TipoDaDevolucaoDeNotaFiscalDeSaida = 14;

    internal const int DocumentoDaPrimeiraNota = 101;
    internal const int DocumentoDaSegundaNota = 102;
    internal const int DocumentoDaTerceiraNota = 103;
    internal const int DocumentoDaDevolucao = 201;
    internal const int DocumentoInexistente = 999;

    internal const int FilialPrincipal = 1;
    internal const int FilialSemCadastro = 99;

    internal const string SerieDoDocumento = "1";

    internal static readonly DateTime DataDoDocumento = new(2026, 9, 1);

    private const int DeslocamentoDoSerial = 5000;
    private static readonly decimal FatorDoValorTotal = 10.5m;

    /// <summary>
    /// The serial is the id plus 5000: document 101 gives serial 5101.
    /// </summary>
    public static int ObterSerialDoDocumento(int documentoId) => documentoId + DeslocamentoDoSerial;

    /// <summary>
    /// The total is the id times 10.5, so document 101 gives 1060.5 and 102 gives 1071.0; each id
    /// gets its own total.
    /// </summary>
    public static decimal ObterValorTotalDoDocumento(int documentoId) => documentoId * FatorDoValorTotal;

    public static Dictionary<string, object?> ObterColunasDoDocumento(
        int documentoId,
        int tipoDoDocumento = TipoDaNotaFiscalDeSaida,
        int filial = FilialPrincipal)
    {
        // DocEntry and DocNum both take the id, ObjType stores the type code as text, and
        // SeriesStr is the literal "1", the same value as SerieDoDocumento.
        return new Dictionary<string, object?>
        {
            ["ObjType"] = tipoDoDocumento.ToString(),
            ["DocEntry"] = documentoId,
            ["DocNum"] = documentoId,
            ["Serial"] = ObterSerialDoDocumento(documentoId),
            ["SeriesStr"] = "1",
            ["TaxDate"] = DataDoDocumento,
            ["DocTotal"] = ObterValorTotalDoDocumento(documentoId),
            ["BPLId"] = filial,
        };
    }

    /// <summary>
    /// Every id gets the invoice type and the main branch; with no ids the list is empty.
    /// </summary>
    public static List<Dictionary<string, object?>> ObterColunasDosDocumentos(params int[] documentosIds)
    {
        return documentosIds
            .Select(documentoId => ObterColunasDoDocumento(documentoId, TipoDaNotaFiscalDeSaida, FilialPrincipal))
            .ToList();
    }
}

/*
 * Holds shared constants and a row builder for document-owner tests: table names for purchase
 * documents and their installment and line tables, numeric object types (one of them named as
 * unsupported), and a factory that returns a document row.
 */
namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.PropriedadeDados;

public static class DadosDeDonoDoDocumentoParaTeste
{
    public const string TabelaNotaFiscalDeCompra = "OPCH";
    public const string TabelaAdiantamentoDeCompra = "ODPO";
    public const string TabelaNotaFiscalDeCompraDevolucao = "ORPC";
    public const string TabelaParcelaDaNotaFiscalDeCompra = "PCH6";
    public const string TabelaParcelaDoAdiantamentoDeCompra = "DPO6";
    public const string TabelaParcelaDaNotaFiscalDeCompraDevolucao = "RPC6";
    public const string TabelaLinhaDoAdiantamentoDeCompra = "DPO15";

    public const int TipoNotaFiscalDeCompra = 18;
    public const int TipoNotaFiscalDeCompraDevolucao = 19;
    public const int TipoAdiantamentoDeCompra = 204;
    public const int TipoNaoSuportado = 13;

    /// <summary>
    /// Returns a new row keyed by column name, holding DocEntry, CardCode and OwnerCode; callers
    /// that omit cardCode get F000001.
    /// </summary>
    public static Dictionary<string, object> ObterDocumento(
        int docEntry, int donoTitular, string cardCode = "F000001")
        => new()
        {
            ["DocEntry"] = docEntry,
            ["CardCode"] = cardCode,
            ["OwnerCode"] = donoTitular
        };
}

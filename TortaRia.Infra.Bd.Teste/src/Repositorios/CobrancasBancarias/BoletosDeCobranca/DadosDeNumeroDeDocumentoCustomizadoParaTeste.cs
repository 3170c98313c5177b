namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.BoletosDeCobranca;

/// <summary>
/// Dados crus (dicionário) de documentos com número serial customizado.
/// </summary>
public static class DadosDeNumeroDeDocumentoCustomizadoParaTeste
{
    /// <summary>
    /// Returns exactly one row that pairs the given document id with its serial number, so a lookup
    /// by documentoId should yield numeroSerial.
    /// </summary>
    public static List<Dictionary<string, object?>> ObterDocumentos(int documentoId, int numeroSerial) =>
        new()
        {
            new Dictionary<string, object?> { ["DocEntry"] = documentoId, ["Serial"] = numeroSerial }
        };
}

/*
 * Builds the rows seeded into the Skill NFS-e table and the matching expected NfseTerceiro
 * objects. Key, protocol, NFS-e number and RPS number are all derived from the document id, and
 * the emission hour is fixed. As a result, a row and its expected object agree when both are built
 * with the same id and status. Number, date and value are taken from the sales-document test data,
 * which must be seeded for the same id.
 */
namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.TaxOne.NfesTerceiro.NfesSkil;

public static class DadosDeNfseSkilParaTeste
{
    internal const string TabelaDeNfse = "@SKILL_NOFSNFSE001";
    internal const string StatusAutorizada = "10001";
    internal const string StatusNaoAutorizada = "10002";
    private const string HoraDeEmissao = "0930";

    /// <summary>
    /// Unlike the NFe builder, only the status can be overridden here; every other column is
    /// derived from the id or fixed.
    /// </summary>
    public static Dictionary<string, object> ObterColunasDaNfse(int documentoId, string status = StatusAutorizada)
        => new()
        {
            ["U_NrDocEntry"] = documentoId,
            ["U_NrRetNFSE"] = ObterChave(documentoId),
            ["U_CdStatus"] = status,
            ["U_CdProtocoloNFSE"] = ObterProtocolo(documentoId),
            ["U_NrNFSE"] = ObterNumeroDaNfse(documentoId),
            ["U_NrRPS"] = ObterNumeroDoRps(documentoId),
            ["U_HoraEmiss"] = HoraDeEmissao,
        };

    /// <summary>
    /// The CNPJ is copied straight into the expected object because no seeded column carries it;
    /// callers must pass the one the repository will report.
    /// </summary>
    public static MeldeVel.Dominio.Sbo.TaxOne.NfeTerceiro.NfseTerceiro ObterNfseEsperada(int documentoId, string empresaCnpj, string status = StatusAutorizada, int tipoDoDocumento = 13)
        => new()
        {
            DocumentoId = documentoId,
            DocumentoTipo = tipoDoDocumento.ToString(),
            Chave = ObterChave(documentoId),
            DataEmissao = DadosDeDocumentoDeVendaParaTeste.DataDoDocumento,
            Numero = DadosDeDocumentoDeVendaParaTeste.ObterSerialDoDocumento(documentoId).ToString(),
            ValorNota = DadosDeDocumentoDeVendaParaTeste.ObterValorTotalDoDocumento(documentoId),
            StatusNota = status,
            Protocolo = ObterProtocolo(documentoId),
            NumeroRps = ObterNumeroDoRps(documentoId),
            EmpresaCnpj = empresaCnpj,
            NumeroNfse = ObterNumeroDaNfse(documentoId),
            HoraEmissao = HoraDeEmissao,
        };

    private static string ObterChave(int documentoId)
        => $"SKILL-NFSE-{documentoId}";

    private static string ObterProtocolo(int documentoId)
        => $"PROTSKILL{documentoId}";

    private static string ObterNumeroDaNfse(int documentoId)
        => $"{documentoId:D8}";

    private static string ObterNumeroDoRps(int documentoId)
        => $"RPS{documentoId}";
}

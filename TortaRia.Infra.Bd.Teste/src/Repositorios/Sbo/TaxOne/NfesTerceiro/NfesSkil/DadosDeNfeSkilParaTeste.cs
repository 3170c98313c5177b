/*
 * Builds the rows seeded into the Skill NFe table and the domain objects a repository read is
 * expected to return for them. Both sides derive the access key and protocol from the same
 * document id through the private helpers. A seeded row and its expected object therefore match
 * only when both are built with the same id and the same overrides. The number, date and value
 * come from the sales-document test data, so that data must be seeded with the same id.
 */
namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.TaxOne.NfesTerceiro.NfesSkil;

public static class DadosDeNfeSkilParaTeste
{
    internal const string TabelaDeNfe = "@SKL25NFE";
    internal const string StatusAutorizada = "3";
    internal const string StatusNaoAutorizada = "1";
    internal const string CodigoDeNotaAutorizada = "100";
    internal const string CodigoDeNotaRejeitada = "204";
    /// <summary>
    /// Cap the repository is expected to apply to the protocol; ObterProtocoloMaiorQueOLimite goes
    /// 20 characters past it.
    /// </summary>
    internal const int TamanhoMaximoDoProtocolo = 100;
    internal const string TipoDaDevolucaoNoSkill = "DN";
    /// <summary>
    /// Passed as the integer document type in IdDoDocumento, not as a Skill type code, to reach a
    /// type the repository cannot map.
    /// </summary>
    internal const int TipoDeDocumentoSemMapeamentoNoSkill = 204;
    private const string TipoDaNotaFiscalDeSaidaNoSkill = "NS";

    /// <summary>
    /// The defaults give an authorized note with no error. A null protocolo falls back to the
    /// derived one, so this builder can never seed a null protocol.
    /// </summary>
    public static Dictionary<string, object> ObterColunasDaNfe(int documentoId, string status = StatusAutorizada, string codigoDeErro = CodigoDeNotaAutorizada, string? protocolo = null, string tipoDoDocumentoNoSkill = TipoDaNotaFiscalDeSaidaNoSkill)
        => new()
        {
            ["U_DocEntry"] = documentoId,
            ["U_tipoDocumento"] = tipoDoDocumentoNoSkill,
            ["U_ChaveAcesso"] = ObterChave(documentoId),
            ["U_inStatus"] = status,
            ["U_ProtAut"] = protocolo ?? ObterProtocolo(documentoId),
            ["U_cdErro"] = codigoDeErro,
        };

    /// <summary>
    /// The default type 13 matches the default used by the tests' ObterIdDoDocumento. The type is
    /// stored as a string, so 13 becomes "13".
    /// </summary>
    public static MeldeVel.Dominio.Sbo.TaxOne.NfeTerceiro.NfeTerceiro ObterNfeEsperada(int documentoId, string status = StatusAutorizada, string? protocolo = null, int tipoDoDocumento = 13)
        => new()
        {
            DocumentoId = documentoId,
            DocumentoTipo = tipoDoDocumento.ToString(),
            Numero = DadosDeDocumentoDeVendaParaTeste.ObterSerialDoDocumento(documentoId).ToString(),
            DataEmissao = DadosDeDocumentoDeVendaParaTeste.DataDoDocumento,
            ValorNota = DadosDeDocumentoDeVendaParaTeste.ObterValorTotalDoDocumento(documentoId),
            Chave = ObterChave(documentoId),
            StatusNota = status,
            Protocolo = protocolo ?? ObterProtocolo(documentoId),
        };

    public static string ObterProtocoloMaiorQueOLimite()
        => new('9', TamanhoMaximoDoProtocolo + 20);

    private static string ObterChave(int documentoId)
        => $"5226091122233300018155001000{documentoId:D6}2000000000";

    private static string ObterProtocolo(int documentoId)
        => $"2522600000{documentoId:D5}";
}

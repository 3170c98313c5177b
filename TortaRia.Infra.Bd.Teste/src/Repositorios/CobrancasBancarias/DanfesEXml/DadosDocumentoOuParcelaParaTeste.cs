/*
 * Builds DocumentoOuParcela instances for the zip archive tests, with named constants for partner
 * registration, note serial and series so that each test picks its own scenario by name.
 */
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.DanfesEXml;

public static class DadosDocumentoOuParcelaParaTeste
{
    public const string InscricaoParceiroValida = "123.456.789-00";
    /// <summary>
    /// Holds three digits, fewer than the five that the zip tests expect the repository to require.
    /// </summary>
    public const string InscricaoParceiroComMenosDeCincoDigitos = "123";
    public const string SerieUnica = "1";

    /// <summary>
    /// Serials 100 to 104 are each used by exactly one test in TestesDeTodosOsArquivoZip, so each
    /// test gets its own note number.
    /// </summary>
    public const string SerialDaNotaParaZipComAnexoValido = "100";
    public const string SerialDaNotaParaAnexoInexistente = "101";
    public const string SerialDaNotaParaAnexoValidoEInexistente = "102";
    public const string SerialDaNotaParaCopiaNoPathDoDanfe = "103";
    public const string SerialDaNotaParaInscricaoInvalida = "104";
    public static DocumentoOuParcela ObterDocumentoOuParcela(
        string inscricaoParceiro = InscricaoParceiroValida,
        string serialDaNota = SerialDaNotaParaZipComAnexoValido,
        string serieStr = SerieUnica)
    {
        return new DocumentoOuParcela
        {
            InscricaoParceiro = inscricaoParceiro,
            SerialDaNota = serialDaNota,
            SerieStr = serieStr
        };
    }
}

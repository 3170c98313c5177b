/*
 * Holds fixed attachment values for the repository tests: codes, file names and extensions, with
 * each full name formed as name, dot, extension (for example "boleto_teste" and "pdf" give
 * "boleto_teste.pdf"), plus helpers that build rows as dictionaries keyed by column names.
 */
using MeldeVel.Dominio.Sbo.AnexosDocumentos;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.AnexosDocumentos;

public static class DadosDeAnexoSboParaTeste
{
    public const int CodigoDeTeste = 501;
    public const int CodigoInexistenteDeTeste = 999;
    public const string NomeArquivoDeTeste = "boleto_teste";
    public const string NomeArquivoInexistenteDeTeste = "anexo_nunca_vinculado";
    public const string ExtensaoDeTeste = "pdf";
    public const string NomeArquivoCompletoDeTeste = "boleto_teste.pdf";
    public const string NomeArquivoExistenteDeTeste = "anexo_ja_vinculado";
    public const string ExtensaoExistenteDeTeste = "txt";
    public const string NomeArquivoCompletoExistenteDeTeste = "anexo_ja_vinculado.txt";

    /// <summary>
    /// Builds one attachment row with code 501 and the name and extension given separately, with
    /// fixed source and target folders.
    /// </summary>
    public static Dictionary<string, object?> ObterAnexoParaTeste()
    {
        return new Dictionary<string, object?>
        {
            ["AbsEntry"] = CodigoDeTeste,
            ["srcPath"] = @"C:\TortaRiaTeste\AnexosOrigem",
            ["trgtPath"] = @"C:\TortaRiaTeste\AnexosDestino",
            ["FileName"] = NomeArquivoDeTeste,
            ["FileExt"] = ExtensaoDeTeste
        };
    }

    /// <summary>
    /// Builds a row holding only the attachment path, set to whatever directory the caller passes.
    /// </summary>
    public static Dictionary<string, object?> ObterDiretorioAnexoParaTeste(string diretorioDestino)
    {
        return new Dictionary<string, object?> { ["AttachPath"] = diretorioDestino };
    }
}

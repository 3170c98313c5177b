using System.IO.Compression;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.DanfesEXmls;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DanfesEXmls;

/// <summary>
/// Packs a document's attachments (DANFE, XML, slips) into one zip named after the invoice, in the
/// DANFE folder when given or else in the temporary folder.
/// </summary>
public class TodosOsArquivoZip : ITodosOsArquivosZip
{
    /// <summary>
    /// The zip's path; attachments missing on disk are left out, and no zip is written when none
    /// remains (the path returned then does not exist).
    /// </summary>
    public string ObterArquivosZip(List<string> anexos, DocumentoOuParcela documento, string pathToDanfe = null)
    {
        var pasta = string.IsNullOrWhiteSpace(pathToDanfe) ? Path.GetTempPath() : pathToDanfe;
        Directory.CreateDirectory(pasta);

        var nome = string.Join("_", new[] { documento?.SerieStr, documento?.SerialDaNota }.Where(p => !string.IsNullOrWhiteSpace(p)));
        var caminhoZip = Path.Combine(pasta, $"{(string.IsNullOrEmpty(nome) ? Guid.NewGuid().ToString("N") : nome)}.zip");

        var existentes = (anexos ?? new List<string>()).Where(File.Exists).Distinct().ToList();
        if (File.Exists(caminhoZip)) File.Delete(caminhoZip);
        if (!existentes.Any()) return caminhoZip;

        using var zip = ZipFile.Open(caminhoZip, ZipArchiveMode.Create);
        foreach (var anexo in existentes)
            zip.CreateEntryFromFile(anexo, Path.GetFileName(anexo));

        return caminhoZip;
    }
}

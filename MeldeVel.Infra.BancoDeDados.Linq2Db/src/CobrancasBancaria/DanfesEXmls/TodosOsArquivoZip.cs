using ICSharpCode.SharpZipLib.Zip;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.DanfesEXmls;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DanfesEXmls;

/// <summary>
/// Packs a document's attachments (DANFE, XML, slips) into one zip named after the invoice
/// (NFe{serial}_{series}.zip), protected by the first five digits of the partner's document, in the
/// temporary folder, with a copy in the DANFE folder when given.
/// </summary>
public class TodosOsArquivoZip : ITodosOsArquivosZip
{
    private const int TamanhoDaSenha = 5;

    /// <summary>
    /// The zip's path; attachments missing on disk are left out, and no zip is written when none
    /// remains (the path returned then does not exist).
    /// </summary>
    public string ObterArquivosZip(List<string> anexos, DocumentoOuParcela documento, string pathToDanfe = null)
    {
        try
        {
            var inscricao = documento.InscricaoParceiro.RemovaSimbolos() ?? string.Empty;
            if (inscricao.Length < TamanhoDaSenha)
                throw new Exception($"A inscrição do parceiro [{documento.InscricaoParceiro}] tem menos de {TamanhoDaSenha} dígitos para a senha do arquivo.");

            var nome = $"NFe{documento.SerialDaNota}_{documento.SerieStr}.zip";
            var caminhoZip = Path.Combine(Path.GetTempPath(), nome);
            var existentes = (anexos ?? new List<string>()).Where(File.Exists).Distinct().ToList();
            if (File.Exists(caminhoZip)) File.Delete(caminhoZip);
            if (!existentes.Any()) return caminhoZip;

            using (var zip = new ZipOutputStream(File.Create(caminhoZip)) { Password = inscricao.Substring(0, TamanhoDaSenha) })
            {
                foreach (var anexo in existentes)
                {
                    zip.PutNextEntry(new ZipEntry(Path.GetFileName(anexo)) { DateTime = File.GetLastWriteTime(anexo) });
                    using (var arquivo = File.OpenRead(anexo))
                        arquivo.CopyTo(zip);
                    zip.CloseEntry();
                }
            }

            if (!string.IsNullOrWhiteSpace(pathToDanfe))
            {
                Directory.CreateDirectory(pathToDanfe);
                File.Copy(caminhoZip, Path.Combine(pathToDanfe, nome), true);
            }

            return caminhoZip;
        }
        catch (Exception ex)
        {
            throw new Exception($"Erro ao obter arquivo .zip. {ex.Message}", ex);
        }
    }
}

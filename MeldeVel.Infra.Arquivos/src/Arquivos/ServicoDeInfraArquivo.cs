/*
 * Wraps System.IO for the file-handling flow. It finds files in a folder, reads and writes them
 * without overwriting, moves them into dated Importados, Processados or Erros subfolders, and
 * compares them by MD5 hash. Writes and moves share ObterNovoNomeParaOArquivo, which calls
 * BuscarArquivos to count same-stem files, so a name clash produces a numbered sibling instead of
 * an exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;

namespace MeldeVel.Infra.Arquivos.Arquivos
{
    public class ServicoDeInfraArquivo : IServicoDeInfraArquivo
    {
        /// <summary>
        /// The trailing semicolon gives an empty filter after Split, which is skipped (.NET
        /// Framework's GetFiles finds nothing for it, Mono's throws).
        /// </summary>
        private readonly string _filtroParaTodosOsArquivos = "*.*;";

        /// <summary>
        /// Subfolder names that MoverParaImportados, MoverParaErros and MoverParaProcessados place
        /// under the file's own folder before adding the dated path.
        /// </summary>
        private readonly string _diretorioParaImportados = "Importados";
        private readonly string _diretorioParaErro = "Erros";
        private readonly string _diretorioParaProcessado = "Processados";

        /// <summary>
        /// Returns the full paths of files directly in caminho that match any of the ';'-separated
        /// patterns; a null, empty or blank filtros falls back to every file. Throws for an empty
        /// or missing folder. Distinct removes files matched by more than one pattern, so
        /// "*.txt;a*" lists a.txt once. When limiteDeLinhas is positive it caps the number of files
        /// returned, not lines; zero or less returns all of them.
        /// </summary>
        public string[] BuscarArquivos(string caminho, string filtros = null, int limiteDeLinhas = 0)
        {
            if (string.IsNullOrEmpty(caminho))
                throw new Exception("Diretório não informado ou vazio");

            var diretorioOrigem = new DirectoryInfo(caminho);
            if (!diretorioOrigem.Exists)
                throw new Exception($"Diretório de retorno [{caminho}] não encontrado");

            filtros = string.IsNullOrEmpty(filtros?.Trim()) ? _filtroParaTodosOsArquivos : filtros;

            var files = filtros
                .Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                .SelectMany(filter => diretorioOrigem.GetFiles(filter, SearchOption.TopDirectoryOnly))
                .Select(x => x.FullName)
                .ToArray();

            return limiteDeLinhas > 0
                ? files.Distinct().Take(limiteDeLinhas).ToArray()
                : files.Distinct().ToArray();
        }

        /// <summary>
        /// Unlike BuscarArquivos, a blank argument or a missing folder yields an empty array
        /// instead of an exception. The single pattern's results are ordered newest first by
        /// LastWriteTimeUtc.
        /// </summary>
        public string[] BuscarArquivosPorPadrao(string caminho, string padrao)
        {
            if (string.IsNullOrWhiteSpace(caminho) || string.IsNullOrWhiteSpace(padrao))
                return Array.Empty<string>();

            var diretorioOrigem = new DirectoryInfo(caminho);
            if (!diretorioOrigem.Exists)
                return Array.Empty<string>();

            return diretorioOrigem
                .GetFiles(padrao, SearchOption.TopDirectoryOnly)
                .OrderByDescending(arquivo => arquivo.LastWriteTimeUtc)
                .Select(arquivo => arquivo.FullName)
                .ToArray();
        }

        public byte[] LerArquivo(string caminho)
        {
            return File.ReadAllBytes(caminho);
        }

        /// <summary>
        /// Writes to arquivo, or to a numbered name beside it when arquivo already exists, and
        /// returns the path actually used so callers know where the data went.
        /// </summary>
        public string EscreverArquivo(string arquivo, string conteudo)
        {
            var nomeDoArquivo = ObterNovoNomeParaOArquivo(arquivo);
            File.WriteAllText(nomeDoArquivo, conteudo);

            return nomeDoArquivo;
        }

        /// <summary>
        /// Returns arquivo itself when no such file exists. Otherwise it counts the files in the
        /// same folder matching stem*ext and appends count + 1. For example, with report.txt and
        /// report_2.txt present, the pattern report*.txt finds 2 files, so the result is
        /// report_3.txt, returned as a full path.
        /// </summary>
        private string ObterNovoNomeParaOArquivo(string arquivo)
        {
            var info = new FileInfo(arquivo);
            if (!info.Exists)
                return arquivo;

            var nomeDoArquivo = info.Name.Replace(info.Extension, "");
            nomeDoArquivo = $"{nomeDoArquivo}*{info.Extension}";

            var arquivosEncontrados = BuscarArquivos(info.DirectoryName, nomeDoArquivo);

            nomeDoArquivo = $"{info.Name.Replace(info.Extension, "")}_{arquivosEncontrados.Length + 1}{info.Extension}";
            return Combinar(info.DirectoryName, nomeDoArquivo);
        }

        public string EscreverArquivo(string arquivo, byte[] conteudo)
        {
            var nomeDoArquivo = ObterNovoNomeParaOArquivo(arquivo);
            File.WriteAllBytes(nomeDoArquivo, conteudo);

            return nomeDoArquivo;
        }

        public string EscreverArquivo(string arquivo, List<string> linhasDoArquivo)
        {
            var nomeDoArquivo = ObterNovoNomeParaOArquivo(arquivo);
            File.WriteAllLines(nomeDoArquivo, linhasDoArquivo);

            return nomeDoArquivo;
        }

        /// <summary>
        /// caminho1 is first made absolute against the process working directory. Path.Combine then
        /// returns caminho2 alone if caminho2 is itself rooted.
        /// </summary>
        public string Combinar(string caminho1, string caminho2)
        {
            var caminhoAtual = Path.GetFullPath(caminho1);
            return Path.Combine(caminhoAtual, caminho2);
        }

        public string CombinarComAnoMesDia(string caminho)
        {
            var diretorioCompleto = Path.GetFullPath(caminho);
            return Combinar(diretorioCompleto, ObterDiretorioAnoMesDia());
        }

        public string CombinarComCaminhoTemporario(string nomeDoArquivo)
        {
            var caminhoTemporario = Path.GetTempPath();
            return Path.Combine(caminhoTemporario, nomeDoArquivo);
        }

        /// <summary>
        /// Builds a relative year\month\day path from the local date, with each part zero-padded;
        /// the separator is a literal backslash.
        /// </summary>
        private string ObterDiretorioAnoMesDia()
        {
            return string.Format("{0:yyyy}\\{1:MM}\\{2:dd}", DateTime.Today, DateTime.Today, DateTime.Today);
        }

        public string ObterNomeDoArquivo(string arquivo)
        {
            return Path.GetFileName(arquivo);
        }

        public string ObterExtensaoDoArquivo(string arquivo)
        {
            return Path.GetExtension(arquivo);
        }

        public string ObterDiretorioDoArquivo(string arquivo)
        {
            return Path.GetDirectoryName(arquivo);
        }

        /// <summary>
        /// destino is a full target file path, not a folder. Its directory is created first, then
        /// the source is validated. A name clash in the target folder is resolved by
        /// ObterNovoNomeParaOArquivo, so the move does not replace an existing file.
        /// </summary>
        public void MoverPara(string arquivo, string destino)
        {
            var dir = new DirectoryInfo(ObterDiretorioDoArquivo(destino));
            if (!dir.Exists)
                dir.Create();

            if (string.IsNullOrEmpty(arquivo))
                throw new Exception($"Arquivo [{arquivo}] não informado");

            if (!File.Exists(arquivo))
                throw new Exception($"Arquivo [{arquivo}] não encontrado");

            var nomeDoArquivo = ObterNomeDoArquivo(arquivo);
            var arquivoDestino = Combinar(dir.FullName, nomeDoArquivo);
            arquivoDestino = ObterNovoNomeParaOArquivo(arquivoDestino);

            File.Move(arquivo, arquivoDestino);
        }

        /// <summary>
        /// Moves, for example, C:\in\a.txt to C:\in\Importados\yyyy\MM\dd\a.txt.
        /// MoverParaProcessados and MoverParaErros follow the same steps with their own folder
        /// names.
        /// </summary>
        public void MoverParaImportados(string arquivo)
        {
            var dir = ObterDiretorioDoArquivo(arquivo);
            var dirDaImportacao = Combinar(dir, _diretorioParaImportados);
            dirDaImportacao = CombinarComAnoMesDia(dirDaImportacao);

            var nomeDoArquivo = ObterNomeDoArquivo(arquivo);
            nomeDoArquivo = Combinar(dirDaImportacao, nomeDoArquivo);

            MoverPara(arquivo, nomeDoArquivo);
        }

        public void MoverParaProcessados(string arquivo)
        {
            var dir = ObterDiretorioDoArquivo(arquivo);
            var dirDaImportacao = Combinar(dir, _diretorioParaProcessado);
            dirDaImportacao = CombinarComAnoMesDia(dirDaImportacao);

            var nomeDoArquivo = ObterNomeDoArquivo(arquivo);
            nomeDoArquivo = Combinar(dirDaImportacao, nomeDoArquivo);

            MoverPara(arquivo, nomeDoArquivo);
        }

        public void MoverParaErros(string arquivoOrigem)
        {
            var dir = ObterDiretorioDoArquivo(arquivoOrigem);
            var dirDeErro = Combinar(dir, _diretorioParaErro);
            dirDeErro = CombinarComAnoMesDia(dirDeErro);

            var nomeDoArquivo = ObterNomeDoArquivo(arquivoOrigem);
            nomeDoArquivo = Combinar(dirDeErro, nomeDoArquivo);

            MoverPara(arquivoOrigem, nomeDoArquivo);
        }

        public bool VerificaSeOArquivoExiste(string arquivo)
        {
            return !string.IsNullOrEmpty(arquivo) && File.Exists(arquivo);
        }

        /// <summary>
        /// Returns false when either file is missing. Otherwise it compares the two MD5 hex
        /// strings, so equal content gives true regardless of names or dates.
        /// </summary>
        public bool VerificaSeOsArquivosSaoIguais(string arquivo1, string arquivo2)
        {
            if (!VerificaSeOArquivoExiste(arquivo1))
                return false;

            if (!VerificaSeOArquivoExiste(arquivo2))
                return false;

            var arquivo1hash = ObterHashCodeDoArquivo(arquivo1);
            var arquivo2hash = ObterHashCodeDoArquivo(arquivo2);

            return arquivo2hash.Equals(arquivo1hash);
        }

        /// <summary>
        /// Returns an empty string for a missing or blank path. Otherwise it returns the
        /// 32-character lowercase hex MD5 of the contents, read as a stream rather than loaded
        /// whole.
        /// </summary>
        public string ObterHashCodeDoArquivo(string arquivo)
        {
            if (!VerificaSeOArquivoExiste(arquivo))
                return string.Empty;

            using (var hashMd5 = System.Security.Cryptography.MD5.Create())
            {
                string hash;

                using (var stream = File.OpenRead(arquivo))
                {
                    hash = BitConverter.ToString(hashMd5.ComputeHash(stream)).Replace("-", "").ToLower();
                }

                return hash;
            }
        }

        public bool VerificaSeODiretorioExiste(string camimho)
        {
            return Directory.Exists(camimho);
        }

        /// <summary>
        /// Does nothing when the file does not exist.
        /// </summary>
        public void Remover(string caminho)
        {
            if (File.Exists(caminho))
                File.Delete(caminho);
        }

        public FileInfo ObterInformacaoArquivo(string caminho)
        {
            return new FileInfo(caminho);
        }

        /// <summary>
        /// File.WriteAllBytes creates or overwrites caminhoDestino; unlike EscreverArquivo, no
        /// numbered name is chosen.
        /// </summary>
        public void CopiarArquivo(string caminhoDestino, byte[] conteudo)
        {
            File.WriteAllBytes(caminhoDestino, conteudo);
        }

        /// <summary>
        /// caminhoDestino is a folder, and the file keeps its own name unless novoNome is given.
        /// File.Copy without overwrite throws if the target already exists. The full target path is
        /// returned.
        /// </summary>
        public string CopiarArquivo(string caminhoOrigem, string caminhoDestino, string novoNome = null)
        {
            novoNome = string.IsNullOrEmpty(novoNome) ? ObterNomeDoArquivo(caminhoOrigem) : novoNome;
            caminhoDestino = Path.Combine(caminhoDestino, novoNome);
            File.Copy(caminhoOrigem, caminhoDestino);

            return caminhoDestino;
        }
    }
}

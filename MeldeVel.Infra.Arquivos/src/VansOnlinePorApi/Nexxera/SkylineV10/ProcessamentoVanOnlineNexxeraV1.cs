/*
 * Drives a REST file exchange with a van mailbox through RestSharp: ProcessarNoWebService picks
 * upload, download or mark-as-unread from ProcessoWebService, and every path returns the shared
 * ArquivosVan list. All requests go through the single ComunicadorWebService, so
 * PreencherDadosParaComunicacao must copy token, base URI, keys and certificate onto it first, and
 * Identificador is set before each call to say which kind of request follows. Uploads and
 * downloads take two steps: a POST obtains a url, then a second call to that url moves the bytes.
 * Per-file upload and download failures are recorded on ArquivoVan entries, while listing and
 * mark-as-unread failures throw.
 */
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using RestSharp;
using RestSharp.Deserializers;
using SimpleJson;

namespace MeldeVel.Infra.Arquivos.VansOnlinePorApi.Nexxera.SkylineV10
{
    public class ProcessamentoVanOnlineNexxeraV1 : BaseIntegracaoVanOnline
    {
        /// <summary>
        /// Plugs in the communicator and API implementations this integration uses, so the base
        /// class works with them.
        /// </summary>
        public ProcessamentoVanOnlineNexxeraV1()
        {
            ComunicadorWebService = new IntegracaoVanOnlineNexxeraComunicadorV1();
            IntegracaoVanOnlineApi = new IntegracaoVanOnlineNexxeraApiV1();
        }

        /// <summary>
        /// Each supported case refreshes the communicator settings before acting; any other process
        /// kind throws, naming the process and the bank code.
        /// </summary>
        protected internal override object ProcessarNoWebService()
        {
            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.IntegrarComVanOnline:
                    PreencherDadosParaComunicacao();
                    EnviarArquivos();
                    return ArquivosVan;

                case EnumTipoProcessoWebService.ConsultarVanOnline:
                    PreencherDadosParaComunicacao();
                    BaixarArquivosDisponiveis();
                    return ArquivosVan;

                case EnumTipoProcessoWebService.RedisponibilizarDownloadVanOnline:
                    PreencherDadosParaComunicacao();
                    RedisponibilizarArquivosParaDownload();
                    return ArquivosVan;

                default:
                    throw new Exception(
                        $"Processo [{ProcessoWebService.GetDescription()}] não implementado para o banco [{IntegracaoVanOnlineApi.BancoCodigo}]!");
            }
        }

        /// <summary>
        /// Asks the API to flag the files again as unread, sending a JSON array of their names in a
        /// PUT; 200 or 201 is success, and any other status throws with the code and the API
        /// message.
        /// </summary>
        private void RedisponibilizarArquivosParaDownload()
        {
            PreencherDadosParaComunicacao();
            ComunicadorWebService.Identificador = ProcessoVanEnum.RedisponibilizarDownload.To<int>()
                .ToString();
            var apiUrl = "api/v1/files/unread";
            var bodyRequisicao = new JsonArray();
            // The names come from IntegracaoVanOnline.ArquivosVan, so that list must already hold
            // the files to re-offer.
            IntegracaoVanOnline.ArquivosVan.ForEach(a => { bodyRequisicao.Add(a.FileName); });
            IRestResponse response =
                (IRestResponse) ComunicadorWebService.ExecutarRequisicao(Method.PUT, bodyRequisicao, apiUrl);
            RetornoErroVanNexxeraV10 erro = null;
            switch (response.StatusCode.To<int>())
            {
                case 200:
                case 201:
                    break;
                default:
                    erro = new JsonDeserializer().Deserialize<RetornoErroVanNexxeraV10>(response);
                    erro.ErroCodigo = response.StatusCode.To<int>().ToString();
                    break;
            }

            if (erro != null)
            {
                throw new Exception(
                    $"Erro: [{erro.ErroCodigo} - {erro.message}], Na tentativa de redisponibilizar os arquivos para downloads");
            }
        }

        /// <summary>
        /// Uploads every entry of ArquivosVan in two requests: one asks for an upload url, the
        /// other posts the file at FilePath to it. A failure only marks that entry and the loop
        /// moves on to the next file.
        /// </summary>
        private void EnviarArquivos()
        {
            foreach (var arquivoEnvior in ArquivosVan)
            {
                var apiUrl = "api/v1/requests/upload";
                ComunicadorWebService.Identificador =
                    EnumTipoRequisicaoVanNexxera.SolicitarUpload.To<int>().ToString();
                var response =
                    (IRestResponse) ComunicadorWebService.ExecutarRequisicao(Method.POST, arquivoEnvior.FilePath,
                        apiUrl);


                RequisicaoDowloadUploadVanNexxeraV10 requisicao = null;
                RetornoErroVanNexxeraV10 erro = null;
                switch (response.StatusCode.To<int>())
                {
                    case 200:
                    case 201:
                        requisicao = new JsonDeserializer().Deserialize<RequisicaoDowloadUploadVanNexxeraV10>(response);
                        // With envioArquivo true, the log entry reads the bytes from the file on
                        // disk rather than from the response.
                        PreencherDadosArquivoApi(arquivoEnvior, response, true);
                        break;
                    default:
                        erro = new JsonDeserializer().Deserialize<RetornoErroVanNexxeraV10>(response);
                        erro.ErroCodigo = response.StatusCode.To<int>().ToString();
                        break;
                }

                // No upload url was obtained, so the second request is skipped for this file.
                if (erro != null)
                {
                    arquivoEnvior.ErroNoProcesso = true;
                    arquivoEnvior.MensagemErro = $"{erro.ErroCodigo}-{erro.message}";
                    continue;
                }

                // The second request goes to the url returned by the first, not to a path relative
                // to the base URI.
                apiUrl = requisicao.url;
                ComunicadorWebService.Identificador =
                    EnumTipoRequisicaoVanNexxera.RealizarUpload.To<int>().ToString();
                // The file name is passed to the communicator through ChaveAutenticacao3 for the
                // actual upload request.
                ComunicadorWebService.ChaveAutenticacao3 = arquivoEnvior.FileName;
                response =
                    (IRestResponse) ComunicadorWebService.ExecutarRequisicao(Method.POST, arquivoEnvior.FilePath,
                        apiUrl);

                // Only this second status decides the final outcome; a success clears any earlier
                // error text on the entry.
                switch (response.StatusCode.To<int>())
                {
                    case 200:
                    case 201:
                        arquivoEnvior.ErroNoProcesso = false;
                        arquivoEnvior.MensagemErro = string.Empty;
                        break;
                    default:
                        erro = new JsonDeserializer().Deserialize<RetornoErroVanNexxeraV10>(response);
                        erro.ErroCodigo = response.StatusCode.To<int>().ToString();
                        arquivoEnvior.ErroNoProcesso = true;
                        arquivoEnvior.MensagemErro = $"{erro.ErroCodigo}-{erro.message}";
                        break;
                }
            }
        }

        /// <summary>
        /// Lists the mailbox files between DataInicial and DataFinal, keeps those still in the
        /// mailbox and hands them to the download step. A listing error or an empty list throws
        /// before anything is downloaded.
        /// </summary>
        private void BaixarArquivosDisponiveis()
        {
            // Dates are sent as two-digit day, two-digit month and four-digit year joined by
            // hyphens.
            var apiUrl =
                $"api/v1/files?initial_date={IntegracaoVanOnline.DataInicial:dd-MM-yyyy}&final_date={IntegracaoVanOnline.DataFinal:dd-MM-yyyy}";
            ComunicadorWebService.Identificador =
                EnumTipoRequisicaoVanNexxera.ListaArquivos.To<int>().ToString();
            var response =
                (IRestResponse) ComunicadorWebService.ExecutarRequisicao(Method.GET, null, apiUrl);

            List<RetornoSucessoVanNexxeraV10> arquivosDisponiveis = null;
            RetornoErroVanNexxeraV10 erro = null;
            switch (response.StatusCode.To<int>())
            {
                case 200:
                case 201:
                    // The pt-BR culture is used when parsing fields such as date_time in the list
                    // response.
                    var arquivos = new JsonDeserializer {Culture = new CultureInfo("pt-BR")}
                        .Deserialize<RetornoSucessoVanNexxeraV10>(response);
                    // A missing result list becomes an empty one, so the emptiness check below
                    // throws rather than failing on null.
                    arquivosDisponiveis = arquivos?.result ?? new List<RetornoSucessoVanNexxeraV10>();
                    arquivosDisponiveis = arquivosDisponiveis.Where(x => x.in_mailbox).ToList();
                    break;
                default:
                    erro = new JsonDeserializer().Deserialize<RetornoErroVanNexxeraV10>(response);
                    erro.ErroCodigo = response.StatusCode.To<int>().ToString();
                    break;
            }

            if (erro != null)
            {
                throw new Exception($"{erro.ErroCodigo}-{erro.message}");
            }

            if (!arquivosDisponiveis.Any())
            {
                throw new Exception("Nenhum arquivo disponivel na VAN");
            }

            FazerDownloadsDosArquivosNecessarios(arquivosDisponiveis);
        }

        /// <summary>
        /// Uses the first ArquivoVan as a template for bank, account, process and target folder,
        /// then replaces the contents of ArquivosVan with one outcome entry per file it tries to
        /// download.
        /// </summary>
        private void FazerDownloadsDosArquivosNecessarios(List<RetornoSucessoVanNexxeraV10> arquivosDisponiveis)
        {
            var primeiroArquivoVan = ArquivosVan.FirstOrDefault().Copy2();
            // With no template entry, nothing is filtered or downloaded and ArquivosVan stays
            // empty.
            if (primeiroArquivoVan == null) return;

            List<RetornoSucessoVanNexxeraV10> listaArquivosParaDownload =
                FiltrarArquivosDisponiveisParaDownloads(primeiroArquivoVan, arquivosDisponiveis);

            // The template was copied before this Clear, so it survives while ArquivosVan is
            // rebuilt with results.
            ArquivosVan.Clear();
            foreach (var arquivoParabaixa in listaArquivosParaDownload)
            {
                // Settings are restored before each file because earlier requests change
                // communicator fields such as Identificador.
                PreencherDadosParaComunicacao();
                var requisicaoDownloads = ObterAutorizacaoParaDownload(arquivoParabaixa, primeiroArquivoVan);

                // A null authorization means the failure was already added to ArquivosVan by
                // ObterAutorizacaoParaDownload.
                if (requisicaoDownloads == null) continue;
                RealizarDownloadDoArquivo(primeiroArquivoVan, arquivoParabaixa, requisicaoDownloads);
            }
        }

        /// <summary>
        /// Fetches the file from the authorized url, then adds one entry to ArquivosVan: either
        /// with the error, or with the file saved under the template FilePath, which is treated as
        /// a folder.
        /// </summary>
        private void RealizarDownloadDoArquivo(
            ArquivoVan arquivoVan,
            RetornoSucessoVanNexxeraV10 arquivoParabaixa, RequisicaoDowloadUploadVanNexxeraV10 requisicaoDownloads)
        {
            string apiUrlDownloads = requisicaoDownloads.url;
            ComunicadorWebService.Identificador =
                EnumTipoRequisicaoVanNexxera.RealizarDownloads.To<int>().ToString();

            var response =
                (IRestResponse) ComunicadorWebService.ExecutarRequisicao(Method.GET, arquivoParabaixa.filename,
                    apiUrlDownloads);

            RetornoErroVanNexxeraV10 erro = null;
            switch (response.StatusCode.To<int>())
            {
                case 200:
                case 201:
                    arquivoVan.ErroNoProcesso = false;
                    arquivoVan.MensagemErro = string.Empty;
                    // The API log entry is appended to the template itself, not to the per-file
                    // copy built below.
                    PreencherDadosArquivoApi(arquivoVan, response);
                    break;
                default:
                    erro = new JsonDeserializer().Deserialize<RetornoErroVanNexxeraV10>(response);
                    erro.ErroCodigo = response.StatusCode.To<int>().ToString();
                    break;
            }

            // The per-file entry starts as a copy of the template and gets its own name, date and
            // status.
            var arquivoVanProcesado = arquivoVan.Copy2();
            arquivoVanProcesado.FileName = arquivoParabaixa.filename;
            arquivoVanProcesado.ErroNoProcesso = false;
            arquivoVanProcesado.MensagemErro = string.Empty;
            var dataDoArqurivo = IntegracaoVanOnline.DataInicial.ToString("dd/MM/yyyy");
            // A date_time left at DateTime.MinValue means the API gave no date, so DataInicial is
            // kept; otherwise day 7 of month 3 becomes 07/03 followed by the four-digit year.
            if (arquivoParabaixa.date_time != DateTime.MinValue)
            {
                var ano = arquivoParabaixa.date_time.Year;
                var mes = arquivoParabaixa.date_time.Month;
                var dia = arquivoParabaixa.date_time.Day;
                dataDoArqurivo = $"{dia:00}/{mes:00}/{ano:0000}";
            }

            arquivoVanProcesado.DataArquivo = dataDoArqurivo;
            // On an HTTP error the entry is added with the message and nothing is written to disk.
            if (erro != null)
            {
                arquivoVanProcesado.ErroNoProcesso = true;
                arquivoVanProcesado.MensagemErro = $"{erro.ErroCodigo}-{erro.message}";
                ArquivosVan.Add(arquivoVanProcesado);
                return;
            }

            try
            {
                // The name comes from the API, so the combined path is checked against the folder
                // before any file is created.
                var pathArquivoRecebido = Path.Combine(arquivoVan.FilePath, arquivoParabaixa.filename);
                ValidarCaminhoDentroDaPasta(arquivoVan.FilePath, pathArquivoRecebido);
                arquivoVanProcesado.FilePath = pathArquivoRecebido;
                using (var ms = new MemoryStream(response.RawBytes))
                {
                    using (var fs = File.Create(arquivoVanProcesado.FilePath))
                    {
                        ms.WriteTo(fs);
                        fs.Close();
                    }

                    // Statement names are split on underscores, and the third and fourth parts
                    // become agency and account: EXT_1_123_4567_x gives 123 and 4567; a name with
                    // fewer parts throws and is caught below.
                    if (arquivoVanProcesado.ProcessoVan == ProcessoVanEnum.RetornoExtrato)
                    {
                        var c = arquivoParabaixa.filename.Split('_');
                        arquivoVanProcesado.Agencia = c[2];
                        arquivoVanProcesado.ContaBancaria = c[3];
                    }
                }
            }
            catch (Exception ex)
            {
                arquivoVanProcesado.ErroNoProcesso = true;
                arquivoVanProcesado.MensagemErro = ex.Message;
            }

            ArquivosVan.Add(arquivoVanProcesado);
        }

        /// <summary>
        /// Throws unless caminho resolves inside pasta; an empty pasta means the current directory.
        /// With pasta C:\in, a name of ..\x.txt resolves to C:\x.txt and is rejected.
        /// </summary>
        private static void ValidarCaminhoDentroDaPasta(string pasta, string caminho)
        {
            var pastaCompleta = Path.GetFullPath(string.IsNullOrEmpty(pasta) ? "." : pasta);
            var caminhoCompleto = Path.GetFullPath(string.IsNullOrEmpty(pasta) ? Path.Combine(pastaCompleta, caminho) : caminho);
            // The trailing separator keeps a sibling such as C:\in2 from passing as if it were
            // inside C:\in.
            var prefixo = pastaCompleta.EndsWith(Path.DirectorySeparatorChar.ToString())
                ? pastaCompleta
                : pastaCompleta + Path.DirectorySeparatorChar;
            // The comparison ignores case.
            if (!caminhoCompleto.StartsWith(prefixo, StringComparison.OrdinalIgnoreCase))
                throw new Exception($"Nome de arquivo inválido: [{caminho}]");
        }

        /// <summary>
        /// Utilizado para Salva log do API
        /// </summary>
        private void PreencherDadosArquivoApi(ArquivoVan arquivoVan, IRestResponse resposta, bool envioArquivo = false)
        {
            byte[] bytesDoArquivo;
            // Downloads log the response bytes when there are any; uploads, or a response with no
            // body, read the bytes from arquivoVan.FilePath instead.
            if (resposta.RawBytes?.Length > 0m && !envioArquivo)
                bytesDoArquivo = resposta.RawBytes;
            else
                bytesDoArquivo = File.ReadAllBytes(Path.Combine(arquivoVan.FilePath));

            // Each call appends one entry holding the size in KB, the raw response text, the first
            // line of the file and the local time.
            var arquivoDadoApi = new ArquivoVanDadoApi()
            {
                Tamanho = OnterTamanhoArquivo(bytesDoArquivo),
                ConteudoRetorno = resposta.Content,
                ConteudoEnvio = ObterPrimeiraLinhaDoArquivo(bytesDoArquivo),
                DataProcesamento = DateTime.Now
            };
            arquivoVan.DadosArquivoApi.Add(arquivoDadoApi);
        }

        /// <summary>
        /// Decodes the bytes as UTF-8 and returns the first line; empty content gives null.
        /// </summary>
        private string ObterPrimeiraLinhaDoArquivo(byte[] bytesArquivo)
        {
            var conteudoArquivo = Encoding.UTF8.GetString(bytesArquivo);
            using (var reader = new StringReader(conteudoArquivo))
            {
                return reader.ReadLine();
            }
        }

        /// <summary>
        /// Returns the size in whole kilobytes, truncated: 1500 bytes gives 1, and anything under
        /// 1024 bytes gives 0.
        /// </summary>
        private static int OnterTamanhoArquivo(byte[] bytesArquivo)
        {
            int bytesCount = bytesArquivo.Length;
            if (bytesCount <= 0) return 0;
            var tamanhoDoArquivo = ((double) bytesCount / 1024);
            return (int) tamanhoDoArquivo;
        }

        /// <summary>
        /// Asks the API to authorize downloading one file and returns the url data on 200 or 201.
        /// Otherwise it adds an error entry for that file, with the template bank, to ArquivosVan
        /// and returns null.
        /// </summary>
        private RequisicaoDowloadUploadVanNexxeraV10 ObterAutorizacaoParaDownload(
            RetornoSucessoVanNexxeraV10 arquivoParabaixa,
            ArquivoVan primeiroArquivoVan)
        {
            var apiUrl = "api/v1/requests/download";
            ComunicadorWebService.Identificador =
                EnumTipoRequisicaoVanNexxera.SolicitarDownloads.To<int>().ToString();
            var responseDownloads =
                (IRestResponse) ComunicadorWebService.ExecutarRequisicao(Method.POST, arquivoParabaixa.filename,
                    apiUrl);

            switch (responseDownloads.StatusCode.To<int>())
            {
                case 200:
                case 201:
                    var requisicaoAutorizadaParaDowload =
                        new JsonDeserializer().Deserialize<RequisicaoDowloadUploadVanNexxeraV10>(responseDownloads);
                    return requisicaoAutorizadaParaDowload;
            }

            // Any non-success status ends up here, because the switch only returns on 200 and 201.
            var erro = new JsonDeserializer().Deserialize<RetornoErroVanNexxeraV10>(responseDownloads);
            erro.ErroCodigo = responseDownloads.StatusCode.To<int>().ToString();


            if (erro == null) return null;
            var arquivoVanProcessado = new ArquivoVan()
            {
                Banco = primeiroArquivoVan.Banco,
                FileName = arquivoParabaixa.filename,
                ErroNoProcesso = true,
                MensagemErro = $"{erro.ErroCodigo}-{erro.message}"
            };
            ArquivosVan.Add(arquivoVanProcessado);

            return null;
        }

        /// <summary>
        /// Picks which listed files belong to the template entry: either through the configured
        /// name template service, or by matching the file name against prefixes built from bank,
        /// agency and account. Only the prefix path throws when nothing matches.
        /// </summary>
        private List<RetornoSucessoVanNexxeraV10> FiltrarArquivosDisponiveisParaDownloads(
            ArquivoVan arquivoVan,
            List<RetornoSucessoVanNexxeraV10> arquivosDisponiveis)
        {
            if (arquivoVan.BuscarArquivoRetornoPorNomeConfigurado)
                return this.ServicoDeNomeArquivoVan.FiltrarArquivosPorTemplate(
                    arquivosDisponiveis,
                    arquivo => arquivo.filename,
                    arquivoVan,
                    this.IntegracaoVanOnline);

            var prefixos = ObterPrefixosDoProcesso(arquivoVan);

            // Contains is used rather than StartsWith, so a prefix can match anywhere in the
            // upper-cased name; a null name is treated as empty.
            var arquivosDisponiveisParaDownloads = arquivosDisponiveis.Where(x =>
                    prefixos.Any(prefixo => (x.filename?.ToUpper() ?? "")
                        .Contains(prefixo)))
                .ToList();

            if (!arquivosDisponiveisParaDownloads.Any())
            {
                throw new Exception("Nenhum arquivo disponivel para o Banco");
            }

            return arquivosDisponiveisParaDownloads;
        }

        /// <summary>
        /// Builds the name patterns for the template process. Parts are cut at the first hyphen,
        /// for example 0123-4 becomes 0123, and are also kept in their RemovaSimbolos form.
        /// </summary>
        private static List<string> ObterPrefixosDoProcesso(ArquivoVan arquivoVan)
        {
            var bancoSemDigito = arquivoVan.Banco?.Split('-')[0] ?? "";
            var agenciaSemDigito = arquivoVan.Agencia?.Split('-')[0] ?? "";
            var contaSemDigito = arquivoVan.ContaBancaria?.Split('-')[0] ?? "";
            var agenciaComDigito = arquivoVan.Agencia?.RemovaSimbolos() ?? "";
            var contaComDigito = arquivoVan.ContaBancaria?.RemovaSimbolos() ?? "";

            switch (arquivoVan.ProcessoVan)
            {
                case ProcessoVanEnum.RetornoCobranca:
                    return ObterPrefixosDeRetornoCobranca(bancoSemDigito, agenciaSemDigito, contaSemDigito,
                        agenciaComDigito, contaComDigito);
                case ProcessoVanEnum.RetornoPagamento:
                    return ObterPrefixosDeRetornoPagamento(bancoSemDigito, agenciaSemDigito, contaSemDigito,
                        agenciaComDigito, contaComDigito);
                case ProcessoVanEnum.RetornoDda:
                    return ObterPrefixosDeRetornoDda(bancoSemDigito, agenciaSemDigito, contaSemDigito,
                        agenciaComDigito, contaComDigito);
                case ProcessoVanEnum.RetornoExtrato:
                    return ObterPrefixosDeRetornoExtrato(bancoSemDigito);
                default:
                    // Other process kinds get a single empty pattern, which every file name
                    // contains, so no file is filtered out.
                    return new List<string> {string.Empty};
            }
        }

        private static List<string> ObterPrefixosDeRetornoCobranca(
            string bancoSemDigito,
            string agenciaSemDigito,
            string contaSemDigito,
            string agenciaComDigito,
            string contaComDigito)
        {
            return PrefixosDeRetorno("COB", bancoSemDigito, agenciaSemDigito, contaSemDigito, agenciaComDigito,
                contaComDigito);
        }

        private static List<string> ObterPrefixosDeRetornoPagamento(
            string bancoSemDigito,
            string agenciaSemDigito,
            string contaSemDigito,
            string agenciaComDigito,
            string contaComDigito)
        {
            return PrefixosDeRetorno("PAG", bancoSemDigito, agenciaSemDigito, contaSemDigito, agenciaComDigito,
                contaComDigito);
        }

        private static List<string> ObterPrefixosDeRetornoDda(
            string bancoSemDigito,
            string agenciaSemDigito,
            string contaSemDigito,
            string agenciaComDigito,
            string contaComDigito)
        {
            return PrefixosDeRetorno("DDA", bancoSemDigito, agenciaSemDigito, contaSemDigito, agenciaComDigito,
                contaComDigito);
        }

        /// <summary>
        /// A statement is matched by bank alone: bank 001 gives EXT_1_ and EXT_001_.
        /// </summary>
        private static List<string> ObterPrefixosDeRetornoExtrato(string bancoSemDigito)
        {
            var prefix = new List<string>();
            prefix.Add("EXT_" + bancoSemDigito.TrimStart('0') + "_");
            prefix.Add("EXT_" + bancoSemDigito + "_");
            return prefix;
        }

        /// <summary>
        /// Produces six patterns: three from parts without the check digit and three from the
        /// RemovaSimbolos forms, each in three zero-padding styles. For COB with bank 033, agency
        /// 0123-4 and account 00456-7, the first three are COB_33_123_456, COB_033_123_456 and
        /// COB_033_0123_00456.
        /// </summary>
        private static List<string> PrefixosDeRetorno(
            string tipo,
            string bancoSemDigito, string agenciaSemDigito, string contaSemDigito,
            string agenciaComDigito, string contaComDigito)
        {
            var prefix = new List<string>();
            prefix.Add(tipo + "_" + bancoSemDigito.TrimStart('0') + "_" + agenciaSemDigito.TrimStart('0') + "_" +
                       contaSemDigito.TrimStart('0'));
            prefix.Add(tipo + "_" + bancoSemDigito + "_" + agenciaSemDigito.TrimStart('0') + "_" +
                       contaSemDigito.TrimStart('0'));
            prefix.Add(tipo + "_" + bancoSemDigito + "_" + agenciaSemDigito + "_" + contaSemDigito);

            prefix.Add(tipo + "_" + bancoSemDigito.TrimStart('0') + "_" + agenciaComDigito.TrimStart('0') + "_" +
                       contaComDigito.TrimStart('0'));
            prefix.Add(tipo + "_" + bancoSemDigito + "_" + agenciaComDigito.TrimStart('0') + "_" +
                       contaComDigito.TrimStart('0'));
            prefix.Add(tipo + "_" + bancoSemDigito + "_" + agenciaComDigito + "_" + contaComDigito);
            return prefix;
        }

        /// <summary>
        /// Copies connection data from IntegracaoVanOnline onto the shared communicator; it also
        /// resets ChaveAutenticacao3, which the upload step changes. The certificate cast throws if
        /// Certificado is not an X509Certificate2.
        /// </summary>
        private void PreencherDadosParaComunicacao()
        {
            ComunicadorWebService.Token = IntegracaoVanOnline.Token;
            ComunicadorWebService.WsBaseUri = IntegracaoVanOnline.WsUriRegistro;

            ComunicadorWebService.ChaveAutenticacao1 = IntegracaoVanOnline.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = IntegracaoVanOnline.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = IntegracaoVanOnline.ChaveAutenticacao3;
            ComunicadorWebService.TipoDeAmbiente = IntegracaoVanOnline.TipoDeAmbiente;
            ComunicadorWebService.Certificado = (X509Certificate2) IntegracaoVanOnline.Certificado;
        }

        /// <summary>
        /// Tests the connection with the same file listing call as a download; only 200 counts as
        /// success, and any other status returns a message with the code and the API error message.
        /// </summary>
        protected override object TestarComunicacaoComunicacao()
        {
            PreencherDadosParaComunicacao();
            ComunicadorWebService.Identificador = EnumTipoRequisicaoVanNexxera.ListaArquivos.To<int>().ToString();
            var apiUrl =
                $"api/v1/files?initial_date={IntegracaoVanOnline.DataInicial:dd-MM-yyyy}&final_date={IntegracaoVanOnline.DataFinal:dd-MM-yyyy}";
            var response = (IRestResponse) ComunicadorWebService.ExecutarRequisicao(Method.GET, null, apiUrl);

            switch (response.StatusCode.To<int>())
            {
                case 200:
                    return "Teste de comunicação realizado com sucesso!";

                default:
                    var erro = new JsonDeserializer().Deserialize<RetornoErroVanNexxeraV10>(response);

                    return $"Erro: {response.StatusCode.To<int>()}-{erro.message}";
            }
        }

        /// <summary>
        /// Ignores the web service response and returns IntegracaoVanOnline unchanged.
        /// </summary>
        protected override IIntegracaoVanOnline ConverterRespostaRegistro(object respostaDoWebService)
        {
            return IntegracaoVanOnline;
        }

        /// <summary>
        /// This API does not support credentialing, so the call always throws.
        /// </summary>
        protected internal override object Credenciamento()
        {
            throw new Exception("API não possuir credecimento!");
        }
    }
}

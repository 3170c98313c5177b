/*
 * Runs the online VAN file exchange over its HTTP API. Depending on ProcessoWebService, it uploads
 * files, lists and downloads the files the server offers, or downloads named files from the
 * server's backup. A token is fetched or renewed first. Every request then goes through the shared
 * ComunicadorWebService, which PreencherDadosParaComunicacao must refill after each token fetch. A
 * 401 reply clears the token's validity, fetches a new token and calls the same method again, with
 * the shared NumeroTentativa counter capping the retries. ArquivosVan is cleared and refilled with
 * one result entry per downloaded name, and each successfully saved fresh download is moved to
 * backup on the server.
 */
#region Reference

using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using RestSharp;
using RestSharp.Deserializers;

#endregion

namespace MeldeVel.Infra.Arquivos.VansOnlinePorApi.ESales.ApiV10
{
    public class ProcessamentoVanOnlineESalesV1 : BaseIntegracaoVanOnline
    {
        /// <summary>
        /// Counts 401 replies for the current file and is shared by the recursive retries. The
        /// upload and move-to-backup methods test "&gt; MaximoTentativa", so with 3 the first three
        /// 401s (counter 1, 2, 3) each renew the token and retry, and the fourth records the error.
        /// Listing and download test "&lt;=", which gives the same limit of three renewals.
        /// </summary>
        private int NumeroTentativa;
        private const int MaximoTentativa = 3;
        /// <summary>
        /// Byte-length threshold: a response counts as carrying content only when RawBytes is
        /// longer than this.
        /// </summary>
        private const int Vazio = 0;

        /// <summary>
        /// Pairs this processor with the ESales communicator, which performs the requests, and with
        /// the ESales API descriptor, whose CodigoApi appears in the unsupported-process error.
        /// </summary>
        public ProcessamentoVanOnlineESalesV1()
        {
            ComunicadorWebService = new IntegracaoVanOnlineESalesComunicadorV1();
            IntegracaoVanOnlineApi = new IntegracaoVanOnlineESalesApiV1();
        }

        /// <summary>
        /// The token is checked once before dispatch. The upload and consult branches stop on a
        /// token error, and the backup branch does not look at it. Upload marks every entry of
        /// IntegracaoVanOnline.ArquivosVan with both the message and the error flag. Consult sets
        /// only the message.
        /// </summary>
        protected internal override object ProcessarNoWebService()
        {
            // Returns null when the token is usable or was renewed, otherwise the error text. It
            // also leaves WsBaseUri pointing at the token URI, which is why each branch calls
            // PreencherDadosParaComunicacao before its requests.
            var erroToken = ObterEPreencherTokenSeNecessario();

            /*----------Processamento----------*/

            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.IntegrarComVanOnline:
                    if (!string.IsNullOrEmpty(erroToken))
                    {
                        IntegracaoVanOnline.ArquivosVan.ForEach(a => a.MensagemErro = erroToken);
                        IntegracaoVanOnline.ArquivosVan.ForEach(a => a.ErroNoProcesso = true);
                        return IntegracaoVanOnline.ArquivosVan;
                    }

                    // Copies the current token and the registration URI into the communicator.
                    // Without this, the upload would go to the token endpoint with no token.
                    PreencherDadosParaComunicacao();
                    EnviarArquivo();
                    return ArquivosVan;
                case EnumTipoProcessoWebService.ConsultarVanOnline:
                    if (!string.IsNullOrEmpty(erroToken))
                    {
                        IntegracaoVanOnline.ArquivosVan.ForEach(a => a.MensagemErro = erroToken);
                        return IntegracaoVanOnline.ArquivosVan;
                    }

                    PreencherDadosParaComunicacao();
                    ListarArquivosDisponiveis();
                    return ArquivosVan;

                case EnumTipoProcessoWebService.BaixarArquivoDoBackup:
                    PreencherDadosParaComunicacao();
                    BaixarArquivoDoBackup();
                    return ArquivosVan;

                default:
                    // Any process other than upload, consult or backup download is rejected with
                    // the process description and the API code.
                    throw new Exception("Processo [" + ProcessoWebService.GetDescription() + "] não implementado para a VAN [" + IntegracaoVanOnlineApi.CodigoApi + "]!");
            }
        }

        /// <summary>
        /// Snapshots IntegracaoVanOnline.ArquivosVan before clearing ArquivosVan. The loop runs
        /// over that snapshot while RealizarDownloadDoArquivo appends one result per name to
        /// ArquivosVan. Each entry is fetched by its FileName with backup=true, so none of them is
        /// moved to backup again afterwards.
        /// </summary>
        private void BaixarArquivoDoBackup()
        {
            PreencherDadosParaComunicacao();
            ComunicadorWebService.Identificador = EnumTipoRequisicaoVanESales.DownloadDeArquivos.To<int>().ToString();
            var arquivoVans = IntegracaoVanOnline.ArquivosVan.Copy();
            ArquivosVan.Clear();
            arquivoVans.ForEach(a =>
            {
                // The retry budget is per file, so 401s on one file do not shorten the next file's
                // retries.
                NumeroTentativa = 0;
                RealizarDownloadDoArquivo(a, a.FileName, backup: true);
            });
        }

        /// <summary>
        /// Uploads each entry of ArquivosVan in order. Results are written onto the same entries,
        /// and nothing is added or removed.
        /// </summary>
        private void EnviarArquivo()
        {
            foreach (var arquivo in ArquivosVan)
            {
                NumeroTentativa = 0;
                EnviarArquivoVanApi(arquivo);
            }
        }

        /// <summary>
        /// Sets the request type to upload and ChaveAutenticacao3 to the file name, then POSTs the
        /// file at FilePath. A connection failure, a 401 after the last retry, or any status other
        /// than 200/201 marks the entry with a message. A retry re-enters this method from the top,
        /// so these communicator fields are set again after PreencherDadosParaComunicacao has
        /// overwritten them.
        /// </summary>
        private void EnviarArquivoVanApi(ArquivoVan arquivoVan)
        {
            ComunicadorWebService.Identificador = EnumTipoRequisicaoVanESales.UploadDeArquivos.To<int>().ToString();
            // PreencherDadosParaComunicacao resets this key to
            // IntegracaoVanOnline.ChaveAutenticacao3, so this must be set after it and before each
            // request.
            ComunicadorWebService.ChaveAutenticacao3 = arquivoVan.FileName;
            var resposta = (IRestResponse)ComunicadorWebService.ExecutarRequisicao(Method.POST, arquivoVan.FilePath);
            if (IntegracaoVanOnlineESalesComunicadorV1.FalhouAConexao(resposta))
            {
                arquivoVan.ErroNoProcesso = true;
                arquivoVan.MensagemErro = ObterMensagemDeFalhaDeConexao(resposta);
                return;
            }

            switch ((int)resposta.StatusCode)
            {
                case 200 or 201:
                    arquivoVan.ErroNoProcesso = false;
                    arquivoVan.MensagemErro = string.Empty;
                    // The flag true makes PreencherDadosArquivoApi read the uploaded file from
                    // disk instead of using the server's reply bytes.
                    PreencherDadosArquivoApi(arquivoVan, resposta, true);
                    break;

                case 401:

                    NumeroTentativa++;
                    if (NumeroTentativa > MaximoTentativa)
                    {
                        if (!string.IsNullOrEmpty(resposta.Content))
                        {
                            // After the last retry a non-empty body is read as the JSON error,
                            // giving a message such as "Unauthorized-<error>". An empty body
                            // leaves just the status name.
                            var retorno = new JsonDeserializer().Deserialize<RetornoErroVanESalesV10>(resposta);
                            arquivoVan.ErroNoProcesso = true;
                            arquivoVan.MensagemErro = $"{resposta.StatusCode}-{retorno.error}";
                        }
                        else
                        {
                            arquivoVan.ErroNoProcesso = true;
                            arquivoVan.MensagemErro = resposta.StatusCode.ToString();
                        }

                        break;
                    }

                    // MinValue makes ObterEPreencherTokenSeNecessario see the token as expired and
                    // request a new one, even though Token is still filled.
                    IntegracaoVanOnline.ValidadeToken = DateTime.MinValue;
                    var error = ObterEPreencherTokenSeNecessario();
                    if (error != null)
                    {
                        arquivoVan.ErroNoProcesso = true;
                        arquivoVan.MensagemErro = error;
                        break;
                    }

                    // The token fetch pointed the communicator at the token URI, so the
                    // registration URI and the new token are restored before the recursive retry.
                    PreencherDadosParaComunicacao();
                    EnviarArquivoVanApi(arquivoVan);
                    break;

                default:
                    RetornoErroVanESalesV10 dadoRetornado;
                    // An HTML body cannot be read as the JSON error, so it is stored raw.
                    // Otherwise the message prefers error, falls back to details, and appends
                    // stack in brackets.
                    if (resposta.Content.Contains("<html>"))
                    {
                        dadoRetornado = new RetornoErroVanESalesV10 { error = resposta.Content };
                        arquivoVan.ErroNoProcesso = true;
                        arquivoVan.MensagemErro = $"{resposta.StatusCode}-{dadoRetornado.error}]";
                    }
                    else
                    {
                        dadoRetornado = new JsonDeserializer().Deserialize<RetornoErroVanESalesV10>(resposta);
                        arquivoVan.ErroNoProcesso = true;
                        arquivoVan.MensagemErro = $"{resposta.StatusCode}-{dadoRetornado.error ?? dadoRetornado.details} - [{dadoRetornado.stack}]";
                    }

                    break;
            }
        }

        /// <summary>
        /// Records one ArquivoVanDadoApi on the entry: size in whole KB, the reply text, the first
        /// line of the content, and the current time. The bytes come from the reply when it has any
        /// and this is not an upload. In every other case they come from the file at FilePath, so a
        /// listing with an empty body reads the first entry's file from disk.
        /// </summary>
        private void PreencherDadosArquivoApi(ArquivoVan arquivoVan, IRestResponse resposta, bool envioArquivo = false)
        {
            byte[] conteudoRetorno;
            // The null-lifted comparison is false when RawBytes is null, so a null reply counts as
            // having no content.
            var enviouArquivoNaReuisicao = resposta.RawBytes?.Length > Vazio;
            if (enviouArquivoNaReuisicao && !envioArquivo)
            {
                conteudoRetorno = resposta.RawBytes;
            }
            else
            {
                conteudoRetorno = System.IO.File.ReadAllBytes(System.IO.Path.Combine(arquivoVan.FilePath));
            }

            var dadoApi = new ArquivoVanDadoApi
            {
                Tamanho = OnterTamanhoArquivo(conteudoRetorno),
                ConteudoRetorno = resposta.Content,
                ConteudoEnvio = ObterPrimeiraLinhaDoArquivo(conteudoRetorno),
                DataProcesamento = DateTime.Now
            };
            arquivoVan.DadosArquivoApi.Add(dadoApi);
        }

        /// <summary>
        /// Converts a byte count to whole kilobytes, truncating. For example, 1500 bytes give 1.46,
        /// returned as 1, and 1023 bytes give 0. An empty array returns 0.
        /// </summary>
        private static int OnterTamanhoArquivo(byte[] bytesArquivo)
        {
            var quantidadeBytes = bytesArquivo.Length;
            if (quantidadeBytes <= Decimal.Zero)
            {
                return 0;
            }

            double toKb = quantidadeBytes / 1024d;
            return (int)toKb;
        }

        /// <summary>
        /// Decodes the bytes as UTF-8 and returns only the text before the first line break. For an
        /// empty array the text is empty and ReadLine yields null, which the null-forgiving
        /// operator does not change.
        /// </summary>
        private string ObterPrimeiraLinhaDoArquivo(byte[] bytesArquivo)
        {
            var conteudoArquivo = System.Text.Encoding.UTF8.GetString(bytesArquivo);
            using (var reader = new System.IO.StringReader(conteudoArquivo))
            {
                return reader.ReadLine()!;
            }
        }

        /// <summary>
        /// GETs the list of file names the server offers. A connection failure, an error status or
        /// an empty list ends in an exception carrying "status-error". Otherwise the listing is
        /// recorded on the first ArquivosVan entry and the matching names are downloaded.
        /// </summary>
        private void ListarArquivosDisponiveis()
        {
            ComunicadorWebService.Identificador = EnumTipoRequisicaoVanESales.ListaArquivos.To<int>().ToString();
            var resposta = (IRestResponse)ComunicadorWebService.ExecutarRequisicao(Method.GET);

            if (IntegracaoVanOnlineESalesComunicadorV1.FalhouAConexao(resposta)) throw new Exception(ObterMensagemDeFalhaDeConexao(resposta));

            List<string> arquivosDisponiveis = null;
            RetornoErroVanESalesV10 erroRetornado = null;

            switch ((int)resposta.StatusCode)
            {
                case 200 or 201:
                    var retorno = new JsonDeserializer().Deserialize<RetornoSucessoVanESalesV10>(resposta);
                    // A body without items, or one that deserializes to null, becomes an empty
                    // list, so the emptiness check below raises the "no file" exception instead of
                    // a null error.
                    arquivosDisponiveis = retorno?.items ?? new List<string>();
                    arquivosDisponiveis = arquivosDisponiveis.ToList();

                    // The listing reply is recorded on the first entry. With envioArquivo false, a
                    // non-empty JSON body is what gets measured and whose first line is kept.
                    PreencherDadosArquivoApi(ArquivosVan.FirstOrDefault(), resposta);
                    break;

                case 401:

                    NumeroTentativa++;
                    if (NumeroTentativa <= MaximoTentativa)
                    {
                        IntegracaoVanOnline.ValidadeToken = DateTime.MinValue;
                        var error = ObterEPreencherTokenSeNecessario();
                        if (error != null)
                        {
                            erroRetornado = new RetornoErroVanESalesV10();
                            erroRetornado.error = error;
                            break;
                        }

                        PreencherDadosParaComunicacao();
                        // The nested call performs the listing and downloads itself. Returning
                        // here stops this call from reaching the checks below with
                        // arquivosDisponiveis still null.
                        ListarArquivosDisponiveis();
                        return;
                    }

                    if (!string.IsNullOrEmpty(resposta.Content))
                    {
                        erroRetornado = new JsonDeserializer().Deserialize<RetornoErroVanESalesV10>(resposta);
                    }
                    else
                    {
                        erroRetornado = new RetornoErroVanESalesV10();
                        erroRetornado.error = resposta.StatusCode.ToString();
                    }

                    break;

                // Gateway timeout and unavailable replies are reported by status name only,
                // without reading the body.
                case 503 or 504:
                    erroRetornado = new RetornoErroVanESalesV10 { error = resposta.StatusCode.ToString() };
                    break;

                default:
                    // In this method an HTML error page is reduced to the status name, unlike
                    // upload and download, which keep the raw HTML.
                    if (resposta.Content.Contains("<html>")) { erroRetornado = new RetornoErroVanESalesV10 { error = resposta.StatusCode.ToString() }; }
                    else erroRetornado = new JsonDeserializer().Deserialize<RetornoErroVanESalesV10>(resposta);

                    break;
            }

            if (erroRetornado != null)
            {
                throw new Exception($"{resposta.StatusCode}-{erroRetornado.error}");
            }

            if (!arquivosDisponiveis.Any())
            {
                throw new Exception("Nenhum arquivo disponivel na VAN");
            }

            FazerDownloadsDosArquivosNecessarios(arquivosDisponiveis);
        }

        /// <summary>
        /// Uses a copy of the first ArquivosVan entry as the template for every download, filters
        /// the listed names, then replaces ArquivosVan with one result per downloaded name.
        /// Filtering runs before the clear, so when it throws because nothing matches, ArquivosVan
        /// is left unchanged.
        /// </summary>
        private void FazerDownloadsDosArquivosNecessarios(List<string> arquivosDisponiveis)
        {
            var arquivoVan = ArquivosVan.FirstOrDefault().Copy2();
            if (arquivoVan == null) return;
            var arquivosParabaixar = FiltrarArquivosDisponiveisParaDownloads(arquivoVan, arquivosDisponiveis);
            ArquivosVan.Clear();
            foreach (var arquivoParabaixar in arquivosParabaixar)
            {
                NumeroTentativa = 0;
                // Restores token, registration URI, keys, environment and certificate before each
                // download, since a previous download's retries or move to backup may have run a
                // token fetch.
                PreencherDadosParaComunicacao();

                RealizarDownloadDoArquivo(arquivoVan, arquivoParabaixar);
            }
        }

        /// <summary>
        /// True when the reply carries no bytes at all, whether RawBytes is null or empty.
        /// </summary>
        private static bool RespostaSemConteudo(IRestResponse resposta) => resposta.RawBytes == null || resposta.RawBytes.Length == 0;

        /// <summary>
        /// Downloads one named file and appends a new result entry, derived from the template, to
        /// ArquivosVan. Errors from the server or from writing the file are stored on that entry,
        /// not thrown. On success the bytes are saved under the template's folder, statement files
        /// get agency and account from their name, and non-backup downloads are then moved to
        /// backup on the server.
        /// </summary>
        private void RealizarDownloadDoArquivo(ArquivoVan arquivoVan, string arquivoParabaixa, bool backup = false)
        {
            // A bool interpolates as "True" or "False", so name ABC.txt with backup false yields
            // "/ABC.txt?backup=False".
            var urlPartOfParaDonwload = $@"/{arquivoParabaixa}?backup={backup}";
            ComunicadorWebService.Identificador = EnumTipoRequisicaoVanESales.DownloadDeArquivos.To<int>().ToString();

            var resposta = (IRestResponse)ComunicadorWebService.ExecutarRequisicao(Method.GET, null, urlPartOfParaDonwload);
            // Taken right after the reply arrives, so every outcome for this name, including
            // errors, carries the same download time.
            var dataHoraDoDownload = DateTime.Now;

            RetornoErroVanESalesV10 dadoRetorado = null;

            var arquivoVazio = false;
            switch ((int)resposta.StatusCode)
            {
                case 200 or 201:

                    // A 200/201 reply without bytes is turned into an error message naming the
                    // file instead of being saved as an empty file.
                    if (!(resposta.RawBytes?.Length > Vazio))
                    {
                        dadoRetorado = new RetornoErroVanESalesV10 { error = $@"O arquivo [{arquivoParabaixa}] foi retornado sem conteúdo pela VAN" };
                        break;
                    }

                    arquivoVan.ErroNoProcesso = false;
                    arquivoVan.MensagemErro = string.Empty;
                    arquivoVazio = RespostaSemConteudo(resposta);
                    if (arquivoVazio) break;
                    // The API data is appended to the template object before the result copy is
                    // made below, with the reply bytes as the content source.
                    PreencherDadosArquivoApi(arquivoVan, resposta);

                    break;

                case 401:

                    NumeroTentativa++;
                    if (NumeroTentativa <= MaximoTentativa)
                    {
                        IntegracaoVanOnline.ValidadeToken = DateTime.MinValue;
                        var error = ObterEPreencherTokenSeNecessario();
                        if (error != null)
                        {
                            dadoRetorado = new RetornoErroVanESalesV10 { error = error };
                            break;
                        }

                        PreencherDadosParaComunicacao();
                        // Retries with the same backup flag. Returning avoids a second result
                        // entry, because the nested call appends its own.
                        RealizarDownloadDoArquivo(arquivoVan, arquivoParabaixa, backup);
                        return;
                    }

                    if (!string.IsNullOrEmpty(resposta.Content))
                    {
                        dadoRetorado = new JsonDeserializer().Deserialize<RetornoErroVanESalesV10>(resposta);
                    }
                    else
                    {
                        dadoRetorado = new RetornoErroVanESalesV10();
                        dadoRetorado.error = resposta.StatusCode.ToString();
                    }

                    break;

                default:

                    // In this method connection failures are only recognised here, in the status
                    // branch that covers everything other than 200/201 and 401.
                    if (IntegracaoVanOnlineESalesComunicadorV1.FalhouAConexao(resposta))
                    {
                        dadoRetorado = new RetornoErroVanESalesV10 { error = ObterMensagemDeFalhaDeConexao(resposta) };
                    }
                    else if (resposta.Content.Contains("<html>"))
                    {
                        dadoRetorado = new RetornoErroVanESalesV10 { error = resposta.Content };
                    }
                    else dadoRetorado = new JsonDeserializer().Deserialize<RetornoErroVanESalesV10>(resposta);

                    break;
            }

            // Each downloaded name gets its own entry copied from the template. The flags are
            // reset so an error left on the template does not carry over, and they are set again
            // below only for this download's outcome.
            var arquivo = arquivoVan.Copy2();
            arquivo.FileName = arquivoParabaixa;
            arquivo.ErroNoProcesso = false;
            arquivo.MensagemErro = string.Empty;
            arquivo.DataHoraDoDownload = dataHoraDoDownload;

            if (arquivoVazio)
            {
                arquivo.ArquivoVazio = true;
                ArquivosVan.Add(arquivo);
            }
            else
            {
                if (dadoRetorado != null)
                {
                    arquivo.ErroNoProcesso = true;
                    arquivo.MensagemErro = $"{resposta.StatusCode}-{dadoRetorado.error ?? dadoRetorado.details} - [{dadoRetorado.stack}]";
                }
                else
                {
                    try
                    {
                        // Defaults to DataInicial. If ObterDataDoArquivo finds a date in the name
                        // within DataInicial..DataFinal, that date is used instead. The "/" in the
                        // format is the current culture's date separator.
                        var dataEmTexto = IntegracaoVanOnline.DataInicial.ToString("dd/MM/yyyy");
                        if (!string.IsNullOrEmpty(arquivoParabaixa))
                        {
                            dataEmTexto = ServicoDeNomeArquivoVan.ObterDataDoArquivo(arquivoParabaixa, IntegracaoVanOnline.DataInicial, IntegracaoVanOnline.DataFinal)?.ToString("dd/MM/yyyy") ?? dataEmTexto;
                        }

                        arquivo.DataArquivo = dataEmTexto;

                        // The save folder is the template's FilePath, or the current user's
                        // Desktop when that is empty.
                        var rootFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
                        var pastaDestino = string.IsNullOrEmpty(arquivoVan.FilePath) ? rootFolder : arquivoVan.FilePath;
                        var destination = System.IO.Path.Combine(pastaDestino, arquivoParabaixa);
                        // Path.Combine returns the second argument as it stands when it is rooted,
                        // and a name with ".." climbs out of the folder. Either way the resolved
                        // path would leave pastaDestino, so it is rejected before anything is
                        // written.
                        if (!EstaDentroDaPasta(pastaDestino, destination))
                        {
                            throw new Exception($"Nome de arquivo [{arquivoParabaixa}] inválido para gravação no Diretório de Retorno [{pastaDestino}]");
                        }

                        arquivo.FilePath = destination;

                        using (var ms = new System.IO.MemoryStream(resposta.RawBytes))
                        {
                            // File.Create replaces any existing file with the same name in the
                            // folder.
                            var fs = System.IO.File.Create(arquivo.FilePath);
                            ms.WriteTo(fs);
                            fs.Close();
                        }

                        // For statement files the name is split on '_' and parts 2 and 3 become
                        // agency and account. For example, "EXT_1_123_456_x" gives Agencia "123"
                        // and ContaBancaria "456". Names with four or fewer parts keep the
                        // template's values.
                        if (arquivo.ProcessoVan == ProcessoVanEnum.RetornoExtrato || arquivoParabaixa.StartsWith("EXT"))
                        {
                            var dadosArquivo = arquivoParabaixa.Split('_');
                            if (dadosArquivo.Length > 3)
                            {
                                arquivo.Agencia = dadosArquivo[2];
                                arquivo.ContaBancaria = dadosArquivo[3];
                            }
                        }
                    }
                    catch (UnauthorizedAccessException)
                    {
                        arquivo.ErroNoProcesso = true;
                        arquivo.MensagemErro = $"Sem permissão de gravação no Diretório de Retorno [{arquivoVan.FilePath}] para a conta que executa o processo";
                    }
                    catch (Exception ex)
                    {
                        arquivo.ErroNoProcesso = true;
                        arquivo.MensagemErro = ex.Message;
                    }
                }

                ArquivosVan.Add(arquivo);

                // Only a fresh, error-free download is moved to backup on the server. Backup
                // downloads are already there, and failed ones stay listed for another attempt.
                if (backup || arquivo.ErroNoProcesso) return;

                // The move reuses NumeroTentativa without a reset, so 401 retries spent on the
                // download count against the move as well.
                MoverParaBackup(arquivoParabaixa, arquivo);
            }
        }

        /// <summary>
        /// Both paths are made absolute before comparing. The folder gets a trailing separator so
        /// that "C:\ret" does not accept "C:\retorno\a". The path must be strictly longer than that
        /// prefix, so the folder itself is not accepted as a file. The comparison ignores case.
        /// </summary>
        private static bool EstaDentroDaPasta(string pasta, string caminho)
        {
            var pastaCompleta = System.IO.Path.GetFullPath(pasta);
            var caminhoCompleto = System.IO.Path.GetFullPath(caminho);
            var separador = System.IO.Path.DirectorySeparatorChar.ToString();
            var prefixo = pastaCompleta.EndsWith(separador) ? pastaCompleta : pastaCompleta + separador;
            return caminhoCompleto.StartsWith(prefixo, StringComparison.OrdinalIgnoreCase) && caminhoCompleto.Length > prefixo.Length;
        }

        /// <summary>
        /// POSTs to /bkp/{name} so the server moves the downloaded file to backup. The outcome
        /// overwrites the result entry's flags, so a failed move marks an already saved file as an
        /// error. A 401 follows the same token-renewal retry as upload.
        /// </summary>
        private void MoverParaBackup(string arquivoParabaixa, ArquivoVan arquivoVan)
        {
            var urlPartOfParaDonwload = $"/bkp/{arquivoParabaixa}";
            ComunicadorWebService.Identificador = EnumTipoRequisicaoVanESales.MoverParaBackup.To<int>().ToString();
            var resposta = (IRestResponse)ComunicadorWebService.ExecutarRequisicao(Method.POST, null, urlPartOfParaDonwload);
            if (IntegracaoVanOnlineESalesComunicadorV1.FalhouAConexao(resposta))
            {
                arquivoVan.ErroNoProcesso = true;
                arquivoVan.MensagemErro = ObterMensagemDeFalhaDeConexao(resposta);
                return;
            }

            RetornoErroVanESalesV10 erroRetornado = null;

            switch ((int)resposta.StatusCode)
            {
                case 200 or 201:

                    arquivoVan.ErroNoProcesso = false;
                    arquivoVan.MensagemErro = string.Empty;
                    break;

                case 401:

                    NumeroTentativa++;
                    if (NumeroTentativa > MaximoTentativa)
                    {
                        if (!string.IsNullOrEmpty(resposta.Content))
                        {
                            erroRetornado = new JsonDeserializer().Deserialize<RetornoErroVanESalesV10>(resposta);
                            arquivoVan.ErroNoProcesso = true;
                            arquivoVan.MensagemErro = $"{resposta.StatusCode}-{erroRetornado.error ?? erroRetornado.details} - [{erroRetornado.stack}]";
                        }
                        else
                        {
                            erroRetornado = new RetornoErroVanESalesV10();
                            erroRetornado.error = resposta.StatusCode.ToString();
                            arquivoVan.ErroNoProcesso = true;
                            // In this branch the error text is just the status name, so the
                            // message repeats the status.
                            arquivoVan.MensagemErro = $"{resposta.StatusCode}-{erroRetornado.error}]";
                        }

                        break;
                    }

                    IntegracaoVanOnline.ValidadeToken = DateTime.MinValue;
                    var error = ObterEPreencherTokenSeNecessario();
                    if (error != null)
                    {
                        arquivoVan.ErroNoProcesso = true;
                        arquivoVan.MensagemErro = error;
                        break;
                    }

                    PreencherDadosParaComunicacao();
                    MoverParaBackup(arquivoParabaixa, arquivoVan);
                    break;

                default:

                    if (resposta.Content.Contains("<html>"))
                    {
                        erroRetornado = new RetornoErroVanESalesV10 { error = resposta.Content };
                        arquivoVan.ErroNoProcesso = true;
                        arquivoVan.MensagemErro = $"{resposta.StatusCode}-{erroRetornado.error}]";
                    }
                    else
                    {
                        erroRetornado = new JsonDeserializer().Deserialize<RetornoErroVanESalesV10>(resposta);
                        arquivoVan.ErroNoProcesso = true;
                        arquivoVan.MensagemErro = $"{resposta.StatusCode}-{erroRetornado.error ?? erroRetornado.details} - [{erroRetornado.stack}]";
                    }

                    break;
            }
        }

        /// <summary>
        /// Builds the connection-failure text from the reply and the URI the communicator was
        /// calling.
        /// </summary>
        private string ObterMensagemDeFalhaDeConexao(IRestResponse resposta) => IntegracaoVanOnlineESalesComunicadorV1.ObterMensagemDeFalhaDeConexao(resposta, ComunicadorWebService.WsBaseUri!);

        /// <summary>
        /// Returns null without any request while Token is filled and ValidadeToken is still in the
        /// future. Otherwise it points the communicator at the token URI with keys 1 and 2 and asks
        /// for a token. Any reply that is not exactly TokenVanESales is returned as the error text.
        /// On success the expiry is now plus validForSeconds, so 3600 gives one hour. The
        /// communicator stays on the token URI afterwards.
        /// </summary>
        private string ObterEPreencherTokenSeNecessario()
        {
            if (!string.IsNullOrEmpty(IntegracaoVanOnline.Token) && IntegracaoVanOnline.ValidadeToken > DateTime.Now)
            {
                return null;
            }

            ComunicadorWebService.WsBaseUri = IntegracaoVanOnline.WsUriToken;
            ComunicadorWebService.ChaveAutenticacao1 = IntegracaoVanOnline.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = IntegracaoVanOnline.ChaveAutenticacao2;

            var resposta = ComunicadorWebService.ObterToken();

            var tipoDaResposta = resposta.GetType();
            // An exact type comparison: a type derived from TokenVanESales would also be treated
            // as an error.
            if (tipoDaResposta != typeof(TokenVanESales))
            {
                return resposta.ToString();
            }

            var token = (TokenVanESales)resposta;
            IntegracaoVanOnline.Token = token.token;
            IntegracaoVanOnline.ValidadeToken = DateTime.Now.AddSeconds(token.validForSeconds.To<int>());
            return null;
        }

        /// <summary>
        /// Chooses which listed names to download. Either the configured name template is used, or
        /// names must contain a prefix for the process, pass the agency/account check for
        /// statements, and carry a date within the range. An empty result throws, which
        /// ListarArquivosDisponiveis lets propagate.
        /// </summary>
        private List<string> FiltrarArquivosDisponiveisParaDownloads(ArquivoVan arquivoVan, List<string> arquivosDisponiveis)
        {
            if (arquivoVan.BuscarArquivoRetornoPorNomeConfigurado)
                return ServicoDeNomeArquivoVan.FiltrarArquivosPorTemplate(
                    arquivosDisponiveis,
                    nomeArquivo => nomeArquivo,
                    arquivoVan,
                    IntegracaoVanOnline
                );

            var prefixos = ObterPrefixosDoProcesso(arquivoVan);

            // Matching uses Contains, not StartsWith, so a prefix can match anywhere in the name.
            // The default process yields a single empty prefix, which every name contains.
            var arquivos = arquivosDisponiveis?.Where(x => prefixos.Any(prefixo => x.Contains(prefixo))).ToList();

            var agenciasParaImportar = IntegracaoVanOnline.Contas?.Select(x => x.NumeroDaAgencia).ToList() ?? new List<string>();
            var contasParaImportar = IntegracaoVanOnline.Contas?.Select(x => x.NumeroDaConta).ToList() ?? new List<string>();

            // The template's own agency and account are accepted even when the registered accounts
            // list is empty or null.
            agenciasParaImportar.Add(arquivoVan.Agencia);
            contasParaImportar.Add(arquivoVan.ContaBancaria);

            var arquivosParabaixar = new List<string>();

            if (arquivos.Any())
            {
                arquivos.ForEach(arquivo =>
                {
                    var dadosDoNomeDoArquivo = arquivo.Split(new[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
                    // Empty segments are dropped, so "A__B" counts as two parts. Names with fewer
                    // than five parts cannot carry agency, account and date, and are skipped.
                    if (dadosDoNomeDoArquivo.Length < 5) return;

                    var agenciaDoArquivoVan = dadosDoNomeDoArquivo[2];
                    var contaDoArquivoVan = dadosDoNomeDoArquivo[3];

                    // Only statement names are restricted to registered agencies and accounts.
                    // Other prefixes already embed agency and account.
                    if (arquivo.StartsWith("EXT")
                        && (!agenciasParaImportar.Contains(agenciaDoArquivoVan) || !contasParaImportar.Contains(contaDoArquivoVan)))
                        return;

                    // The fifth part, through MaxLength(8), is the date text. A name is kept only
                    // when ObterDataDoArquivo returns a value for the DataInicial..DataFinal
                    // range.
                    var dataEmTexto = ServicoDeNomeArquivoVan.ObterDataDoArquivo(
                        dadosDoNomeDoArquivo[4].MaxLength(8),
                        IntegracaoVanOnline.DataInicial,
                        IntegracaoVanOnline.DataFinal
                    );

                    if (dataEmTexto.HasValue)
                    {
                        arquivosParabaixar.Add(arquivo);
                    }
                });
            }

            if (!arquivosParabaixar.Any())
            {
                throw new Exception("Nenhum arquivo disponivel para o Banco");
            }
            return arquivosParabaixar;

        }

        /// <summary>
        /// Builds the prefix list for the entry's process from bank, agency and account. The "sem
        /// dígito" values keep what precedes the first '-' (account "00123-4" gives "00123"). The
        /// "com dígito" values pass the whole value through RemovaSimbolos. A null field becomes
        /// "".
        /// </summary>
        private static List<string> ObterPrefixosDoProcesso(ArquivoVan arquivoVan)
        {
            var codigoBancoSemDigito = arquivoVan.Banco?.Split('-')[0] ?? "";

            var contaSemDigito = arquivoVan.ContaBancaria?.Split('-')[0] ?? "";
            var agenciaSemDigito = (arquivoVan.Agencia?.Split('-')[0]).RemovaSimbolos() ?? "";

            var contaComDigito = arquivoVan.ContaBancaria?.RemovaSimbolos() ?? "";
            var agenciaComDigito = arquivoVan.Agencia?.RemovaSimbolos() ?? "";
            switch (arquivoVan.ProcessoVan)
            {
                case ProcessoVanEnum.RetornoCobranca:
                    return ObterPrefixosDeRetornoCobranca(codigoBancoSemDigito, agenciaSemDigito, contaSemDigito, agenciaComDigito, contaComDigito);
                case ProcessoVanEnum.RetornoPagamento:
                    return ObterPrefixosDeRetornoPagamento(codigoBancoSemDigito, agenciaSemDigito, contaSemDigito, agenciaComDigito, contaComDigito);
                case ProcessoVanEnum.RetornoDda:
                    return ObterPrefixosDeRetornoDda(codigoBancoSemDigito, agenciaSemDigito, contaSemDigito, agenciaComDigito, contaComDigito);
                case ProcessoVanEnum.RetornoExtrato:
                    return ObterPrefixosDeRetornoExtrato(codigoBancoSemDigito);
                default:
                    // A single empty string, which every name contains, so other processes are not
                    // filtered by prefix.
                    return new List<string> { string.Empty };
            }
        }

        /// <summary>
        /// Builds COB and RCO prefixes with and without leading zeros and with and without the
        /// check digit. For example, bank "001", agency "0123" and account "045" give both
        /// "COB_1_123_45" and "COB_001_0123_045". Repeated entries do not change the result, since
        /// the list is only used through Any.
        /// </summary>
        private static List<string> ObterPrefixosDeRetornoCobranca(string bancoSemDigito, string agenciaSemDigito, string contaSemDigito, string agenciaComDigito, string contaComDigito) => new List<string>
        {
            $"COB_{bancoSemDigito.TrimStart('0')}_{agenciaComDigito.TrimStart('0')}_{contaComDigito.TrimStart('0')}",
            $"COB_{bancoSemDigito}_{agenciaComDigito.TrimStart('0')}_{contaComDigito.TrimStart('0')}",
            $"COB_{bancoSemDigito}_{agenciaComDigito}_{contaComDigito}",
            $"RCO_{bancoSemDigito.TrimStart('0')}_{agenciaComDigito.TrimStart('0')}_{contaComDigito.TrimStart('0')}",
            $"RCO_{bancoSemDigito}_{agenciaComDigito.TrimStart('0')}_{contaComDigito.TrimStart('0')}",
            $"RCO_{bancoSemDigito}_{agenciaComDigito}_{contaComDigito}",
            $"COB_{bancoSemDigito.TrimStart('0')}_{agenciaSemDigito.TrimStart('0')}_{contaSemDigito.TrimStart('0')}",
            $"COB_{bancoSemDigito}_{agenciaSemDigito.TrimStart('0')}_{contaSemDigito.TrimStart('0')}",
            $"COB_{bancoSemDigito}_{agenciaSemDigito}_{contaSemDigito}",
            $"COB_{bancoSemDigito}_{agenciaSemDigito.TrimStart('0')}_{contaSemDigito.TrimStart('0')}",
            $"COB_{bancoSemDigito}_{agenciaSemDigito}_{contaSemDigito}",
            $"RCO_{bancoSemDigito.TrimStart('0')}_{agenciaSemDigito.TrimStart('0')}_{contaSemDigito.TrimStart('0')}",
            $"RCO_{bancoSemDigito}_{agenciaSemDigito.TrimStart('0')}_{contaSemDigito.TrimStart('0')}",
            $"RCO_{bancoSemDigito}_{agenciaSemDigito}_{contaSemDigito}",
            $"RCO_{bancoSemDigito}_{agenciaSemDigito.TrimStart('0')}_{contaComDigito.TrimStart('0')}",
            $"RCO_{bancoSemDigito}_{agenciaSemDigito}_{contaSemDigito}",
            $"RCO_{bancoSemDigito}_{agenciaSemDigito.TrimStart('0')}_{contaComDigito.TrimStart('0')}",
        };

        /// <summary>
        /// Builds the PAG, RPG and RSC variants of bank, agency and account, with and without
        /// leading zeros and check digits, matched against names by Contains.
        /// </summary>
        private static List<string> ObterPrefixosDeRetornoPagamento(string bancoSemDigito, string agenciaSemDigito, string contaSemDigito, string agenciaComDigito, string contaComDigito) => new List<string>
        {
            $"PAG_{bancoSemDigito.TrimStart('0')}_{agenciaComDigito.TrimStart('0')}_{contaComDigito.TrimStart('0')}",
            $"PAG_{bancoSemDigito}_{agenciaComDigito.TrimStart('0')}_{contaComDigito.TrimStart('0')}",
            $"PAG_{bancoSemDigito}_{agenciaComDigito}_{contaComDigito}",
            $"RPG_{bancoSemDigito.TrimStart('0')}_{agenciaComDigito.TrimStart('0')}_{contaComDigito.TrimStart('0')}",
            $"RPG_{bancoSemDigito}_{agenciaComDigito.TrimStart('0')}_{contaComDigito.TrimStart('0')}",
            $"RPG_{bancoSemDigito}_{agenciaComDigito}_{contaComDigito}",
            $"PAG_{bancoSemDigito.TrimStart('0')}_{agenciaSemDigito.TrimStart('0')}_{contaSemDigito.TrimStart('0')}",
            $"PAG_{bancoSemDigito}_{agenciaSemDigito.TrimStart('0')}_{contaSemDigito.TrimStart('0')}",
            $"PAG_{bancoSemDigito}_{agenciaSemDigito}_{contaSemDigito}",
            $"RPG_{bancoSemDigito.TrimStart('0')}_{agenciaSemDigito.TrimStart('0')}_{contaSemDigito.TrimStart('0')}",
            $"RPG_{bancoSemDigito}_{agenciaSemDigito.TrimStart('0')}_{contaSemDigito.TrimStart('0')}",
            $"RPG_{bancoSemDigito}_{agenciaSemDigito}_{contaSemDigito}",
            $"RPG_{bancoSemDigito}_{agenciaSemDigito.TrimStart('0')}_{contaComDigito.TrimStart('0')}",
            $"RSC_{bancoSemDigito.TrimStart('0')}_{agenciaSemDigito.TrimStart('0')}_{contaSemDigito.TrimStart('0')}",
            $"RSC_{bancoSemDigito}_{agenciaSemDigito.TrimStart('0')}_{contaSemDigito.TrimStart('0')}",
            $"RSC_{bancoSemDigito}_{agenciaSemDigito}_{contaSemDigito}",
            $"RSC_{bancoSemDigito}_{agenciaSemDigito.TrimStart('0')}_{contaComDigito.TrimStart('0')}",
        };

        /// <summary>
        /// Builds DDA variants that mix trimmed and untrimmed bank, agency and account, with and
        /// without check digit, so names written in either form match.
        /// </summary>
        private static List<string> ObterPrefixosDeRetornoDda(string bancoSemDigito, string agenciaSemDigito, string contaSemDigito, string agenciaComDigito, string contaComDigito) => new List<string>
        {
            $"DDA_{bancoSemDigito.TrimStart('0')}_{agenciaSemDigito.TrimStart('0')}_{contaSemDigito.TrimStart('0')}",
            $"DDA_{bancoSemDigito}_{agenciaSemDigito.TrimStart('0')}_{contaSemDigito.TrimStart('0')}",
            $"DDA_{bancoSemDigito}_{agenciaSemDigito}_{contaSemDigito}",
            $"DDA_{bancoSemDigito.TrimStart('0')}_{agenciaSemDigito}_{contaSemDigito}",
            $"DDA_{bancoSemDigito}_{agenciaComDigito.TrimStart('0')}_{contaComDigito.TrimStart('0')}",
            $"DDA_{bancoSemDigito.TrimStart('0')}_{agenciaComDigito.TrimStart('0')}_{contaComDigito.TrimStart('0')}",
            $"DDA_{bancoSemDigito.TrimStart('0')}_{agenciaComDigito}_{contaComDigito}",
            $"DDA_{bancoSemDigito}_{agenciaComDigito}_{contaComDigito}",
            $"DDA_{bancoSemDigito.TrimStart('0')}_{agenciaComDigito.TrimStart('0')}_{contaComDigito}",
            $"DDA_{bancoSemDigito}_{agenciaComDigito}_{contaComDigito}",
            $"DDA_{bancoSemDigito.TrimStart('0')}_{agenciaSemDigito.TrimStart('0')}_{contaSemDigito}",
            $"DDA_{bancoSemDigito}_{agenciaSemDigito}_{contaSemDigito}",
            $"DDA_{bancoSemDigito}_{agenciaSemDigito.TrimStart('0')}_{contaComDigito.TrimStart('0')}",
            $"DDA_{bancoSemDigito}_{agenciaSemDigito.TrimStart('0')}_{contaComDigito.TrimStart('0')}",
            $"DDA_{bancoSemDigito}_{agenciaSemDigito.TrimStart('0')}_{contaComDigito.TrimStart('0')}",
            $"DDA_{bancoSemDigito}_{agenciaSemDigito.TrimStart('0')}_{contaComDigito.TrimStart('0')}",
            $"DDA_{bancoSemDigito}_{agenciaSemDigito.TrimStart('0')}_{contaComDigito.TrimStart('0')}",
        };

        /// <summary>
        /// Statement prefixes carry only the bank code, with and without leading zeros. Agency and
        /// account are checked later from the name parts in
        /// FiltrarArquivosDisponiveisParaDownloads.
        /// </summary>
        private static List<string> ObterPrefixosDeRetornoExtrato(string bancoSemDigito) => new List<string>
        {
            $"EXT_{bancoSemDigito.TrimStart('0')}_",
            $"EXT_{bancoSemDigito}_",
            $"EXT_{bancoSemDigito}_",
            $"EXT_{bancoSemDigito.TrimStart('0')}_",
            $"EXT_{bancoSemDigito}_",
            $"EXT_{bancoSemDigito}_",
            $"EXT_{bancoSemDigito.TrimStart('0')}_",
            $"EXT_{bancoSemDigito}_",
            $"EXT_{bancoSemDigito}_",
            $"EXT_{bancoSemDigito.TrimStart('0')}_",
            $"EXT_{bancoSemDigito}_",
            $"EXT_{bancoSemDigito}_",
            $"EXT_{bancoSemDigito.TrimStart('0')}_",
            $"EXT_{bancoSemDigito}_",
            $"EXT_{bancoSemDigito}_",
            $"EXT_{bancoSemDigito.TrimStart('0')}_",
            $"EXT_{bancoSemDigito}_",
        };

        /// <summary>
        /// Loads the communicator with the registration URI, current token, three keys, environment
        /// and certificate from IntegracaoVanOnline. It must run after any token fetch and before
        /// each registration request. The cast throws if the stored certificate is of another type.
        /// </summary>
        private void PreencherDadosParaComunicacao()
        {
            ComunicadorWebService.Token = IntegracaoVanOnline.Token;
            ComunicadorWebService.WsBaseUri = IntegracaoVanOnline.WsUriRegistro;

            ComunicadorWebService.ChaveAutenticacao1 = IntegracaoVanOnline.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = IntegracaoVanOnline.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = IntegracaoVanOnline.ChaveAutenticacao3;
            ComunicadorWebService.TipoDeAmbiente = IntegracaoVanOnline.TipoDeAmbiente;
            ComunicadorWebService.Certificado = (X509Certificate2)IntegracaoVanOnline.Certificado;
        }

        /// <summary>
        /// Clears the token and its expiry so a new token is always requested. It returns a success
        /// text showing the token, or the error text from the token request.
        /// </summary>
        protected override object TestarComunicacaoComunicacao()
        {
            IntegracaoVanOnline.Token = string.Empty;
            IntegracaoVanOnline.ValidadeToken = DateTime.MinValue;

            var erroObterEPreencherTokenSeNecessario = ObterEPreencherTokenSeNecessario();
            return string.IsNullOrEmpty(erroObterEPreencherTokenSeNecessario) ? $"Teste de comunicação realizado com sucesso! Token Gerado:[{IntegracaoVanOnline.Token}]" : erroObterEPreencherTokenSeNecessario;
        }

        /// <summary>
        /// This API offers no accreditation, so the call always throws.
        /// </summary>
        protected internal override object Credenciamento()
        {
            throw new Exception("API não possuir credecimento!");
        }

#pragma warning restore CS0618
    }
}

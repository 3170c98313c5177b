/*
 * Creates, queries, cancels and changes the due date of Pix charges with a due date through a REST
 * API, handling one document at a time. ProcessarNoWebService chooses the operation from
 * ProcessoWebService and makes sure a token exists. For each document it builds a JSON body, loads
 * the shared communicator with the registration settings and sends a PUT, GET or PATCH to
 * "cobv/{txid}". Each reply becomes a success or an error object. A success updates the document's
 * status, copy-and-paste code and payment data. A 401 clears the token, fetches a new one and
 * repeats the same call. The token and its expiry live on RegistroOnlineCobranca and are shared by
 * every document in a run. Fetching the token points the communicator at the token URI, so the
 * communication data must be reloaded before each charge request.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BeldeLor.PixV23.Retornos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.Enums;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using Newtonsoft.Json;
using RestSharp;
using SimpleJson;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BeldeLor.PixV23
{
    /// <summary>
    /// Through IVisualizacaoDeJsonCobranca, callers can preview the JSON body without sending it.
    /// Every real request goes through ProcessarNoWebService.
    /// </summary>
    public class RemessaRegistroPixBeldeLorV23 : BaseRegistroOnlineCobranca, IVisualizacaoDeJsonCobranca
    {
        /// <summary>
        /// A space-separated list of requested scopes. It is passed as ChaveAutenticacao3 both when
        /// fetching the token and when sending charge requests.
        /// </summary>
        private const string ScopeToken = "cob.write cob.read cobv.write cobv.read lotecobv.write lotecobv.read pix.write pix.read";

        public RemessaRegistroPixBeldeLorV23()
        {
            // Later methods cast ComunicadorWebService to RegistroOnlinePixBeldeLorComunicadorV23
            // to read KeyApi and AplicacaoId, so the communicator assigned here must keep that
            // type.
            ComunicadorWebService = new RegistroOnlinePixBeldeLorComunicadorV23();
            RegistroOnlineCobrancaApi = new RegistroOnlinePixBeldeLorApiV23();
        }
        /// <summary>
        /// Returns the same body that ProcessarNoWebService would send for the current process.
        /// Consultation sends no body, so it falls into the default branch and throws.
        /// </summary>
        public object ObterCorpoParaVisualizacao(DocumentoCobranca documento)
        {
            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.RegistroPixCobranca:
                    return ObterJsonCorpoApi(documento);
                case EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca:
                case EnumTipoProcessoWebService.AlteracaoCobrancaVencimento:
                    return ObterJsonCorpoAlteracaoApi(documento);
                default:
                    throw VisualizacaoDeJson.ErroDeProcessoSemVisualizacao(ProcessoWebService,
                        RegistroOnlineCobranca.CodigoApi);
            }
        }
        /// <summary>
        /// Each branch fetches or reuses a token once for the whole batch and then calls the API
        /// once per document. The same document list is returned after its entries have been
        /// updated in place.
        /// </summary>
        protected internal override object ProcessarNoWebService()
        {
            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.RegistroPixCobranca:
                    // Returns null when a valid token is already cached, or an error text when
                    // fetching a new one fails.
                    var erroToken = ObterEPreencherTokenSeNecessario();
                    if (!string.IsNullOrEmpty(erroToken))
                    {
                        // If the token fails, no request is sent: every document gets the same
                        // error text and the batch ends here.
                        RegistroOnlineCobranca.DocumentosDeCobranca.ForEach(d => d.ErrosRegistro.Add(erroToken));
                        return RegistroOnlineCobranca.DocumentosDeCobranca;
                    }
                    
                    foreach (var doc in RegistroOnlineCobranca.DocumentosDeCobranca)
                    {
                        var input = ObterJsonCorpoApi(doc);
                        // The body is recorded on the document before sending, so it is kept even
                        // if the request or its reply handling fails.
                        doc.JsonEnviadoNaApi = input?.ToString();
                        // This must run after the token step, because fetching a token points
                        // WsBaseUri at the token URI and this call points it back at the
                        // registration URI.
                        PreencherDadosParaComunicacao(doc);
                        RegistrarPix(input, doc);
                    }
                    break;

                case EnumTipoProcessoWebService.ConsultarPixCobranca:
                    erroToken = ObterEPreencherTokenSeNecessario();
                    if (!string.IsNullOrEmpty(erroToken))
                    {
                        RegistroOnlineCobranca.DocumentosDeCobranca.ForEach(d => d.ErrosRegistro.Add(erroToken));
                        return RegistroOnlineCobranca.DocumentosDeCobranca;
                    }

                    foreach (var doc in RegistroOnlineCobranca.DocumentosDeCobranca)
                    {
                        // A query has no body, so only the communication data is loaded before the
                        // GET.
                        PreencherDadosParaComunicacao(doc);
                        ConsultarPix(doc);
                    }
                    break;
                case EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca:
                case EnumTipoProcessoWebService.AlteracaoCobrancaVencimento:
                    erroToken = ObterEPreencherTokenSeNecessario();
                    if (!string.IsNullOrEmpty(erroToken))
                    {
                        RegistroOnlineCobranca.DocumentosDeCobranca.ForEach(d => d.ErrosRegistro.Add(erroToken));
                        return RegistroOnlineCobranca.DocumentosDeCobranca;
                    }

                    foreach (var doc in RegistroOnlineCobranca.DocumentosDeCobranca)
                    {
                        // The body is built before the communicator is loaded, because it depends
                        // only on the document and on ProcessoWebService.
                        var input = ObterJsonCorpoAlteracaoApi(doc);
                        PreencherDadosParaComunicacao(doc);
                        AlteracaoPix(input, doc);
                    }
                    break;
                default:
                    // Any other process type, including the one handled by Credenciamento, is
                    // rejected here.
                    throw new Exception("Erro: [" + ProcessoWebService.GetDescription() +
                                        "] não implementada para esse banco!");
            }

            return RegistroOnlineCobranca.DocumentosDeCobranca;
        }

        /// <summary>
        /// Sends a PATCH to the charge identified by the document's existing TxIdPix, so the
        /// document must already have been registered.
        /// </summary>
        private void AlteracaoPix(object objCorpo, DocumentoCobranca documentoCobranca)
        {
            var comunicador = (RegistroOnlinePixBeldeLorComunicadorV23) ComunicadorWebService;

            var method = Method.PATCH;

            // For example, TxIdPix "abc", KeyApi "k" and AplicacaoId "1" give the relative URL
            // "cobv/abc?k=1", which is resolved against WsBaseUri.
            var url = "cobv/" + documentoCobranca.TxIdPix + "?" + comunicador.KeyApi + "=" + comunicador.AplicacaoId;

            var retornoPixApi = ComunicadorWebService.ExecutarRequisicao(method, objCorpo, url);

            var json = ((IRestResponse) retornoPixApi)?.Content ?? string.Empty;

            documentoCobranca.JsonRetornoApi = json;

            documentoCobranca.JsonEnviadoNaApi = objCorpo?.ToString();

            // Passing alteracao true makes a successful PATCH trigger a fresh GET, so the
            // document's status comes from a query rather than from the PATCH reply.
            PreencherDadosDaRespostaConsulta(documentoCobranca, retornoPixApi, objCorpo, true);
        }

        /// <summary>
        /// For a cancellation, the body is only the target status. For a due-date change, it is a
        /// calendar with the new date and the days still allowed after it. Any other process gets
        /// an empty object.
        /// </summary>
        private object ObterJsonCorpoAlteracaoApi(DocumentoCobranca documentoCobranca)
        {
            var objCorpo = new JsonObject();

            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca:
                    objCorpo.Add("status", StatusPix.RemovidaUsuarioRecebedor);
                    break;
                case EnumTipoProcessoWebService.AlteracaoCobrancaVencimento:
                    objCorpo.Add("calendario", new JsonObject
                    {
                        {"dataDeVencimento", documentoCobranca.DataVencimento.ToString("yyyy-MM-dd")},
                        {"validadeAposVencimento", documentoCobranca.DiaLimitePagamento}
                    });
                    break;
            }

            return objCorpo;
        }

        /// <summary>
        /// Queries the charge by TxIdPix and maps the reply onto the document. It is also called
        /// after a successful change and after a token refresh.
        /// </summary>
        private void ConsultarPix(DocumentoCobranca documentoCobranca)
        {
            var comunicador = (RegistroOnlinePixBeldeLorComunicadorV23) ComunicadorWebService;

            var method = Method.GET;

            var url = "cobv/" + documentoCobranca.TxIdPix + "?" + comunicador.KeyApi + "=" + comunicador.AplicacaoId;

            // A GET carries no body, so null is passed.
            var retornoPixApi = ComunicadorWebService.ExecutarRequisicao(method, null, url);

            var json = ((IRestResponse) retornoPixApi)?.Content ?? string.Empty;

            documentoCobranca.JsonRetornoApi = json;

            PreencherDadosDaRespostaConsulta(documentoCobranca, retornoPixApi);
        }

        /// <summary>
        /// The "N" format yields 32 hexadecimal characters with no hyphens. The result is used as
        /// the txid of a new charge.
        /// </summary>
        public string ObterNovoGuid()
        {
            return Guid.NewGuid().ToString("N").RemovaSimbolos();
        }
        /// <summary>
        /// Shared by query and change replies. The optional arguments are only needed to repeat a
        /// PATCH after a token refresh.
        /// </summary>
        private void PreencherDadosDaRespostaConsulta(DocumentoCobranca documentoCobranca, object retorno,
            object objCorpo = null, bool alteracao = false)
        {
            var resposta = ConverteRetornoEmResposta(retorno);
            switch (resposta)
            {
                case RetornoSucessoBeldeLorPixV23 sucesso:
                    if (alteracao)
                    {
                        // After a change, the document is refreshed from the server with a GET
                        // instead of reading the PATCH reply.
                        ConsultarPix(documentoCobranca);
                        return;
                    }

                    // Unknown statuses map to NaoAlterar, which the next call leaves untouched.
                    documentoCobranca.StatusRegistro = ObterStatusRetornoPix(sucesso);

                    PreecnherDadosDocumentoResposta(documentoCobranca, sucesso);
                    break;
                case RetornoErroBeldeLorPixV23 erro:
                    if (erro.ErroToken)
                    {
                        // Clearing the token is enough to force a new fetch, because the cache
                        // check requires a non-empty token.
                        RegistroOnlineCobranca.Token = string.Empty;
                        var erroToken = ObterEPreencherTokenSeNecessario();

                        if (string.IsNullOrEmpty(erroToken))
                        {

                            // Reloads the new token and the registration URI into the
                            // communicator, then repeats the same operation.
                            PreencherDadosParaComunicacao(documentoCobranca);
                            if (alteracao)
                            {
                                AlteracaoPix(objCorpo,documentoCobranca);   
                            }
                            else
                            {
                                ConsultarPix(documentoCobranca);   
                            }
                        }
                        else
                        {
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Rejeitado;
                            documentoCobranca.ErrosRegistro.Add(erroToken);
                        }
                    }
                    else
                    {
                        // For example, status "400", detail "Invalid" and a null userHelp give
                        // "400 - Invalid" once the trailing space is trimmed.
                        var mensagemErro = (erro.status + " - " + erro.detail + " " + erro.userHelp).Trim();
                        documentoCobranca.ErrosRegistro.Add(mensagemErro);
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Rejeitado;
                    }

                    break;
            }
        }

        /// <summary>
        /// Acts on the status that was just derived from the reply. NaoAlterar and Rejeitado fall
        /// through with no change.
        /// </summary>
        private void PreecnherDadosDocumentoResposta(DocumentoCobranca documentoCobranca, RetornoSucessoBeldeLorPixV23 sucesso)
        {
            switch (documentoCobranca.StatusRegistro)
            {
                case StatusDeBoletoEnum.Cancelado:
                    // Records the raw Pix status, for example "PIX: " followed by the status text,
                    // so it is clear why the charge was cancelled.
                    documentoCobranca.ErrosRegistro.Add("PIX: " + sucesso.status);
                    break;

                // A completed Pix is recorded as a paid occurrence, copying the document's
                // identifiers and the charge amount into OcorrenciaCobranca.
                case StatusDeBoletoEnum.Baixado:
                    documentoCobranca.OcorrenciaCobranca.Banco = RegistroOnlineCobranca.BancoCodigo;
                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Baixado;
                    documentoCobranca.OcorrenciaCobranca.Pagamento = true;
                    // The credit date is the charge's creation date. The occurrence date is the
                    // time of the first received Pix, and stays null when the pix list is null or
                    // empty.
                    documentoCobranca.OcorrenciaCobranca.DataCredito = sucesso.calendario.criacao.ToString("dd/MM/yyyy");
                    documentoCobranca.OcorrenciaCobranca.DataOcorrencia =
                        sucesso.pix?.ToArray().FirstOrDefault()
                            ?.horario.ToString("dd/MM/yyyy");
                    documentoCobranca.OcorrenciaCobranca.OcorrenciaCodigo = "00";
                    // When the reply has no valor, both the paid amount and the credited amount
                    // become 0.
                    documentoCobranca.OcorrenciaCobranca.ValorPago = sucesso.valor?.original ?? 0m;
                    documentoCobranca.OcorrenciaCobranca.ModalidadeId = (int) documentoCobranca.ModalidadeDeBoleto;
                    documentoCobranca.OcorrenciaCobranca.NossoNumero = documentoCobranca.NossoNumero;
                    documentoCobranca.OcorrenciaCobranca.NumeroControle = documentoCobranca.NumeroControle;
                    documentoCobranca.OcorrenciaCobranca.LinkUrlPix = documentoCobranca.LinkUrlPix;
                    documentoCobranca.OcorrenciaCobranca.QrCodePix = documentoCobranca.QrCodePix;
                    documentoCobranca.OcorrenciaCobranca.TxIdPix = documentoCobranca.TxIdPix;
                    documentoCobranca.OcorrenciaCobranca.ValorCredito = sucesso.valor?.original ?? 0m;
                    documentoCobranca.OcorrenciaCobranca.NumeroDocumento = documentoCobranca.NumeroDocumento;
                    documentoCobranca.OcorrenciaCobranca.HistoricoDiario =
                        $"Liquidação realizada pelo retorno do PIX {documentoCobranca.TxIdPix}";
                    break;

                // The copy-and-paste string is stored both as the QR code and as the link,
                // together with the txid the server echoed.
                case StatusDeBoletoEnum.Confirmado:
                    documentoCobranca.QrCodePix = sucesso.pixCopiaECola;
                    documentoCobranca.LinkUrlPix = sucesso.pixCopiaECola;
                    documentoCobranca.TxIdPix = sucesso.txid;
                    break;
            }
        }

        /// <summary>
        /// Translates the Pix status text into the document's status. Active and processing charges
        /// count as confirmed, a completed one counts as settled, and removed, returned or
        /// unrealized ones count as cancelled.
        /// </summary>
        private StatusDeBoletoEnum ObterStatusRetornoPix(RetornoSucessoBeldeLorPixV23 sucesso)
        {
            switch (sucesso.status)
            {
                case StatusPix.Ativo:
                    return StatusDeBoletoEnum.Confirmado;
                case StatusPix.Concluida:
                    return StatusDeBoletoEnum.Baixado;
                case StatusPix.EmProcessamento:
                    return StatusDeBoletoEnum.Confirmado;
                case StatusPix.RemovidaUsuarioRecebedor:
                case StatusPix.RemovidaPeloPsp:
                case StatusPix.Devolvida:
                case StatusPix.NaoRealizado:
                    return StatusDeBoletoEnum.Cancelado;
                // Any other text, including null, leaves the document status as it was.
                default:
                    return StatusDeBoletoEnum.NaoAlterar;
            }
        }
        /// <summary>
        /// Turns the raw IRestResponse into RetornoSucessoBeldeLorPixV23 for 200 or 201, and into
        /// RetornoErroBeldeLorPixV23 for every other code. Only a 401 is marked as a token error.
        /// </summary>
        private object ConverteRetornoEmResposta(object retorno)
        {
            var restResponse = (IRestResponse) retorno;

            switch ((int) restResponse.StatusCode)
            {
                case (int) HttpStatusCode.OK:
                case (int) HttpStatusCode.Created:
                    // Removes surrounding quotes and every backslash, so a body sent as a quoted,
                    // escaped JSON string can still be parsed as an object.
                    var content = restResponse.Content.TrimStart('"').TrimEnd('"').Replace("\\", "");
                    return JsonConvert.DeserializeObject<RetornoSucessoBeldeLorPixV23>(content);
                case (int) HttpStatusCode.BadRequest:
                case (int) HttpStatusCode.Forbidden:
                    // The numeric code replaces the status text that coe may have set, for example
                    // "400" instead of "BadRequest".
                    var erroBadRequest = coe(restResponse);
                    erroBadRequest.status = ((int) restResponse.StatusCode).ToString();
                    return erroBadRequest;
                // A 401 marks the error as a token error, which makes the callers clear the token,
                // fetch a new one and repeat the request.
                case (int) HttpStatusCode.Unauthorized:
                    var erroToken = coe(restResponse);
                    erroToken.ErroToken = true;
                    erroToken.status = ((int) restResponse.StatusCode).ToString();
                    return erroToken;
                default:
                    var erroPadrao = coe(restResponse);
                    erroPadrao.status = ((int) restResponse.StatusCode).ToString();
                    return erroPadrao;
            }
        }

        /// <summary>
        /// Resetting both the token and its expiry forces a real token request. The reply is either
        /// a success text that includes the token, or the error text.
        /// </summary>
        protected override object TestarComunicacaoComunicacao()
        {
            RegistroOnlineCobranca.Token = string.Empty;
            RegistroOnlineCobranca.ValidadeToken = DateTime.MinValue;
            var erroToken = ObterEPreencherTokenSeNecessario();

            return string.IsNullOrEmpty(erroToken)
                ? "Teste de comunicação realizado com sucesso! Token Gerado:[" + RegistroOnlineCobranca.Token + "]"
                : erroToken;
        }

        /// <summary>
        /// Creates a charge with a fresh txid by sending a PUT. Each call, including a retry after
        /// a token refresh, generates a new txid.
        /// </summary>
        private void RegistrarPix(object objCorpo, DocumentoCobranca documentoCobranca)
        {
            var txId = ObterNovoGuid();
            var comunicador = (RegistroOnlinePixBeldeLorComunicadorV23) ComunicadorWebService;
            var url = "cobv/" + txId + "?" + comunicador.KeyApi + "=" + comunicador.AplicacaoId;

#pragma warning disable CS0612
#pragma warning disable 612
            var retornoPixApi = ComunicadorWebService.ExecutarRequisicao(Method.PUT, objCorpo, url);
#pragma warning restore 612
#pragma warning restore CS0612

            var json = ((IRestResponse) retornoPixApi)?.Content ?? string.Empty;

            documentoCobranca.JsonRetornoApi = json;

            var resposta = ConverteRetornoEmResposta(retornoPixApi);

            PreencherDadosDaResposta(objCorpo,documentoCobranca, resposta);
        }

        /// <summary>
        /// Handles the reply to a creation. Any success is treated as confirmed, whatever status
        /// the reply reports.
        /// </summary>
        private void PreencherDadosDaResposta(object objCorpo, DocumentoCobranca documentoCobranca, object resposta)
        {
            switch (resposta)
            {
                case RetornoSucessoBeldeLorPixV23 sucesso:
                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Confirmado;
                    documentoCobranca.QrCodePix = sucesso.pixCopiaECola;
                    documentoCobranca.LinkUrlPix = sucesso.pixCopiaECola;
                    documentoCobranca.TxIdPix = sucesso.txid;
                    break;
                case RetornoErroBeldeLorPixV23 erro:
                    if (erro.ErroToken)
                    {
                        RegistroOnlineCobranca.Token = string.Empty;
                        var erroToken = ObterEPreencherTokenSeNecessario();

                        if (string.IsNullOrEmpty(erroToken))
                        {
                            PreencherDadosParaComunicacao(documentoCobranca);
                            // Repeats the creation with the same body, and RegistrarPix then
                            // generates a new txid.
                            RegistrarPix(objCorpo,documentoCobranca);
                        }
                        else
                        {
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Rejeitado;
                            documentoCobranca.ErrosRegistro.Add(erroToken);
                        }
                    }
                    else
                    {
                        // Unlike the query path, this message is not trimmed, so a missing
                        // userHelp leaves a trailing space.
                        var mensagemErro = erro.status + " - " + erro.detail + " " + erro.userHelp;
                        documentoCobranca.ErrosRegistro.Add(mensagemErro);
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Rejeitado;
                    }

                    break;
            }
        }

        /// <summary>
        /// Loads the communicator for a charge request: the cached token, the registration URI, the
        /// credentials, the scope list, the environment, the certificate and the API parameters. An
        /// empty list is used when no parameters are set.
        /// </summary>
        private void PreencherDadosParaComunicacao(DocumentoCobranca documentoCobranca)
        {
            ComunicadorWebService.Token = RegistroOnlineCobranca.Token;
            ComunicadorWebService.WsBaseUri = RegistroOnlineCobranca.WsUriRegistro;
            ComunicadorWebService.ChaveAutenticacao1 = RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = RegistroOnlineCobranca.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = ScopeToken;
            ComunicadorWebService.TipoDeAmbiente = RegistroOnlineCobranca.TipoDeAmbiente;
            // For a new charge TxIdPix may still be empty, because the txid is placed in the URL
            // instead.
            ComunicadorWebService.Identificador = documentoCobranca.TxIdPix;
            ComunicadorWebService.Certificado = (X509Certificate2) RegistroOnlineCobranca.Certificado;
            ComunicadorWebService.ParametrosApi = RegistroOnlineCobranca.ParametrosApi ?? new List<IParametroApi>();
        }

        /// <summary>
        /// Returns null when a usable token exists or a new one was stored. Otherwise it returns an
        /// error text, which callers attach to the documents.
        /// </summary>
        private string ObterEPreencherTokenSeNecessario()
        {
            // The token is reused only while it is non-empty and its expiry is still in the
            // future.
            if (!string.IsNullOrEmpty(RegistroOnlineCobranca.Token) &&
                RegistroOnlineCobranca.ValidadeToken > DateTime.Now)
            {
                return null;
            }

            // Points the communicator at the token URI, so charge requests must reload the
            // registration URI afterwards through PreencherDadosParaComunicacao.
            ComunicadorWebService.WsBaseUri = RegistroOnlineCobranca.WsUriToken;
            ComunicadorWebService.ChaveAutenticacao1 = RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = RegistroOnlineCobranca.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = ScopeToken;
            ComunicadorWebService.TipoDeAmbiente = RegistroOnlineCobranca.TipoDeAmbiente;
            ComunicadorWebService.Certificado = (X509Certificate2) RegistroOnlineCobranca.Certificado;
            ComunicadorWebService.ParametrosApi = RegistroOnlineCobranca.ParametrosApi ?? new List<IParametroApi>();

            var obterToken = ComunicadorWebService.ObterToken(null);

            #region Converte novo modelo pagar ou cobrar para padrão atual

            if (obterToken.GetType() != typeof(TokenBeldeLorPixV23))
            {
                // The communicator may return a plain error text, which is passed on as is.
                // Anything else other than a token is read as an error reply and formatted as
                // "status - detail".
                if (obterToken is string erroAoGerarToken) return erroAoGerarToken;

                var errorGenerateToken = (RetornoErroBeldeLorPixV23) obterToken;

                var erroAoGerar = errorGenerateToken.status + " - " + errorGenerateToken.detail;

                return erroAoGerar;
            }

            #endregion

            var token = (TokenBeldeLorPixV23) obterToken;

            // Stored in the form "token_type access_token", for example "Bearer xyz", which is
            // ready to be sent in the authorization header.
            RegistroOnlineCobranca.Token = token.token_type + " " + token.access_token;
            // For example, an expires_in of 3600 keeps the token cached for one hour from now.
            RegistroOnlineCobranca.ValidadeToken = DateTime.Now.AddSeconds(token.expires_in);

            return null;
        }

        /// <summary>
        /// Builds the creation body from the calendar, the payer, the amount and the Pix key. The
        /// payer request text is added only when the document has a non-empty Demonstrativo.
        /// </summary>
        private object ObterJsonCorpoApi(DocumentoCobranca documentoCobranca)
        {
            var objCorpo = new JsonObject();
            PreencherCalendario(objCorpo, documentoCobranca);
            PreencherPagador(objCorpo, documentoCobranca);
            PreencherValor(objCorpo, documentoCobranca);

            objCorpo.Add("chave",
                documentoCobranca.ChavePix);

            // HTML tags are stripped, newlines become spaces, carriage returns are removed, and
            // the text is cut to 140 characters.
            if (!string.IsNullOrEmpty(documentoCobranca.Demonstrativo))
            {
                objCorpo.Add("solicitacaoPagador",
                    documentoCobranca.Demonstrativo.RemoverTagHtml().Replace("\n", " ").Replace("\r", "")
                        .RemovaQuebraDeLinha().MaxLength(140));
            }

            return objCorpo;
        }

        private void PreencherValor(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            // The amount is sent as a string with two decimals, for example "1234.50", inside
            // {"valor":{"original":...}}.
            var valor = FormatarValor(documentoCobranca.ValorDocumento);
            var objValor = new JsonObject
            {
                {"original", valor}
            };

            objCorpo.Add("valor", objValor);
        }

        /// <summary>
        /// Formats with the invariant culture, so 1234.5 gives "1234.50" under any server culture.
        /// </summary>
        private static string FormatarValor(decimal valorPerc, int decimais = 2)
        {
            return valorPerc.ToString($"F{decimais}", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Documentação: https://developers.bb.com.br/reference/criarcobv
        /// </summary>
        private void PreencherCalendario(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            // The due date is written as year-month-day. Exactly one of validadeAposVencimento and
            // expiracao is added to the calendar afterwards.
            var calendario = new JsonObject
            {
                {"dataDeVencimento", documentoCobranca.DataVencimento.ToString("yyyy-MM-dd")}
            };

            // Caso o validade após o vencimento seja menor ou igual a zero significa que não existe fator no pix, sendo que nesse caso será informado a expiração dele
            // 86400 - segundos que equivalem a 24hrs - padrão será 24hrs pois é o informado pelo banco como máximo para não expirar
            if (documentoCobranca.DiaLimitePagamento > 0)
            {
                // For example, a DiaLimitePagamento of 5 sends validadeAposVencimento 5 and no
                // expiracao.
                calendario.Add("validadeAposVencimento", documentoCobranca.DiaLimitePagamento);
                objCorpo.Add("calendario", calendario);
            }
            else
            {
                // With no days after the due date, the calendar carries an expiracao in seconds
                // taken from the API parameters.
                var expiracaoQRCodePix = ObterTempoDeExpiracaoDoQRCode();
                
                calendario.Add("expiracao", expiracaoQRCodePix);
                objCorpo.Add("calendario", calendario);
            }
        }
        
        /// <summary>
        /// Reads the parameter "Validade_Em_Minutos_QRcode" and converts it from minutes to
        /// seconds. A missing, blank or non-numeric value falls back to 86400.
        /// </summary>
        private int ObterTempoDeExpiracaoDoQRCode()
        {
            var expiracao = RegistroOnlineCobranca.ParametrosApi
                ?.FirstOrDefault(x => x.Nome == "Validade_Em_Minutos_QRcode")?.Valor;

            if (string.IsNullOrWhiteSpace(expiracao)) return 86400;
            // Only the digits are parsed, so a value of "30" gives 1800 seconds.
            if(int.TryParse(expiracao.SomenteNumeros(), out int validade)) return validade * 60;
            
            return 86400;
        }

        private void PreencherPagador(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            // The field name of the document number depends on the payer type: "cpf" for CPF and
            // "cnpj" for every other inscription type.
            var tipoInscricao = documentoCobranca.Sacado.TipoDeInscricao == EnumTipoDeInscricaoGenerico.Cpf ? "cpf" : "cnpj";

            var objPagador = new JsonObject
            {
                {tipoInscricao ?? "", ObterInscricaoPagador(documentoCobranca)},
                {
                    "nome", documentoCobranca.Sacado.Nome?.EmMaiusculo().RemovaSimbolos()
                        .MaxLength(200)
                },
                {"logradouro", ObterEnderecoSacado(documentoCobranca)},
                {
                    "cidade", documentoCobranca.Sacado.Cidade.RemoverAcentos().RemovaSimbolos()
                        .EmMaiusculo()
                },
                {"cep", documentoCobranca.Sacado.Cep.RemovaSimbolos()},
                {"uf", documentoCobranca.Sacado.Uf.RemovaSimbolos().EmMaiusculo()}
            };

            objCorpo.Add("devedor", objPagador);
        }

        /// <summary>
        /// Joins the address parts as "type street, number - complement" with accents removed. For
        /// example, "Rua", "Flores", "10" and "Casa 2" give "Rua Flores, 10 - Casa 2".
        /// </summary>
        private string ObterEnderecoSacado(DocumentoCobranca documento)
        {
            return (documento.Sacado.TipoDeEndereco.RemoverAcentos() +
                    " " +
                    documento.Sacado.Endereco.RemoverAcentos() +
                    ", " +
                    documento.Sacado.NumeroDoEndereco.RemoverAcentos() +
                    " - " +
                    documento.Sacado.ComplementoDoEndereco.RemoverAcentos()).Trim();
        }


        /// <summary>
        /// The payer's CPF or CNPJ is passed through RemovaSimbolos before it is sent.
        /// </summary>
        private static string ObterInscricaoPagador(DocumentoCobranca documentoCobranca)
        {
            return documentoCobranca.Sacado.CnpjCpf.RemovaSimbolos();
        }
        /// <summary>
        /// The documents have already been updated in place during processing, so the response is
        /// ignored and the current registration is returned.
        /// </summary>
        protected override IRegistroOnlineCobranca ConverterRespostaRegistro(object resposta)
        {
            return RegistroOnlineCobranca;
        }
        /// <summary>
        /// This API has no credentialing step, so any call to it fails.
        /// </summary>
        protected internal override object Credenciamento()
        {
            throw new Exception("API não possuir credecimento!");
        }

        /// <summary>
        /// Builds an error object from a non-success response. ConverteRetornoEmResposta then
        /// overwrites status with the numeric HTTP code.
        /// </summary>
        static internal RetornoErroBeldeLorPixV23 coe(IRestResponse restResponse)
        {
            var retornoErro = new RetornoErroBeldeLorPixV23();

            // A body containing "{" is cleaned in the same way as a success body and deserialized
            // as the API's error JSON.
            if(!string.IsNullOrEmpty(restResponse.Content)&&restResponse.Content.Contains("{"))
            {
                var content = restResponse.Content.TrimStart('"').TrimEnd('"').Replace("\\", "");
                retornoErro = JsonConvert.DeserializeObject<RetornoErroBeldeLorPixV23>(content);
            }
            else
            {
            // Without a JSON body, the detail is the raw content. If the content is empty, it is
            // the trimmed transport error message, or the status description when there is none.
            retornoErro.detail = (string.IsNullOrEmpty(restResponse.Content) ? (restResponse).ErrorMessage?.Trim()??restResponse.StatusDescription : restResponse.Content);
            // Here status is the enum name, for example "BadRequest", until the caller replaces
            // it.
            retornoErro.status = restResponse.StatusCode.ToString();
            }

            return retornoErro;
        }

    }
}

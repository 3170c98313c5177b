/*
 * Registers and queries Pix charges against a bank Pix API over REST, one document at a time, and
 * maps each response back onto the DocumentoCobranca objects held by RegistroOnlineCobranca.
 * ProcessarNoWebService first makes sure a bearer token is cached, then for each document builds a
 * JSON body, points the shared ComunicadorWebService at the registration endpoint and sends a PUT
 * (register) or GET (query). Responses are classified by HTTP status into a success or error
 * object. Those objects then set status, QR code, link, payment data or error messages on the
 * document. A 401 clears the token, fetches a new one and repeats the same call for that document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Tipos.Extensoes;
using ExtensoesDeString = MeldeVel.Infra.Tipos.Extensoes.ExtensoesDeString;
using ExtencaoDeDecimal = MeldeVel.Infra.Tipos.Extensoes.ExtencaoDeDecimal;
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoItau.PixV20
{
    /// <summary>
    /// Ties the Pix registration flow to the shared base class and offers the request body for
    /// inspection through IVisualizacaoDeJsonCobranca.
    /// </summary>
    public class RemessaRegistroPixItauV20 : BaseRegistroOnlineCobranca, IVisualizacaoDeJsonCobranca
    {
        /// <summary>
        /// The communicator and API objects created here are shared by every call below. Their URI,
        /// token and credentials are overwritten before each request, so each method must set them
        /// again before using them.
        /// </summary>
        public RemessaRegistroPixItauV20()
        {
            ComunicadorWebService = new RegistroOnlinePixItauComunicadorV20();
            RegistroOnlineCobrancaApi = new RegistroOnlinePixItauApiV20();
        }

        /// <summary>
        /// Builds the same body that would be sent, without sending it. Only the registration
        /// process has a body to show; any other process type throws the error built by
        /// VisualizacaoDeJson.
        /// </summary>
        public object ObterCorpoParaVisualizacao(DocumentoCobranca documento)
        {
            switch (ProcessoWebService)
            {
                case ProcessamentoOnline.EnumTipoProcessoWebService.RegistroPixCobranca: return ObterJsonCorpoApi(documento);
                default: throw ProcessamentoOnline.VisualizacaoDeJson.ErroDeProcessoSemVisualizacao(ProcessoWebService, RegistroOnlineCobranca.CodigoApi);
            }
        }
        /// <summary>
        /// Dispatches on ProcessoWebService. Both supported processes return the same
        /// DocumentosDeCobranca list after mutating each document in place.
        /// </summary>
        protected internal override object ProcessarNoWebService()
        {
            // The token is checked once for the whole batch, before any document is sent. A
            // failure here stops the batch for every document.
            string erroToken = ObterEPreencherTokenSeNecessario();

            if (ProcessoWebService == ProcessamentoOnline.EnumTipoProcessoWebService.RegistroPixCobranca)
            {
                // Without a token no request can succeed, so the token error text is copied into
                // each document's ErrosRegistro and nothing is sent.
                if (!string.IsNullOrEmpty(erroToken))
                {
                    RegistroOnlineCobranca.DocumentosDeCobranca.ForEach(d => d.ErrosRegistro.Add(erroToken));
                    return RegistroOnlineCobranca.DocumentosDeCobranca;
                }

                // Documents are processed sequentially. A token refresh triggered while handling
                // one document updates RegistroOnlineCobranca.Token, and later documents reuse it.
                foreach (var documentoCobranca in RegistroOnlineCobranca.DocumentosDeCobranca)
                {
                    var objCorpo = ObterJsonCorpoApi(documentoCobranca);

                    // The serialized body is kept on the document so it can be inspected later
                    // alongside JsonRetornoApi.
                    documentoCobranca.JsonEnviadoNaApi = objCorpo.ToString();
                    PreencherDadosParaComunicacao(documentoCobranca);
                    RegistrarPix(objCorpo, documentoCobranca);
                }
                return RegistroOnlineCobranca.DocumentosDeCobranca;
            }

            // Querying builds and stores the same body as registration, even though the request
            // uses GET.
            if (ProcessoWebService == ProcessamentoOnline.EnumTipoProcessoWebService.ConsultarPixCobranca)
            {
                if (!string.IsNullOrEmpty(erroToken))
                {
                    RegistroOnlineCobranca.DocumentosDeCobranca.ForEach(d => d.ErrosRegistro.Add(erroToken));
                    return RegistroOnlineCobranca.DocumentosDeCobranca;
                }

                foreach (var documentoCobranca in RegistroOnlineCobranca.DocumentosDeCobranca)
                {
                    var objCorpo = ObterJsonCorpoApi(documentoCobranca);

                    documentoCobranca.JsonEnviadoNaApi = objCorpo.ToString();
                    PreencherDadosParaComunicacao(documentoCobranca);
                    ConsultarPix(objCorpo, documentoCobranca);
                }
                return RegistroOnlineCobranca.DocumentosDeCobranca;
            }

            // Any other process type changes nothing and returns the base class list as it is.
            return DocumentosDeCobranca;
        }

        /// <summary>
        /// Queries one charge with GET on "cobv/" followed by the document's TxIdPix. The raw
        /// response text is stored before it is interpreted.
        /// </summary>
        private void ConsultarPix(object objCorpo, DocumentoCobranca documentoCobranca)
        {
            var url = "cobv/" + documentoCobranca.TxIdPix;

            var retorno = ComunicadorWebService.ExecutarRequisicao(RestSharp.Method.GET, objCorpo, url);
            // A null response or null content is stored as an empty string, so JsonRetornoApi is
            // never null after this call.
            var retornoJson = ((RestSharp.IRestResponse)retorno)?.Content ?? string.Empty;

            documentoCobranca.JsonRetornoApi = retornoJson;

            PreencherDadosDaRespostaConsulta(objCorpo, documentoCobranca, retorno);
        }

        /// <summary>
        /// Applies a query response to a document. With consultaQrCode true, only the QR code text
        /// and link are taken from a success. Otherwise the charge status is mapped and, for a paid
        /// charge, a payment occurrence is filled. Errors mark the document NaoAlterar rather than
        /// Rejeitado.
        /// </summary>
        private void PreencherDadosDaRespostaConsulta(object objCorpo, DocumentoCobranca documentoCobranca, object retorno, bool consultaQrCode = false)
        {
            var resposta = ConverteRetornoEmResposta(retorno);

            switch (resposta)
            {
                case Retornos.RetornoSucessoItauPixV20 sucesso:
                    // The QR-code response carries Emv and Pix_link, and these overwrite any
                    // values set from the registration response.
                    if(consultaQrCode)
                    {
                        documentoCobranca.QrCodePix = sucesso.Emv;
                        documentoCobranca.LinkUrlPix = sucesso.Pix_link;
                    }
                    else
                    {
                        documentoCobranca.StatusRegistro = ObterStatusRetornoPix(sucesso);

                        // Cancelled charges get the raw API status added as an error, for example
                        // "PIX: REMOVIDA_PELO_PSP".
                        if (documentoCobranca.StatusRegistro == StatusDeBoletoEnum.Cancelado)
                        {
                            documentoCobranca.ErrosRegistro.Add("PIX: " + sucesso.Status);
                        }

                        // A CONCLUIDA status maps to Baixado. In that case the document's
                        // occurrence is filled as a payment with code "00", copying identifiers
                        // from the document itself.
                        if (documentoCobranca.StatusRegistro == StatusDeBoletoEnum.Baixado)
                        {
                            documentoCobranca.OcorrenciaCobranca.Banco = RegistroOnlineCobranca.BancoCodigo;
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Baixado;
                            documentoCobranca.OcorrenciaCobranca.Pagamento = true;
                            // Only the first entry of the Pix list is used. Dates are formatted
                            // dd/MM/yyyy, and if the list is missing or empty both dates end up
                            // null.
                            documentoCobranca.OcorrenciaCobranca.DataCredito = sucesso.Pix?.FirstOrDefault()?.DataPagamento.ToString("dd/MM/yyyy");
                            documentoCobranca.OcorrenciaCobranca.DataOcorrencia = sucesso.Pix?.FirstOrDefault()?.DataPagamento.ToString("dd/MM/yyyy");
                            documentoCobranca.OcorrenciaCobranca.OcorrenciaCodigo = "00";
                            // With no Pix entries, ValorPago and ValorCredito fall back to 0.
                            documentoCobranca.OcorrenciaCobranca.ValorPago = sucesso.Pix?.FirstOrDefault()?.Valor ?? 0;
                            documentoCobranca.OcorrenciaCobranca.ModalidadeId = (int)documentoCobranca.ModalidadeDeBoleto;
                            documentoCobranca.OcorrenciaCobranca.NossoNumero = documentoCobranca.NossoNumero;
                            documentoCobranca.OcorrenciaCobranca.NumeroControle = documentoCobranca.NumeroControle;
                            documentoCobranca.OcorrenciaCobranca.LinkUrlPix = documentoCobranca.LinkUrlPix;
                            documentoCobranca.OcorrenciaCobranca.QrCodePix = documentoCobranca.QrCodePix;
                            documentoCobranca.OcorrenciaCobranca.TxIdPix = documentoCobranca.TxIdPix;
                            documentoCobranca.OcorrenciaCobranca.ValorCredito = sucesso.Pix?.FirstOrDefault()?.Valor ?? 0;
                            documentoCobranca.OcorrenciaCobranca.NumeroDocumento = documentoCobranca.NumeroDocumento;
                            documentoCobranca.OcorrenciaCobranca.HistoricoDiario = "Liquidação PIX " + documentoCobranca.TxIdPix;
                        }
                    }
                    break;

                // An error is handled in three tiers, in this order: a token error, then a
                // structured Erros list, and otherwise the single codigo, mensagem and parametro
                // fields.
                case Retornos.RetornoErroItauPixV20 erros:
                    if (erros.ErroToken)
                    {
                        // Clearing the cached token makes ObterEPreencherTokenSeNecessario request
                        // a new one even if ValidadeToken has not expired.
                        RegistroOnlineCobranca.Token = null;
                        string erroToken = ObterEPreencherTokenSeNecessario();

                        if (string.IsNullOrEmpty(erroToken))
                        {
                            // The token request repointed the communicator at the token URI, so
                            // the registration URI and the new token must be set again before
                            // repeating the same query.
                            PreencherDadosParaComunicacao(documentoCobranca);
                            if (consultaQrCode)
                                ConsultarQrCodePix(objCorpo, documentoCobranca);
                            else
                                ConsultarPix(objCorpo, documentoCobranca);
                            break;
                        }
                        // If the token cannot be renewed, the document keeps NaoAlterar and
                        // receives the token error text.
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                        documentoCobranca.ErrosRegistro.Add(erroToken);
                        break;
                    }
                    // Each API error becomes one line "Codigo - Mensagem" on the document. For
                    // example, two errors add two entries.
                    if (erros.Erros.Any())
                    {
                        erros.Erros.ForEach(erro =>
                        {
                            string mse = erro.Codigo + " - " + erro.Mensagem;
                            documentoCobranca.ErrosRegistro.Add(mse);
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                        });
                        break;
                    }

                    // Fallback when the error body had no list. For a bare 403 with empty content
                    // this gives "403 - <transport error message>[]".
                    string msg = erros.codigo + " - " + erros.mensagem + "[" + erros.parametro + "]";
                    documentoCobranca.ErrosRegistro.Add(msg);
                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                    break;
            }

        }

        /// <summary>
        /// Translates the API's textual charge status into the internal enum. ATIVA and
        /// EM_PROCESSAMENTO count as confirmed, CONCLUIDA as settled, and the four removal or
        /// return states as cancelled.
        /// </summary>
        private StatusDeBoletoEnum ObterStatusRetornoPix(Retornos.RetornoSucessoItauPixV20 sucesso)
        {
            switch (sucesso.Status)
            {
                case "ATIVA": return StatusDeBoletoEnum.Confirmado;
                case "CONCLUIDA": return StatusDeBoletoEnum.Baixado;
                case "EM_PROCESSAMENTO": return StatusDeBoletoEnum.Confirmado;
                case "REMOVIDA_PELO_USUARIO_RECEBEDOR": return StatusDeBoletoEnum.Cancelado;
                case "REMOVIDA_PELO_PSP": return StatusDeBoletoEnum.Cancelado;
                case "DEVOLVIDO": return StatusDeBoletoEnum.Cancelado;
                case "NAO_REALIZADO": return StatusDeBoletoEnum.Cancelado;
                // Any status not listed, including null, leaves the document marked NaoAlterar.
                default: return StatusDeBoletoEnum.NaoAlterar;
            }
        }

        /// <summary>
        /// Classifies a raw RestSharp response by HTTP status code. 200 and 201 deserialize into
        /// the success type. Every other code deserializes into the error type, with codigo
        /// overwritten by the numeric status, for example "400".
        /// </summary>
        private object ConverteRetornoEmResposta(object retorno)
        {
            var retornoNaoTipado = (RestSharp.IRestResponse)retorno;

            // The cast above assumes ExecutarRequisicao returns an IRestResponse. A null response
            // would fail at this point.
            switch ((int)retornoNaoTipado.StatusCode)
            {
                case 200:
                case 201:
                    return new RestSharp.Deserializers.JsonDeserializer().Deserialize<Retornos.RetornoSucessoItauPixV20>(retornoNaoTipado);
                case 400:
                case 403:
                    var erroBase = new Retornos.RetornoErroItauPixV20();
                    // When the body is empty there is nothing to deserialize, so the
                    // transport-level ErrorMessage becomes the only message.
                    if (!string.IsNullOrEmpty(retornoNaoTipado.Content))
                    {
                        erroBase = new RestSharp.Deserializers.JsonDeserializer().Deserialize<Retornos.RetornoErroItauPixV20>(retornoNaoTipado);
                    }
                    else
                    {
                        erroBase.mensagem = retornoNaoTipado.ErrorMessage;
                    }

                    // The status code replaces any codigo read from the body, so messages built
                    // later always start with the HTTP status.
                    erroBase.codigo = ((int)(retornoNaoTipado.StatusCode)).ToString();


                    return erroBase;
                // 401 is kept apart from the other errors only to set ErroToken, which triggers
                // the token-refresh retry in both response handlers.
                case 401:
                    var erroToken = new Retornos.RetornoErroItauPixV20();
                    if (!string.IsNullOrEmpty(retornoNaoTipado.Content))
                    {
                        erroToken = new RestSharp.Deserializers.JsonDeserializer().Deserialize<Retornos.RetornoErroItauPixV20>(retornoNaoTipado);
                    }
                    else
                    {
                        erroToken.mensagem = retornoNaoTipado.ErrorMessage;
                    }

                    // This flag is what makes the response handlers discard the cached token and
                    // resend the request.
                    erroToken.ErroToken = true;
                    erroToken.codigo = ((int)(retornoNaoTipado.StatusCode)).ToString();

                    return erroToken;
                // Covers every other status, including 5xx and status 0 when the request never
                // reached the server. These are reported as ordinary errors without retry.
                default:
                    var erro = new Retornos.RetornoErroItauPixV20();
                    if (!string.IsNullOrEmpty(retornoNaoTipado.Content))
                    {
                        erro = new RestSharp.Deserializers.JsonDeserializer().Deserialize<Retornos.RetornoErroItauPixV20>(retornoNaoTipado);
                    }
                    else
                    {
                        erro.mensagem = retornoNaoTipado.ErrorMessage;
                    }

                    erro.codigo = ((int)(retornoNaoTipado.StatusCode)).ToString();


                    return erro;
            }

        }

        /// <summary>
        /// Forces a fresh token request and reports either a success message containing the new
        /// token or the token error text.
        /// </summary>
        protected override object TestarComunicacaoComunicacao()
        {
            // Emptying the token and setting the expiry to DateTime.MinValue defeats the cache
            // check, so a real token request is always made.
            RegistroOnlineCobranca.Token = string.Empty;
            RegistroOnlineCobranca.ValidadeToken = DateTime.MinValue;
            string erroToken = ObterEPreencherTokenSeNecessario();

            return string.IsNullOrEmpty(erroToken) ? "Teste de comunicação realizado com sucesso! Token Gerado:[" + RegistroOnlineCobranca.Token + "]" : erroToken;
        }

        /// <summary>
        /// Registers one charge with PUT on "cobv/" plus TxIdPix. The TxIdPix therefore identifies
        /// the charge both in the URL and in the communicator's Identificador.
        /// </summary>
        private void RegistrarPix(object objCorpo, DocumentoCobranca documentoCobranca)
        {
            var url = "cobv/" + documentoCobranca.TxIdPix;

            // PUT is used because the charge identifier is chosen by the caller and sent in the
            // path rather than assigned by the API.
            var retorno = ComunicadorWebService.ExecutarRequisicao(RestSharp.Method.PUT, objCorpo, url);
            var retornoJson = ((RestSharp.IRestResponse)retorno)?.Content ?? string.Empty;

            documentoCobranca.JsonRetornoApi = retornoJson;

            var resposta = ConverteRetornoEmResposta(retorno);

            // Only after a successful registration is a second call made to fetch the QR code. On
            // failure, the error handler alone updates the document.
            if(resposta is Retornos.RetornoSucessoItauPixV20 )
            {
                PreencherDadosDaResposta(objCorpo, documentoCobranca, resposta);
                ConsultarQrCodePix(objCorpo, documentoCobranca);
            }
            else
            {
                PreencherDadosDaResposta(objCorpo, documentoCobranca, resposta);
            }
        }

        /// <summary>
        /// Fetches the QR code data for an already registered charge. The result goes through the
        /// query handler with consultaQrCode set, so only QrCodePix and LinkUrlPix change.
        /// </summary>
        private void ConsultarQrCodePix(object objCorpo, DocumentoCobranca documentoCobranca)
        {
            var url = "cobv/" + documentoCobranca.TxIdPix + "/qrcode";

            var retorno = ComunicadorWebService.ExecutarRequisicao(RestSharp.Method.GET, objCorpo, url);

            PreencherDadosDaRespostaConsulta(objCorpo, documentoCobranca, retorno, true);
        }

        /// <summary>
        /// Applies a registration response. A success sets the mapped status plus any QR text and
        /// location it carries. Every error path marks the document Rejeitado and adds messages.
        /// </summary>
        private void PreencherDadosDaResposta(object objCorpo, DocumentoCobranca documentoCobranca, object resposta)
        {
            switch (resposta)
            {
                case Retornos.RetornoSucessoItauPixV20 _:
                    var sucesso = (Retornos.RetornoSucessoItauPixV20)resposta;
                    documentoCobranca.StatusRegistro = ObterStatusRetornoPix(sucesso);

                    // Empty fields are skipped so that values already on the document are not
                    // overwritten with blanks.
                    if(!string.IsNullOrEmpty(sucesso.TextoImagemQRcode))
                        documentoCobranca.QrCodePix = sucesso.TextoImagemQRcode;

                    if(!string.IsNullOrEmpty(sucesso.Location))
                        documentoCobranca.LinkUrlPix = sucesso.Location;

                    break;

                // Same tiering as the query handler, with one more tier for Violacoes, which are
                // field validation failures reported as property, value and reason.
                case Retornos.RetornoErroItauPixV20 erros:
                    if (erros.ErroToken)
                    {
                        RegistroOnlineCobranca.Token = null;
                        string erroToken = ObterEPreencherTokenSeNecessario();

                        if (string.IsNullOrEmpty(erroToken))
                        {
                            PreencherDadosParaComunicacao(documentoCobranca);
                            // After a renewed token the whole registration is repeated, which
                            // includes the follow-up QR-code query on success.
                            RegistrarPix(objCorpo, documentoCobranca);
                            break;
                        }
                        // If the token cannot be renewed, the document is marked Rejeitado, unlike
                        // the query path which uses NaoAlterar.
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Rejeitado;
                        documentoCobranca.ErrosRegistro.Add(erroToken);
                        break;
                    }
                    if (erros.Erros.Any())
                    {
                        erros.Erros.ForEach(erro =>
                        {
                            string mse = erro.Codigo + " - " + erro.Mensagem;
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Rejeitado;
                            documentoCobranca.ErrosRegistro.Add(mse);
                        });
                        break;
                    }
                    // Each violation becomes a readable line naming the field, the rejected value
                    // and the reason.
                    if (erros.Violacoes.Any())
                    {
                        erros.Violacoes.ForEach(erro =>
                        {
                            string mse = "Nome do Campo: " + erro.propriedade + ", Valor do Campo: " + erro.valor + ", Mensagem :" + erro.razao;
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Rejeitado;
                            documentoCobranca.ErrosRegistro.Add(mse);
                        });
                        break;
                    }

                    // Used when the error body carried neither Erros nor Violacoes.
                    string msg = erros.codigo + " - " + erros.mensagem + "[" + erros.parametro + "]";
                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Rejeitado;
                    documentoCobranca.ErrosRegistro.Add(msg);
                    break;
            }
        }

        /// <summary>
        /// Points the shared communicator at the registration endpoint with the current token,
        /// credentials and certificate. This must run after any token request, because that request
        /// leaves WsBaseUri set to the token URI.
        /// </summary>
        private void PreencherDadosParaComunicacao(DocumentoCobranca documentoCobranca)
        {
            // The token copied here is the combined "type access" string built in
            // ObterEPreencherTokenSeNecessario.
            ComunicadorWebService.Token = RegistroOnlineCobranca.Token;
            ComunicadorWebService.WsBaseUri = RegistroOnlineCobranca.WsUriRegistro;
            ComunicadorWebService.ChaveAutenticacao1 = RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = RegistroOnlineCobranca.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = RegistroOnlineCobranca.ChaveAutenticacao3;
            ComunicadorWebService.Certificado = (System.Security.Cryptography.X509Certificates.X509Certificate2)RegistroOnlineCobranca.Certificado;
            ComunicadorWebService.Identificador = documentoCobranca.TxIdPix;
        }

        /// <summary>
        /// Returns null when a usable token is cached or a new one was obtained; otherwise it
        /// returns the error text. As a side effect it switches the communicator to the token URI
        /// and credentials.
        /// </summary>
        private string ObterEPreencherTokenSeNecessario()
        {
            // The cache is valid only while the token is non-empty and its expiry is still in the
            // future.
            if (!string.IsNullOrEmpty(RegistroOnlineCobranca.Token) && RegistroOnlineCobranca.ValidadeToken > DateTime.Now) return null;

            ComunicadorWebService.WsBaseUri = RegistroOnlineCobranca.WsUriToken;
            ComunicadorWebService.ChaveAutenticacao1 = RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = RegistroOnlineCobranca.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = RegistroOnlineCobranca.ChaveAutenticacao3;
            ComunicadorWebService.Certificado = (System.Security.Cryptography.X509Certificates.X509Certificate2)RegistroOnlineCobranca.Certificado;

            var token = ComunicadorWebService.ObterToken(null);
            var tipoToken = token.GetType();

            // ObterToken signals failure by returning something other than TokenItauApi, and its
            // ToString is used as the error message.
            if (tipoToken != typeof(TokenItauApi))
                return token.ToString();

            var tokenConvertido = (TokenItauApi)token;

            // For example, token_type "Bearer" and expires_in 3600 give Token "Bearer
            // <access_token>" valid until one hour from now.
            RegistroOnlineCobranca.Token = tokenConvertido.token_type + " " + tokenConvertido.access_token;
            RegistroOnlineCobranca.ValidadeToken = DateTime.Now.AddSeconds(tokenConvertido.expires_in);
            return null;
        }

        /// <summary>
        /// Assembles the charge body in this order: calendario, devedor, valor, chave, and an
        /// optional solicitacaoPagador. It is shared by registration, query and visualization, so
        /// all three see identical content.
        /// </summary>
        private object ObterJsonCorpoApi(DocumentoCobranca documentoCobranca)
        {
            var objCorpo = new SimpleJson.JsonObject();

            PreencherCalendario(objCorpo, documentoCobranca);
            PreencherDevedor(objCorpo, documentoCobranca);
            PreencherValor(objCorpo, documentoCobranca);

            var chave = documentoCobranca.ChavePix;

            // For key types 1 and 3 the key is stripped of symbols before sending. Other key types
            // are sent exactly as stored.
            if(documentoCobranca.TipoChavePix == 1 || documentoCobranca.TipoChavePix == 3)
            {
                chave = chave.RemovaSimbolos();
            }

            objCorpo.Add("chave", chave);

            if (!string.IsNullOrEmpty(documentoCobranca.Demonstrativo))
            {
                // The statement text has HTML tags removed, line breaks turned into spaces,
                // symbols removed and is uppercased, then cut to at most 140 characters.
                objCorpo.Add("solicitacaoPagador", documentoCobranca.Demonstrativo.RemoverTagHtml().Replace("\n", " ").Replace("\r", "").RemovaSimbolos().RemovaQuebraDeLinha().EmMaiusculo().MaxLength(140));
            }

            return objCorpo;
        }

        /// <summary>
        /// Builds the valor object. original always holds the document value, and discount,
        /// interest, fine and abatement are added only when the document defines them.
        /// </summary>
        private void PreencherValor(SimpleJson.JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            string valorDocumento = FormatarValor(documentoCobranca.ValorDocumento);

            var objValor = new SimpleJson.JsonObject
            {
                { "original", valorDocumento }
            };

            PreencherDescontos(objValor, documentoCobranca);
            PreencherInstrucaoJuros(objValor, documentoCobranca);
            PreencherInstrucaoMulta(objValor, documentoCobranca);
            PreencherAbatimento(objValor, documentoCobranca);

            objCorpo.Add("valor", objValor);
        }

        /// <summary>
        /// Delegates to a formatter whose name indicates en-US culture, so the decimal separator is
        /// a dot. Two decimals are used for money and five for percentages.
        /// </summary>
        private static string FormatarValor(decimal valorPerc, int decimais = 2)
        {
            return ExtencaoDeDecimal.FormatarValorEmFormatoCulturaEnUsComDecimais(valorPerc, decimais);
        }

        /// <summary>
        /// Only the first interest message is used. A per-day value is sent as modalidade 1 with
        /// two decimals; any other code is sent as modalidade 3 with the percentage to five
        /// decimals.
        /// </summary>
        private void PreencherInstrucaoJuros(SimpleJson.JsonObject objValor, DocumentoCobranca documentoCobranca)
        {
            var mensagemInstrucaoJuros = documentoCobranca.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros);
            if (mensagemInstrucaoJuros == null)
                return;

            var objJuros = new SimpleJson.JsonObject();
            // Both the modalidade and the value depend on the same comparison, so a code that is
            // not ValorPorDia always pairs 3 with Percentual.
            int modalidade = mensagemInstrucaoJuros.CodigoInstrucao.To<int>() == CobrancaBancaria.Enums.TipoJurosPorAtrasoEnum.ValorPorDia.To<int>() ? 1 : 3;
            var jurosValor = mensagemInstrucaoJuros.CodigoInstrucao.To<int>() == CobrancaBancaria.Enums.TipoJurosPorAtrasoEnum.ValorPorDia.To<int>() ? FormatarValor(mensagemInstrucaoJuros.Valor) : FormatarValor(mensagemInstrucaoJuros.Percentual, 5);

            objJuros.Add("valorPerc", jurosValor);
            objJuros.Add("modalidade", modalidade);

            objValor.Add("juros", objJuros);
        }

        /// <summary>
        /// Adds a fine only when a Multa message exists, and then uses only the first one.
        /// </summary>
        private void PreencherInstrucaoMulta(SimpleJson.JsonObject objValor, DocumentoCobranca documentoCobranca)
        {
            var instrucaoMulta = documentoCobranca.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa);

            var objMulta = new SimpleJson.JsonObject();

            if (instrucaoMulta == null)
                return;

            // A fixed-value fine sends Valor with two decimals, and anything else sends Percentual
            // with five. The modalidade sent is the instruction code itself, not a mapped value.
            string multaValor = instrucaoMulta.CodigoInstrucao.To<int>() == CobrancaBancaria.Enums.TipoMultaEnum.ValorFixo.To<int>() ? FormatarValor(instrucaoMulta.Valor) : FormatarValor(instrucaoMulta.Percentual, 5);

            objMulta.Add("valorPerc", multaValor);
            objMulta.Add("modalidade", instrucaoMulta.CodigoInstrucao.To<int>());
            objValor.Add("multa", objMulta);
        }

        /// <summary>
        /// Collects discount messages aimed at the remittance whose Codigo is above 1. It sends
        /// either one per-calendar-day discount or a list of fixed-date discounts.
        /// </summary>
        private void PreencherDescontos(SimpleJson.JsonObject objValor, DocumentoCobranca documentoCobranca)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };

            // Messages meant only for the printed slip are excluded here, so they never reach the
            // API.
            var descontos = documentoCobranca.Mensagens.Where(x => destinoMensagenm.Contains(x.DestinoEnum) && x.TipoEnum == TipoMensagemEnum.Desconto && (decimal)x.Codigo > 1).ToList();

            if (!descontos.Any())
                return;

            var instrucaoDesconto = descontos.FirstOrDefault();

            var objDesconto = new SimpleJson.JsonObject();
            var objDescontoData = new SimpleJson.JsonArray();
            var tipoDescontoIntrucao = instrucaoDesconto?.CodigoInstrucao.To<int>();
            var tipoDesconto = Bancos.TipoDescontoGenericoEnum.DescontoValorPorDiaCorrido.To<int>();

            // The first filtered message alone decides the shape. If it is a per-day discount,
            // only that one is sent and the remaining discounts are ignored.
            if (tipoDescontoIntrucao == tipoDesconto)
            {
                string valorDescontoPorDiaAteOVencimento = FormatarValor(instrucaoDesconto.Valor);

                var comDesConto = new SimpleJson.JsonObject
                {
                    {"valorPerc", valorDescontoPorDiaAteOVencimento },
                    {"modalidade", Bancos.TipoDescontoGenericoEnum.DescontoValorPorDiaCorrido.To<int>() }
                };
                objValor.Add("desconto", comDesConto);
                return;
            }

            // Fixed-date mode sends modalidade 1 with one dated entry per discount. For example,
            // two discounts give two entries, each with its own yyyy-MM-dd date and two-decimal
            // value.
            objDesconto = new SimpleJson.JsonObject
            {
                { "modalidade", 1 }
            };

            objDescontoData = new SimpleJson.JsonArray();
            foreach (var desconto in descontos)
            {
                var valorDesconto = FormatarValor(desconto.Valor);

                var objDescontoDataItem = new SimpleJson.JsonObject
                {
                    {"data", desconto.Data.ToString("yyyy-MM-dd") },
                    {"valorPerc", valorDesconto}
                };
                objDescontoData.Add(objDescontoDataItem);
            }

            objDesconto.Add("descontoDataFixa", objDescontoData);

            objValor.Add("desconto", objDesconto);
        }

        /// <summary>
        /// Abatement is sent only when it is positive, always as a fixed value with modalidade 1.
        /// </summary>
        private void PreencherAbatimento(SimpleJson.JsonObject objValor, DocumentoCobranca documentoCobranca)
        {
            if (documentoCobranca.ValorAbatimento <= decimal.Zero)
                return;

            string abatimento = FormatarValor(documentoCobranca.ValorAbatimento);

            var objAbatimento = new SimpleJson.JsonObject
            {
                { "valorPerc", abatimento },
                {"modalidade", 1 }
            };

            objValor.Add("abatimento", objAbatimento);
        }

        /// <summary>
        /// The due date is sent as yyyy-MM-dd. DiaLimitePagamento is passed unchanged as
        /// validadeAposVencimento.
        /// </summary>
        private void PreencherCalendario(SimpleJson.JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            var objCalendario = new SimpleJson.JsonObject
            {
                { "dataDeVencimento",  documentoCobranca.DataVencimento.ToString("yyyy-MM-dd")},
                { "validadeAposVencimento", documentoCobranca.DiaLimitePagamento }
            };
            objCorpo.Add("calendario", objCalendario);
        }

        /// <summary>
        /// Builds the payer object. Name, city and state are cleaned of symbols and uppercased, and
        /// the name is cut to 200 characters.
        /// </summary>
        private void PreencherDevedor(SimpleJson.JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            // TipoDeInscricao 0 selects the "cpf" key and any other value selects "cnpj", and both
            // carry the same digits-only document number.
            var tipo = documentoCobranca.Sacado.TipoDeInscricao == 0 ? "cpf" : "cnpj";

            var objDevedor = new SimpleJson.JsonObject
            {
                { tipo, ObterInscricaoPagador(documentoCobranca) },
                {"nome", documentoCobranca.Sacado.Nome?.EmMaiusculo().RemovaSimbolos().MaxLength(200) },
                {"logradouro", ObterEnderecoSacado(documentoCobranca).EmMaiusculo()},
                {"cidade", documentoCobranca.Sacado.Cidade.RemoverAcentos().RemovaSimbolos().EmMaiusculo() },
                {"cep", documentoCobranca.Sacado.Cep.RemovaSimbolos() },
                {"uf", documentoCobranca.Sacado.Uf.RemovaSimbolos().EmMaiusculo() }
            };
            objCorpo.Add("devedor", objDevedor);
        }

        /// <summary>
        /// Produces "TYPE STREET, NUMBER - COMPLEMENT" with accents and symbols removed from each
        /// part. Trim only removes leading and trailing spaces, not the separators.
        /// </summary>
        private string ObterEnderecoSacado(DocumentoCobranca documento)
        {
            return ($"{documento.Sacado.TipoDeEndereco.RemoverAcentos().RemovaSimbolos()} {documento.Sacado.Endereco.RemoverAcentos().RemovaSimbolos()}, {documento.Sacado.NumeroDoEndereco.RemoverAcentos().RemovaSimbolos()} - {documento.Sacado.ComplementoDoEndereco.RemoverAcentos().RemovaSimbolos()}").Trim();
        }

        /// <summary>
        /// Strips formatting symbols so that only the document digits are sent.
        /// </summary>
        private static string ObterInscricaoPagador(DocumentoCobranca documentoCobranca)
        {
            return documentoCobranca.Sacado.CnpjCpf.RemovaSimbolos();
        }

        /// <summary>
        /// Returns the shared RegistroOnlineCobranca no matter what response is passed, since
        /// documents were already updated in place.
        /// </summary>
        protected override IRegistroOnlineCobranca ConverterRespostaRegistro(object resposta)
        {
            return RegistroOnlineCobranca;
        }

        /// <summary>
        /// This API has no credentialing step, so the call always throws.
        /// </summary>
        protected internal override object Credenciamento()
        {
            throw new Exception("API não possuir credecimento!");
        }
    }
}

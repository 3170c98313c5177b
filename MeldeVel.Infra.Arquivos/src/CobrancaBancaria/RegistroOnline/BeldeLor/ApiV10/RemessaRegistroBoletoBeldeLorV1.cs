/*
 * Registers and queries bank slips through a REST API. For each charge document it builds a JSON
 * body, sends it through the shared communicator with a bearer token, and writes the HTTP reply
 * back onto the document's status, errors and payment occurrence. ProcessarNoWebService first
 * makes sure a valid token exists with ObterEPreencherTokenSeNecessario. That call points the
 * communicator at the token URI, so PreencherDadosParaComunicacao must run before every slip
 * request to restore the registration URI and credentials. Token and expiry live on
 * RegistroOnlineCobranca and are shared by every document in the batch; a 401 reply clears them,
 * fetches a new token and repeats the same request recursively.
 */
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BeldeLor.ApiV10.Retornos;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using RestSharp;
using RestSharp.Deserializers;
using SimpleJson;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BeldeLor.ApiV10
{
    public partial class RemessaRegistroBoletoBeldeLorV1 : BaseRegistroOnlineCobranca, IVisualizacaoDeJsonCobranca
    {
        /// <summary>
        /// Pairs the communicator with the API descriptor. RegistrarBoleto and ConsultarBoleto cast
        /// ComunicadorWebService to RegistroBoletoOnlineBeldeLorComunicadorV1, which relies on the
        /// instance set here.
        /// </summary>
        public RemessaRegistroBoletoBeldeLorV1()
        {
            ComunicadorWebService = new RegistroBoletoOnlineBeldeLorComunicadorV1();
            RegistroOnlineCobrancaApi = new RegistroBoletoOnlineBeldeLorApiV1();
        }
        /// <summary>
        /// Only registration has a preview. It returns the same body that ProcessarNoWebService
        /// sends for that document; any other process throws the error built by VisualizacaoDeJson.
        /// </summary>
        public object ObterCorpoParaVisualizacao(DocumentoCobranca documento)
        {
            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.RegistroBoleto:
                    return ObterJsonCorpoApi(documento);
                default:
                    throw VisualizacaoDeJson.ErroDeProcessoSemVisualizacao(ProcessoWebService, RegistroOnlineCobranca.CodigoApi);
            }
        }

        /// <summary>
        /// Both supported processes ensure a token once for the whole batch. If that fails, the
        /// token error is added to every document and the list is returned with no request sent.
        /// Any process other than RegistroBoleto and ConsultarBoleto falls through to the exception
        /// at the end.
        /// </summary>
        protected internal override object ProcessarNoWebService()
        {
            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.RegistroBoleto:

                    // A non-empty string here is the formatted token error. Null means the cached
                    // token was still valid or a new one was stored on RegistroOnlineCobranca.
                    var erroToken = ObterEPreencherTokenSeNecessario();
                    if (!string.IsNullOrEmpty(erroToken))
                    {
                        RegistroOnlineCobranca.DocumentosDeCobranca.ForEach(d => d.ErrosRegistro.Add(erroToken));
                        return RegistroOnlineCobranca.DocumentosDeCobranca;
                    }

                    // Each document gets its own request. The same list instance is returned with
                    // status, errors and reply text filled in place.
                    var lcorpos = RegistroOnlineCobranca.DocumentosDeCobranca;
                    foreach (var item in lcorpos)
                    {
                        var json = ObterJsonCorpoApi(item);
                        // The body is stored as text before sending, so it stays on the document
                        // even when the request or its reply fails.
                        item.JsonEnviadoNaApi = json?.ToString();
                        // Must come after the token call. Obtaining a token leaves the
                        // communicator on the token URI with the scope string in
                        // ChaveAutenticacao3; this restores the registration URI, the account keys
                        // and the beneficiary's document number.
                        PreencherDadosParaComunicacao(item);
                        RegistrarBoleto(json, item);
                    }
                    return lcorpos;

                // This label shares the default block, so the inner check separates a real query
                // from any unsupported process, which breaks out to the exception.
                case EnumTipoProcessoWebService.ConsultarBoleto:
                default:
                    if (ProcessoWebService == EnumTipoProcessoWebService.ConsultarBoleto)
                    {
                        var erroTokenConsultar = ObterEPreencherTokenSeNecessario();
                        if (!string.IsNullOrEmpty(erroTokenConsultar))
                        {
                            RegistroOnlineCobranca.DocumentosDeCobranca.ForEach(d => d.ErrosRegistro.Add(erroTokenConsultar));
                            return RegistroOnlineCobranca.DocumentosDeCobranca;
                        }

                        var lcorpos2 = RegistroOnlineCobranca.DocumentosDeCobranca;
                        foreach (var item in lcorpos2)
                        {
                            // The query also builds the full registration body and hands it to the
                            // GET request. JsonEnviadoNaApi is not set on this path, only
                            // JsonRetornoApi.
                            var json = ObterJsonCorpoApi(item);
                            PreencherDadosParaComunicacao(item);
                            ConsultarBoleto(json, item);
                        }
                        return lcorpos2;
                    }
                    break;
            }

            // Reached for every process other than registration and query. The message uses the
            // enum's description text.
            throw new Exception("Erro: [" + ProcessoWebService.GetDescription() + "] não implementada para esse banco!");
        }

        /// <summary>
        /// Builds the relative address from the 20-character title number, the agreement number and
        /// the application key pair, for example "/00000000000000001234?numeroConvenio=" followed
        /// by the agreement, "&amp;", KeyApi, "=" and AplicacaoId. It then stores the raw reply and
        /// maps it onto the document.
        /// </summary>
        private void ConsultarBoleto(object objCorpo, DocumentoCobranca documentoCobranca)
        {
            var comunicador = (RegistroBoletoOnlineBeldeLorComunicadorV1)ComunicadorWebService;
            string endereco = "/" + ObterNumeroTituloCliente(documentoCobranca) +
                "?numeroConvenio=" + documentoCobranca.CodigoConvenio + "&" +
                comunicador.KeyApi + "=" + comunicador.AplicacaoId;
            var retorno = ComunicadorWebService.ExecutarRequisicao(Method.GET, objCorpo, endereco);
            // A null response gives an empty string here instead of an exception, so
            // JsonRetornoApi always receives text.
            string jsonDeRetorno = ((IRestResponse)retorno)?.Content ?? string.Empty;
            documentoCobranca.JsonRetornoApi = jsonDeRetorno;
            PreencherDadosDaRespostaConsulta(objCorpo, documentoCobranca, retorno);
        }

        /// <summary>
        /// Uses the same formatting as numeroTituloCliente in the body: RemovaSimbolos, then
        /// zero-padded on the left to 20 characters, so "98765" becomes fifteen zeros followed by
        /// 98765. PadLeft does not cut values that are already longer.
        /// </summary>
        private string ObterNumeroTituloCliente(DocumentoCobranca documentoCobranca)
        {
            return documentoCobranca.NossoNumero.RemovaSimbolos().PadLeft(20, '0');
        }

        /// <summary>
        /// A success sets StatusRegistro from the title's state code, and only the Cancelado and
        /// Baixado results change anything more. Error replies set NaoAlterar so the stored status
        /// is kept. The exception is a token error, which renews the token and repeats the query.
        /// </summary>
        private void PreencherDadosDaRespostaConsulta(object objCorpo, DocumentoCobranca documentoCobranca, object retorno)
        {
            object resposta = ConverteRetornoEmRespostaConsulta(retorno);

            switch (resposta)
            {
                case RetornoConsultaSucessoBeldeLorApiV10 sucesso:
                    documentoCobranca.StatusRegistro = ObterStatusRetornoBoleto(sucesso);

                    // A cancelled slip reports its two-digit state code as an error, for example
                    // "Boleto: 07".
                    if (documentoCobranca.StatusRegistro == StatusDeBoletoEnum.Cancelado)
                    {
                        documentoCobranca.ErrosRegistro.Add("Boleto: " + sucesso.status);
                    }
                    // A paid slip becomes a payment occurrence. It carries the bank code, the
                    // credit and receipt dates, every amount from the reply and the slip's own
                    // identifiers.
                    if (documentoCobranca.StatusRegistro == StatusDeBoletoEnum.Baixado)
                    {
                        documentoCobranca.OcorrenciaCobranca.Banco = this.RegistroOnlineCobranca.BancoCodigo;
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Baixado;
                        documentoCobranca.OcorrenciaCobranca.Pagamento = true;
                        // The reply's dotted dd.MM.yyyy dates lose their dots and become ddMMyyyy.
                        // ConverteStringParaData then parses that value, and it is written back as
                        // dd/MM/yyyy.
                        documentoCobranca.OcorrenciaCobranca.DataCredito = sucesso.dataCreditoLiquidacao.Replace(".", "").ConverteStringParaData().ConverteDataParaString("dd/MM/yyyy");
                        documentoCobranca.OcorrenciaCobranca.DataOcorrencia = sucesso.dataRecebimentoTitulo.Replace(".", "").ConverteStringParaData().ConverteDataParaString("dd/MM/yyyy");
                        documentoCobranca.OcorrenciaCobranca.OcorrenciaCodigo = "00"; // sucesso
                        documentoCobranca.OcorrenciaCobranca.ValorPago = sucesso.valorPagoSacado;
                        documentoCobranca.OcorrenciaCobranca.ValorCredito = sucesso.valorCreditoCedente;
                        documentoCobranca.OcorrenciaCobranca.ValorJurosPago = sucesso.valorJuroMoraRecebido;
                        documentoCobranca.OcorrenciaCobranca.ValorMultaPaga = sucesso.valorMultaRecebido;
                        documentoCobranca.OcorrenciaCobranca.ValorDesconto = sucesso.valorDescontoUtilizado;
                        documentoCobranca.OcorrenciaCobranca.ValorIof = sucesso.valorImpostoSobreOprFinanceirasRecebidoTitulo;
                        documentoCobranca.OcorrenciaCobranca.ValorAbatimento = sucesso.valorAbatimentoTotal;

                        // Baixado especifico V10
                        documentoCobranca.OcorrenciaCobranca.ModalidadeId = (int)documentoCobranca.ModalidadeDeBoleto;
                        // These identifiers, including the Pix fields, are copied from the
                        // document itself, not from the reply.
                        documentoCobranca.OcorrenciaCobranca.NossoNumero = documentoCobranca.NossoNumero;
                        documentoCobranca.OcorrenciaCobranca.NumeroControle = documentoCobranca.NumeroControle;
                        documentoCobranca.OcorrenciaCobranca.LinkUrlPix = documentoCobranca.LinkUrlPix;
                        documentoCobranca.OcorrenciaCobranca.QrCodePix = documentoCobranca.QrCodePix;
                        documentoCobranca.OcorrenciaCobranca.TxIdPix = documentoCobranca.TxIdPix;

                        documentoCobranca.OcorrenciaCobranca.NumeroDocumento = documentoCobranca.NumeroDocumento;

                        // The history text joins the fixed prefix and the slip number, for example
                        // "CR Boleto API 1234" for NossoNumero 1234.
                        documentoCobranca.OcorrenciaCobranca.HistoricoDiario = "CR Boleto API " + documentoCobranca.NossoNumero;
                    }
                    break;

                case RetornoErroBeldeLorApiV10 erro:
                    // ErroToken is set only by ConverteRetornoEmRespostaConsulta, and only for
                    // HTTP 401.
                    if (erro.ErroToken)
                    {
                        // Token expirado na chamada do serviço
                        RegistroOnlineCobranca.Token = string.Empty;
                        // Clearing both values stops ObterEPreencherTokenSeNecessario from
                        // returning early on the cached token and forces a new request.
                        RegistroOnlineCobranca.ValidadeToken = DateTime.MinValue;
                        var erroTokenCorrecao = ObterEPreencherTokenSeNecessario();
                        if (string.IsNullOrEmpty(erroTokenCorrecao))
                        {
                            // The new token has to be copied to the communicator before retrying.
                            // The retry calls ConsultarBoleto again, which overwrites
                            // JsonRetornoApi and remaps the new reply.
                            PreencherDadosParaComunicacao(documentoCobranca);
                            ConsultarBoleto(objCorpo, documentoCobranca);
                        }
                        else
                        {
                            // NaoAlterar keeps the slip's stored status when the query could not
                            // be made at all.
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                            documentoCobranca.ErrosRegistro.Add(erroTokenCorrecao);
                            return;
                        }
                    }
                    else if (erro.Errors.Any())
                    {
                        // Each listed error is added as "code - message". The status is assigned
                        // on every iteration, always with the same value.
                        erro.Errors.ForEach(erroItem =>
                        {
                            string erroConcatenado = erroItem.Codigo + " - " + erroItem.Mensagem;
                            documentoCobranca.ErrosRegistro.Add(erroConcatenado);
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                        });
                    }
                    else
                    {
                        // Without an error list, the top-level fields are used. Here codigo
                        // already holds the HTTP status, so a 403 reads "403 -
                        // message[parameter]".
                        string erroConcatenado = erro.codigo + " - " + erro.mensagem + "[" + erro.parametro +
                                                 "]";
                        documentoCobranca.ErrosRegistro.Add(erroConcatenado);
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                    }
                    break;
            }
        }

        /// <summary>
        /// Classifies the reply by HTTP status. 200 and 201 deserialize the query success shape.
        /// Every other status gives an error object whose codigo is overwritten with the numeric
        /// status, and 401 is also flagged as a token error. The 400/403 branch and the default
        /// branch do the same work.
        /// </summary>
        private object ConverteRetornoEmRespostaConsulta(object retorno)
        {
            var restResponse = (IRestResponse)retorno;

            switch ((int)restResponse.StatusCode)
            {
                case 200:
                case 201:
                    var result = new JsonDeserializer();
                    return result.Deserialize<RetornoConsultaSucessoBeldeLorApiV10>(restResponse);
                case 400:
                case 403:
                    var respErroBdBR = ObterErroRetornoApiConsulta(restResponse);
                    // This replaces any code read from the body, so codigo always holds the status
                    // text, for example "403".
                    respErroBdBR.codigo = ((int)restResponse.StatusCode).ToString();
                    return respErroBdBR;
                case 401:
                    var respErroToken = ObterErroRetornoApiConsulta(restResponse);
                    respErroToken.ErroToken = true;
                    respErroToken.codigo = ((int)restResponse.StatusCode).ToString();
                    return respErroToken;
                default:
                    var otherResp = ObterErroRetornoApiConsulta(restResponse);
                    otherResp.codigo = ((int)restResponse.StatusCode).ToString();
                    return otherResp;
            }
        }

        /// <summary>
        /// The title's state code read the way the batch query of the next version reads it: 6
        /// (paid) is Baixado, 7 (written off) is Cancelado, any other state leaves the slip as it
        /// is. The code goes into status, the text the cancelled slip reports.
        /// </summary>
        private StatusDeBoletoEnum ObterStatusRetornoBoleto(RetornoConsultaSucessoBeldeLorApiV10 sucesso)
        {
            // The code is written in two-digit form, so state 7 is stored as "07".
            sucesso.status = sucesso.codigoEstadoTituloCobranca.ToString("00");
            switch (sucesso.codigoEstadoTituloCobranca)
            {
                case 6:
                    return StatusDeBoletoEnum.Baixado;
                case 7:
                    return StatusDeBoletoEnum.Cancelado;
                default:
                    return StatusDeBoletoEnum.NaoAlterar;
            }
        }

        /// <summary>
        /// The communication test always discards the cached token so a real token request is made.
        /// It returns either a success message containing the new token or the formatted token
        /// error.
        /// </summary>
        protected override object TestarComunicacaoComunicacao()
        {
            RegistroOnlineCobranca.Token = string.Empty;
            RegistroOnlineCobranca.ValidadeToken = DateTime.MinValue;
            var erroToken = ObterEPreencherTokenSeNecessario();
            return string.IsNullOrEmpty(erroToken) ? "Teste de comunicação realizado com sucesso! Token Gerado:[" + RegistroOnlineCobranca.Token + "]" : erroToken;
        }

        /// <summary>
        /// Registers one slip with a POST to the base URI plus "?", KeyApi, "=" and AplicacaoId.
        /// The raw reply body is stored before it is classified.
        /// </summary>
        private void RegistrarBoleto(object objCorpo, DocumentoCobranca documentoCobranca)
        {
            var comunicador = (RegistroBoletoOnlineBeldeLorComunicadorV1)ComunicadorWebService;
            string endereco = "?" + comunicador.KeyApi + "=" + comunicador.AplicacaoId;
            var retorno = ComunicadorWebService.ExecutarRequisicao(Method.POST, objCorpo, endereco);
            string jsonDeRetorno = ((IRestResponse)retorno)?.Content ?? string.Empty;
            documentoCobranca.JsonRetornoApi = jsonDeRetorno;
            var resposta = ConverteRetornoEmResposta(retorno);
            PreencherDadosDaResposta(objCorpo, documentoCobranca, resposta);
        }

        /// <summary>
        /// Uses the same status split as ConverteRetornoEmRespostaConsulta, but a 200 or 201
        /// deserializes the registration reply shape. Error objects again carry the HTTP status in
        /// codigo, and 401 sets ErroToken.
        /// </summary>
        private object ConverteRetornoEmResposta(object retorno)
        {
            var restResponse = (IRestResponse)retorno;

            switch ((int)restResponse.StatusCode)
            {
                case 200:
                case 201:
                    var result = new JsonDeserializer();
                    var resposta = result.Deserialize<RetornoSucessoBeldeLorApiV10>(restResponse);
                    return resposta;
                case 400:
                case 403:
                    var respErroBdBR = ObterErroRetornoApi(restResponse);
                    respErroBdBR.codigo = ((int)restResponse.StatusCode).ToString();
                    return respErroBdBR;
                case 401:
                    var respErroToken = ObterErroRetornoApi(restResponse);
                    respErroToken.ErroToken = true;
                    respErroToken.codigo = ((int)restResponse.StatusCode).ToString();
                    return respErroToken;
                default:
                    var otherResp = ObterErroRetornoApi(restResponse);
                    otherResp.codigo = ((int)restResponse.StatusCode).ToString();
                    return otherResp;
            }
        }

        /// <summary>
        /// A success confirms the slip and takes the number and digitable line returned by the API.
        /// Errors reject it, and messages are swapped for the text in
        /// TabelasRegistroBoletoOnlineBeldeLorV1 when the code is found there.
        /// </summary>
        private void PreencherDadosDaResposta(object objCorpo, DocumentoCobranca documentoCobranca, object resposta)
        {
            // Codes in this list set the status to NaoAlterar instead of Rejeitado, and they keep
            // the API's own code and message instead of the table text.
            List<string> codigosParaNãoAtualizarStatusBoleto = new List<string>() { "4432632.1" };

            switch (resposta)
            {
                case RetornoSucessoBeldeLorApiV10 sucesso:
                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Confirmado;
                    // Leading zeros of the returned number are stripped, so "00000000000000001234"
                    // is stored as "1234".
                    documentoCobranca.NossoNumero = sucesso.numero.TrimStart('0');
                    documentoCobranca.LinhaDigitavel = sucesso.linhaDigitavel;
                    break;

                case RetornoErroBeldeLorApiV10 erro:
                    // As in the query path, a 401 renews the token and calls RegistrarBoleto again
                    // with the same body. That call overwrites the stored reply and remaps the
                    // result.
                    if (erro.ErroToken)
                    {
                        // Token expirado na chamada do serviço
                        RegistroOnlineCobranca.Token = string.Empty;
                        RegistroOnlineCobranca.ValidadeToken = DateTime.MinValue;
                        var erroTokenCorrecao = ObterEPreencherTokenSeNecessario();
                        if (string.IsNullOrEmpty(erroTokenCorrecao))
                        {
                            PreencherDadosParaComunicacao(documentoCobranca);
                            RegistrarBoleto(objCorpo, documentoCobranca);
                        }
                        else
                        {
                            // When the token cannot be renewed, the slip is rejected here, whereas
                            // the query path keeps the stored status.
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Rejeitado;
                            documentoCobranca.ErrosRegistro.Add(erroTokenCorrecao);
                            return;
                        }
                    }
                    else if (erro.Errors.Any())
                    {
                        erro.Errors.ForEach(erroItem =>
                        {
                            // A null Key means the code is not in the table, and the API's own
                            // code and message are used instead.
                            var erroPorCodigo = TabelasRegistroBoletoOnlineBeldeLorV1.ObterErroPorCodigo(erroItem.Codigo);
                            string erroConcatenado = erroPorCodigo.Key != null ? erroPorCodigo.Key + " - " + erroPorCodigo.Value : erroItem.Codigo + " - " + erroItem.Mensagem;
                            // The status is set per error, so the last item decides. An exempt
                            // code followed by any other code ends as Rejeitado.
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Rejeitado;

                            if (codigosParaNãoAtualizarStatusBoleto.Contains(erroItem.Codigo))
                            {
                                erroConcatenado = erroItem.Codigo + " - " + erroItem.Mensagem;
                                documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                            }

                            documentoCobranca.ErrosRegistro.Add(erroConcatenado);
                        });
                    }
                    else
                    {
                        // Here erro.codigo is the HTTP status written by
                        // ConverteRetornoEmResposta, so the table is searched by a value such as
                        // "400".
                        var erroPorCodigo = TabelasRegistroBoletoOnlineBeldeLorV1.ObterErroPorCodigo(erro.codigo);
                        string erroConcatenado = erroPorCodigo.Key != null ? erroPorCodigo.Key + " - " + erroPorCodigo.Value : erro.codigo + " - " + erro.mensagem + "[" + erro.parametro +
                                                 "]";
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Rejeitado;

                        if (codigosParaNãoAtualizarStatusBoleto.Contains(erro.codigo))
                        {
                            erroConcatenado = erro.codigo + " - " + erro.mensagem;
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                        }

                        documentoCobranca.ErrosRegistro.Add(erroConcatenado);
                    }
                    break;
            }
        }

        /// <summary>
        /// Copies the token, registration URI, three keys and environment from
        /// RegistroOnlineCobranca to the communicator. Identificador is the beneficiary's CNPJ/CPF
        /// zero-padded to 14 characters, so an 11-digit CPF gets three leading zeros.
        /// </summary>
        private void PreencherDadosParaComunicacao(DocumentoCobranca documentoCobranca)
        {
            ComunicadorWebService.Token = RegistroOnlineCobranca.Token;
            ComunicadorWebService.WsBaseUri = RegistroOnlineCobranca.WsUriRegistro;
            ComunicadorWebService.ChaveAutenticacao1 = RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = RegistroOnlineCobranca.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = RegistroOnlineCobranca.ChaveAutenticacao3;
            ComunicadorWebService.TipoDeAmbiente = RegistroOnlineCobranca.TipoDeAmbiente;
            ComunicadorWebService.Identificador = documentoCobranca.Cedente.CnpjCpf.RemovaSimbolos().PadLeft(14, '0');
        }

        /// <summary>
        /// Returns null when a token is stored and its expiry is still in the future; otherwise it
        /// requests a new one. On success it stores the token type and access token joined by a
        /// space, plus the expiry. On failure it returns the formatted error and leaves the stored
        /// token as it was.
        /// </summary>
        private string ObterEPreencherTokenSeNecessario()
        {
            if (!string.IsNullOrEmpty(RegistroOnlineCobranca.Token) && RegistroOnlineCobranca.ValidadeToken > DateTime.Now)
                return null;

            // The space-separated scope is sent in ChaveAutenticacao3.
            // PreencherDadosParaComunicacao later sets that key back to the account's own value.
            var escopo = "cobrancas.boletos-requisicao cobrancas.boletos-info";

            // This leaves the communicator on the token URI. Any request made afterwards needs
            // PreencherDadosParaComunicacao first.
            ComunicadorWebService.WsBaseUri = RegistroOnlineCobranca.WsUriToken;
            ComunicadorWebService.ChaveAutenticacao1 = RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = RegistroOnlineCobranca.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = escopo;
            ComunicadorWebService.TipoDeAmbiente = RegistroOnlineCobranca.TipoDeAmbiente;

            var retorno = ComunicadorWebService.ObterToken(null);

            Type tipo = retorno.GetType();

            // Any reply that is not a token is handled as the error shape. Its code is translated
            // through the table when known, otherwise formatted as "code - message [parameter]".
            if (tipo != typeof(TokenBeldeLorApiV10))
            {
                var erro = (RetornoErroBeldeLorApiV10)retorno;
                var erroPorCodigo = TabelasRegistroBoletoOnlineBeldeLorV1.ObterErroPorCodigo(erro.codigo);
                string erroConcatenado = erroPorCodigo.Key != null ? erroPorCodigo.Key + " - " + erroPorCodigo.Value : erro.codigo + " - " + erro.mensagem + " [" + erro.parametro + "]";
                return erroConcatenado;
            }

            var token = (TokenBeldeLorApiV10)retorno;
            RegistroOnlineCobranca.Token = token.token_type + " " + token.access_token;
            // expires_in is in seconds, so 600 keeps the token valid for ten minutes from now. The
            // next call compares ValidadeToken with DateTime.Now.
            RegistroOnlineCobranca.ValidadeToken = DateTime.Now.AddSeconds(token.expires_in);

            return null;
        }

        /// <summary>
        /// Builds the registration body in a fixed order. It starts with the agreement, the wallet
        /// and the wallet variation (from OutrasInformacoes1 of the collection account). Then come
        /// dates, amounts, protest, acceptance, title type, identifiers, discounts, interest, fine,
        /// payer, guarantor and negativation days. The same body is used for the preview and for
        /// the query request.
        /// </summary>
        private object ObterJsonCorpoApi(DocumentoCobranca documentoCobranca)
        {
            var objCorpo = new JsonObject
            {
                { "numeroConvenio", documentoCobranca.CodigoConvenio.RemovaSimbolos().To<int>() },
                { "numeroCarteira", documentoCobranca.Carteira.To<int>() },
                { "numeroVariacaoCarteira",  this.RegistroOnlineCobranca.ContaCorrenteCobranca.OutrasInformacoes1.To<int>() }
            };

            objCorpo.Add("codigoModalidade", ObterModalidadeDeCobranca());
            // Dates are sent as dd.MM.yyyy, the same dotted form that is stripped when the query
            // reply's dates are read back.
            objCorpo.Add("dataEmissao", documentoCobranca.DataDocumento.ToString("dd.MM.yyyy"));
            objCorpo.Add("dataVencimento", documentoCobranca.DataVencimento.ToString("dd.MM.yyyy"));
            // Amounts are converted to double and rounded to two places, so 150.456 is sent as
            // 150.46.
            objCorpo.Add("valorOriginal", System.Math.Round(documentoCobranca.ValorDocumento.To<double>(), 2));
            objCorpo.Add("valorAbatimento", System.Math.Round(documentoCobranca.ValorAbatimento.To<double>(), 2));

            PreencherProtesto(objCorpo, documentoCobranca);

            // A positive DiaLimitePagamento allows payment after the due date: 30 sends "S" with
            // 30 limit days, and 0 sends "N" with 0.
            var indicadorAceiteTituloVencido = documentoCobranca.DiaLimitePagamento > 0M ? "S" : "N";
            objCorpo.Add("indicadorAceiteTituloVencido", indicadorAceiteTituloVencido);
            objCorpo.Add("numeroDiasLimiteRecebimento", documentoCobranca.DiaLimitePagamento);
            objCorpo.Add("codigoAceite", documentoCobranca.Aceito);

            PreencherTipoDeDocumento(objCorpo, documentoCobranca);

            objCorpo.Add("indicadorPermissaoRecebimentoParcial", "N");
            // Underscores become spaces, leading zeros are stripped, and the result is padded to 8
            // and cut to its first 8 characters. "000123" becomes "00000123", and "ABCDEFGHIJ"
            // becomes "ABCDEFGH". A null NumeroDocumento stays null through the null-conditional
            // chain.
            objCorpo.Add("numeroTituloBeneficiario", documentoCobranca.NumeroDocumento?.Replace("_", " ").TrimStart('0').PadLeft(8, '0').Substring(0, 8));
            objCorpo.Add("textoCampoUtilizacaoBeneficiario", "");
            objCorpo.Add("codigoTipoContaCaucao", 0);
            // This is the same 20-character title number that ConsultarBoleto puts in the query
            // address, so registration and query refer to one value.
            objCorpo.Add("numeroTituloCliente", documentoCobranca.NossoNumero.RemovaSimbolos().PadLeft(20, '0'));
            objCorpo.Add("textoMensagemBloquetoOcorrencia", documentoCobranca.Observacao ?? "");

            PreencherDescontos(objCorpo, documentoCobranca);
            PreencherJuros(objCorpo, documentoCobranca);
            PreencherMulta(objCorpo, documentoCobranca);
            PreencherPagador(objCorpo, documentoCobranca);
            PreencherAvalista(objCorpo, documentoCobranca);

            // quantidadeDiasNegativacao receives DiasProtesto only when Negativar is chosen,
            // otherwise 0. The protest days were already set separately by PreencherProtesto.
            var diasProtesto = 0;

            if (documentoCobranca.ProtestoNegativacao == TipoProtestoNegativacaoEnum.Negativar)
            {
                diasProtesto = documentoCobranca.DiasProtesto;
            }

            objCorpo.Add("quantidadeDiasNegativacao", diasProtesto);

            return objCorpo;
        }

        /// <summary>
        /// The guarantor section is left out entirely when the name is empty or only whitespace.
        /// The registration type and number are added only when a CNPJ/CPF is present.
        /// </summary>
        private void PreencherAvalista(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            if (string.IsNullOrEmpty(documentoCobranca.SacadorAvalista?.Nome?.Trim()))
                return;

            var avalista = new JsonObject
            {
                { "nomeRegistro",documentoCobranca.SacadorAvalista?.Nome?.Trim()}
            };

            if (!string.IsNullOrEmpty(documentoCobranca.SacadorAvalista.CnpjCpf))
            {
                avalista.Add("tipoRegistro", this.ObterTipoDeInscricao(documentoCobranca.SacadorAvalista.TipoDeInscricao));
                avalista.Add("numeroRegistro", documentoCobranca.SacadorAvalista?.CnpjCpf?.RemovaSimbolos());
            }

            objCorpo.Add("avalista", avalista);
        }

        /// <summary>
        /// Returns 1 for CPF and 2 for any other inscription type.
        /// </summary>
        private int ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico tipoDeInscricao)
        {
            return tipoDeInscricao == EnumTipoDeInscricaoGenerico.Cpf ? 1 : 2;
        }

        /// <summary>
        /// Uses the collection account's modality: Normal sends 1, and any other value sends 4.
        /// </summary>
        private int ObterModalidadeDeCobranca()
        {
            return this.RegistroOnlineCobranca.ContaCorrenteCobranca.ModalidadeDeCobranca == ModalidadeDeBoletoEnum.Normal ? 1 : 4;
        }

        /// <summary>
        /// The first protest message aimed at the remittance, alone or together with the slip,
        /// gives the number of days. When there is no such message, 0 is sent.
        /// </summary>
        private static void PreencherProtesto(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            List<DestinoMensagenEnum> tipoDestino = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };

            IMensagem msgProtesto = documentoCobranca.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto && tipoDestino.Contains(x.DestinoEnum));
            int diasProtesto = msgProtesto != null ? msgProtesto.DiasAplicar : 0;
            objCorpo.Add("quantidadeDiasProtesto", diasProtesto);

        }

        private void PreencherTipoDeDocumento(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            var tipoDeDocumento = ObterEspecieDeDocumento(documentoCobranca);
            objCorpo.Add("codigoTipoTitulo", tipoDeDocumento.Item1);
            objCorpo.Add("descricaoTipoTitulo", tipoDeDocumento.Item2);
        }

        /// <summary>
        /// Looks the type up in two steps: the local document type maps to an API species code
        /// through the layout's table, then that code maps to an acronym. An unmapped type or code
        /// gives ("99", "OUT"). For a CNAB400 layout, type "10" maps to "1" and returns ("1",
        /// "CH").
        /// </summary>
        private Tuple<string, string> ObterEspecieDeDocumento(DocumentoCobranca documentoCobranca)
        {
            var lDeParaEspecies = ObterDeParaEspecieDocApi();

            var especie = lDeParaEspecies.FirstOrDefault(x => x.Key == documentoCobranca.TipoDocumento);

            var lDeParaEspeciesPorCodigo = ObterEspecieDocumentoApi();

            // especie.Value is null when the type is missing from the first table, because
            // FirstOrDefault returns a default pair; "99" is then used.
            var espIfx = lDeParaEspeciesPorCodigo.FirstOrDefault(x => x.Key == (especie.Value ?? "99"));
            if (espIfx.Key == null)
            {
                espIfx = new KeyValuePair<string, string>("99", "OUT");
            }

            return new Tuple<string, string>(espIfx.Key, espIfx.Value);
        }

        /// <summary>
        /// Maps API species codes to acronyms, returned as a list of pairs so
        /// ObterEspecieDeDocumento can search it with FirstOrDefault.
        /// </summary>
        private static List<KeyValuePair<string, string>> ObterEspecieDocumentoApi()
        {
            var lEspecieIfx = new Dictionary<string, string>()
                                                    {
                                                        { "1", "CH" },
                                                        { "2", "DM" },
                                                        { "3", "DMI" },
                                                        { "4", "DS" },
                                                        { "5", "DSI" },
                                                        { "6", "DR" },
                                                        { "7", "LC" },
                                                        { "8", "NCC" },
                                                        { "9", "NCE" },
                                                        { "10", "NCI" },
                                                        { "11", "NCR" },
                                                        { "12", "NP" },
                                                        { "13", "NPR" },
                                                        { "14", "TM" },
                                                        { "15", "TS" },
                                                        { "16", "NS" },
                                                        { "17", "RC" },
                                                        { "18", "FAT" },
                                                        { "19", "ND" },
                                                        { "20", "AS" },
                                                        { "21", "ME" },
                                                        { "22", "PC" },
                                                        { "23", "DAU" },
                                                        { "24", "DAE" },
                                                        { "25", "DAM" },
                                                        { "31", "CC" },
                                                        { "32", "BP" },
                                                        { "99", "OUT" },
                                                    };
            return lEspecieIfx.ToList();
        }

        private List<KeyValuePair<string, string>> ObterDeParaEspecieDocApi()
        {
            // Layout codes containing CNAB400 or CBR, compared after EmMaiusculo, use the 400
            // table. Every other layout uses the 240 table.
            if (!RegistroOnlineCobranca.LayoutCodigo.EmMaiusculo().Contains("CNAB400") && !RegistroOnlineCobranca.LayoutCodigo.EmMaiusculo().Contains("CBR"))
                return ObterEspecie240DocApi();

            return ObterDeParaEspecie400DocApi();
        }

        private static List<KeyValuePair<string, string>> ObterDeParaEspecie400DocApi()
        {
            var lDeParaEspecies = new Dictionary<string, string>
                                      {
                                          { "01", "2" },        // DP - Duplicata
                                          { "02", "12" },       // NP - Nota Promissória
                                          { "03", "16" },       // NS - Nota de Seguro
                                          { "05", "17" },       // RC - Recibo
                                          { "08", "7" },        // LC - Letra de Câmbio
                                          { "09", "99" },       // ND - Nota de Débito
                                          { "10", "1" },        // CH - Cheque
                                          { "12", "4" },        // DS - Duplicata de Serviço
                                          { "13", "19" },       // ND - Nota de Débito
                                          { "15", "20" },       // AS - Apólice de Seguro
                                          { "25", "23" },       // DAU - Documento Dívida Ativa da União
                                          { "26", "24" },       // DAE - Documento Dívida Ativa Estadual
                                          { "27", "24" },       // DAE - Documento Dívida Ativv Municipal
                                      };
            return lDeParaEspecies.ToList();
        }

        private List<KeyValuePair<string, string>> ObterEspecie240DocApi()
        {
            var lDeParaEspecies = new Dictionary<string, string>
                                      {
                                          { "01", "1" },        // 01 - DI - Duplicata Mercantil por Indicação
                                          { "02", "2" },        // 02 - DM - Duplicata Mercantil
                                          { "04", "4" },        // 04 - DS - Duplicata de serviço
                                          { "06", "6" },        // 06 - DR - Duplicata Rural
                                          { "07", "7" },        // 07 - LC - Letra de Cambio
                                          { "12", "12" },       // 12 - NP - Nota Promissoria
                                          { "16", "16" },       // 16 - NS - Nota de Seguro
                                          { "17", "17" },       // 17 RC - Recibo
                                          { "19", "19" },       // 19 - ND - Nota de Débito
                                          { "20", "20" },       // 20 - AP - Apolice de Seguro
                                          { "26", "99" },       // 26 - CRT - Cartão de Crédito
                                          { "27", "23" },       // 27 - DSI - Dívida Ativa de Divida Ativa União - DAU
                                          { "28", "24" },       // 28 - DSI - Dívida Ativa Estadual - DAE
                                          { "29", "25" },       // 29 - DMI - Divida Ativa Municipal - DAM
                                      };
            return lDeParaEspecies.ToList();
        }

        /// <summary>
        /// Takes up to three discount messages aimed at the remittance, in list order. The first
        /// uses its own CodigoInstrucao as the type, while the second and third always send
        /// TipoDescontoGenericoEnum.DescontoValor. Each later block is added only when the previous
        /// one exists, and messages beyond the third are ignored.
        /// </summary>
        private void PreencherDescontos(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            List<DestinoMensagenEnum> destinoMensagen = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };

            var msgDescontos = documentoCobranca.Mensagens.Where(x => destinoMensagen.Contains(x.DestinoEnum)
                                                                      && x.TipoEnum == TipoMensagemEnum.Desconto).ToList();
            // Without a discount message, no desconto key is added to the body.
            if (!msgDescontos.Any())
            {
                return;
            }

            IMensagem msgDesc1 = msgDescontos.FirstOrDefault();
            if (msgDesc1 == null) return;
            var desconto = new JsonObject
            {
                { "tipo", msgDesc1.CodigoInstrucao },
                { "dataExpiracao", msgDesc1.Data.ToString("dd.MM.yyyy") },
                { "porcentagem", System.Math.Round(msgDesc1.Percentual.To<double>(), 2) },
                { "valor", System.Math.Round(msgDesc1.Valor.To<double>(), 2) },
            };
            objCorpo.Add("desconto", desconto);

            IMensagem msgDesc2 = msgDescontos.Skip(1).FirstOrDefault();
            if (msgDesc2 == null) return;
            var segundoDesconto = new JsonObject
            {
                { "tipo", TipoDescontoGenericoEnum.DescontoValor },
                { "dataExpiracao", msgDesc2.Data.ToString("dd.MM.yyyy") },
                { "porcentagem", System.Math.Round(msgDesc2.Percentual.To<double>(), 2) },
                { "valor", System.Math.Round(msgDesc2.Valor.To<double>(), 2) },
            };
            objCorpo.Add("segundoDesconto", segundoDesconto);

            IMensagem msgDesc3 = msgDescontos.Skip(2).FirstOrDefault();
            if (msgDesc3 == null) return;
            var terceiroDesconto = new JsonObject
            {
                { "tipo", TipoDescontoGenericoEnum.DescontoValor },
                { "dataExpiracao", msgDesc3.Data.ToString("dd.MM.yyyy") },
                { "porcentagem", System.Math.Round(msgDesc3.Percentual.To<double>(), 2) },
                { "valor", System.Math.Round(msgDesc3.Valor.To<double>(), 2) },
            };
            objCorpo.Add("terceiroDesconto", terceiroDesconto);
        }

        /// <summary>
        /// Without a fine message, it sends type 0, an empty date and zero percentage and value.
        /// Otherwise CodigoInstrucao 2 means a percentage and sends only porcentagem, while any
        /// other code sends only valor. Code 2 with 2.5 percent gives tipo 2 and porcentagem 2.5.
        /// </summary>
        private void PreencherMulta(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            List<DestinoMensagenEnum> destinoMensagen = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };

            var msgMulta = documentoCobranca.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa && destinoMensagen.Contains(x.DestinoEnum));

            var multa = new JsonObject();
            if (msgMulta == null)
            {
                multa.Add("tipo", 0);
                multa.Add("data", "");
                multa.Add("porcentagem", Math.Round(0M.To<double>(), 2));
                multa.Add("valor", Math.Round(0M.To<double>(), 2));
                objCorpo.Add("multa", multa);
            }
            else
            {
                var modalidadePorPorcentagem = msgMulta.CodigoInstrucao.To<int>() == 2;
                var porcentagem = modalidadePorPorcentagem ? msgMulta.Percentual : 0M;
                var valor = !modalidadePorPorcentagem ? msgMulta.Valor : 0M;
                multa.Add("tipo", msgMulta.CodigoInstrucao.To<int>());
                multa.Add("data", msgMulta.Data.ToString("dd.MM.yyyy"));
                if (modalidadePorPorcentagem)
                    multa.Add("porcentagem", Math.Round(porcentagem.To<double>(), 2));
                if (!modalidadePorPorcentagem)
                    multa.Add("valor", Math.Round(valor.To<double>(), 2));
                objCorpo.Add("multa", multa);
            }
        }

        /// <summary>
        /// Splits percentage and value the same way as the fine, but sends no date. A missing
        /// interest message defaults to type 3 with zero percentage and value.
        /// </summary>
        private void PreencherJuros(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            List<DestinoMensagenEnum> destinoMensagen = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };

            var msgJuros = documentoCobranca.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && destinoMensagen.Contains(x.DestinoEnum));

            var jurosMora = new JsonObject();
            if (msgJuros == null)
            {
                jurosMora.Add("tipo", 3);
                jurosMora.Add("porcentagem", Math.Round(0M.To<double>(), 2));
                jurosMora.Add("valor", Math.Round(0M.To<double>(), 2));
                objCorpo.Add("jurosMora", jurosMora);
            }
            else
            {
                var modalidadePorPorcentagem = msgJuros.CodigoInstrucao.To<int>() == 2;
                var porcentagem = modalidadePorPorcentagem ? msgJuros.Percentual : 0M;
                var valor = !modalidadePorPorcentagem ? msgJuros.Valor : 0M;
                jurosMora.Add("tipo", msgJuros.CodigoInstrucao.To<int>());
                if (modalidadePorPorcentagem)
                    jurosMora.Add("porcentagem", Math.Round(porcentagem.To<double>(), 2));
                if (!modalidadePorPorcentagem)
                    jurosMora.Add("valor", Math.Round(valor.To<double>(), 2));
                objCorpo.Add("jurosMora", jurosMora);
            }
        }

        /// <summary>
        /// Payer text is uppercased, symbols are removed, and each field is cut to a fixed width:
        /// name 30, city 15, district 12, state 2. Padding before Substring keeps short values from
        /// throwing, and Trim removes the padding again. The address joins type, street, number and
        /// complement with spaces and is cut to 60 characters.
        /// </summary>
        private void PreencherPagador(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            var pagador = new JsonObject
                              {
                                  { "tipoRegistro", ObterTipoDeInscricao(documentoCobranca.Sacado.TipoDeInscricao) },
                                  { "numeroRegistro", documentoCobranca.Sacado.CnpjCpf?.RemovaSimbolos().PadLeft(14, '0') },
                                  { "nome", documentoCobranca.Sacado.Nome?.EmMaiusculo().RemovaSimbolos().PadRight(30, ' ').Substring(0, 30).Trim() },

                              };

            StringBuilder endereco = new StringBuilder();
            endereco.Append(documentoCobranca.Sacado.TipoDeEndereco?.EmMaiusculo().RemovaSimbolos() + " ");
            endereco.Append(documentoCobranca.Sacado.Endereco?.EmMaiusculo().RemovaSimbolos() + " ");
            endereco.Append(documentoCobranca.Sacado.NumeroDoEndereco?.EmMaiusculo().RemovaSimbolos() + " ");
            endereco.Append(documentoCobranca.Sacado.ComplementoDoEndereco?.EmMaiusculo().RemovaSimbolos() + " ");

            var enderecoTrim = endereco.ToString();

            pagador.Add("endereco", enderecoTrim.MaxLength(60).Trim().RemovaSimbolos());
            pagador.Add("cep", documentoCobranca.Sacado.Cep.RemovaSimbolos().PadLeft(8, '0'));
            pagador.Add("cidade", documentoCobranca.Sacado.Cidade?.EmMaiusculo().RemovaSimbolos().PadRight(15, ' ').Substring(0, 15).Trim());
            pagador.Add("bairro", documentoCobranca.Sacado.BairroDoFavorecido?.EmMaiusculo().RemovaSimbolos().PadRight(12, ' ').Substring(0, 12).Trim());
            pagador.Add("uf", documentoCobranca.Sacado.Uf?.EmMaiusculo().RemovaSimbolos().PadRight(2, ' ').Substring(0, 2));

            // The phone is padded on the left to 11 characters and its first 11 are kept, so
            // "1234567" becomes "00001234567". A missing phone is sent as eleven zeros.
            var telefone = documentoCobranca.Sacado.Telefone?.RemovaSimbolos().PadLeft(11, '0').Substring(0, 11);
            if (telefone == null)
            {
                telefone = "0".PadLeft(11, '0');
            }
            pagador.Add("telefone", telefone);

            objCorpo.Add("pagador", pagador);
        }

        /// <summary>
        /// Returns RegistroOnlineCobranca unchanged; the reply argument is not read.
        /// </summary>
        protected override IRegistroOnlineCobranca ConverterRespostaRegistro(object resposta)
        {
            return this.RegistroOnlineCobranca;
        }

        /// <summary>
        /// Throws on every call; this API has no enrollment step.
        /// </summary>
        protected internal override object Credenciamento()
        {
            throw new Exception("API não possuir credecimento!");
        }

        /// <summary>
        /// Deserializes the error body when there is one. An empty body gives the numeric status
        /// and the transport error message instead. The caller then overwrites codigo with the
        /// status in every case.
        /// </summary>
        internal static RetornoErroBeldeLorApiV10 ObterErroRetornoApiConsulta(IRestResponse restResponse)
        {
            var respErro = new RetornoErroBeldeLorApiV10();

            if (!string.IsNullOrEmpty(restResponse.Content))
            {
                respErro = new JsonDeserializer().Deserialize<RetornoErroBeldeLorApiV10>(restResponse);
            }
            else
            {
                respErro.codigo = restResponse.StatusCode.To<int>().ToString();
                respErro.mensagem = restResponse.ErrorMessage;
            }

            return respErro;
        }

        /// <summary>
        /// Works the same way as ObterErroRetornoApiConsulta and serves the registration path
        /// through ConverteRetornoEmResposta.
        /// </summary>
        internal static RetornoErroBeldeLorApiV10 ObterErroRetornoApi(IRestResponse restResponse)
        {
            var respErro = new RetornoErroBeldeLorApiV10();

            if (!string.IsNullOrEmpty(restResponse.Content))
            {
                respErro = new JsonDeserializer().Deserialize<RetornoErroBeldeLorApiV10>(restResponse);
            }
            else
            {
                respErro.codigo = restResponse.StatusCode.To<int>().ToString();
                respErro.mensagem = restResponse.ErrorMessage;
            }

            return respErro;
        }
    }
}

/*
 * Registers, queries, changes the due date of and writes off payment slips one document at a time
 * through a bank REST API, and writes each outcome back onto the DocumentoCobranca objects held by
 * RegistroOnlineCobranca. ProcessarNoWebService first makes sure a live token is held. Then, for
 * the current ProcessoWebService, it builds a SimpleJson body for each document, points the shared
 * ComunicadorWebService at the registration URI with the credentials and the beneficiary's tax
 * number, and sends the request. Responses are sorted by HTTP status into success or error
 * objects. A success updates the status, barcode, numbers or a payment occurrence, while a 401 or
 * 403 clears the token, fetches a new one and resends the same body. The token and its expiry live
 * on RegistroOnlineCobranca and are shared by every document in the run.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSafra.ApiV30.Retornos;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using RestSharp;
using RestSharp.Deserializers;
using SimpleJson;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSafra.ApiV30
{
    /// <summary>
    /// Keeps no per-run state of its own: the token, its expiry, URIs and keys are read from and
    /// written to RegistroOnlineCobranca, and every request goes through the one
    /// ComunicadorWebService set in the constructor.
    /// </summary>
    public class RemessaRegistroBoletoBancoSafraV30 : BaseRegistroOnlineCobranca
    {
        public RemessaRegistroBoletoBancoSafraV30()
        {
            // The same communicator instance serves both the token request and every slip request.
            // The methods below switch its WsBaseUri between WsUriToken and WsUriRegistro, so the
            // registration URI has to be set again before each slip request.
            ComunicadorWebService = new RegistroBoletoOnlineBancoSafraComunicadorV30();
            RegistroOnlineCobrancaApi = new RegistroBoletoOnlineBancoSafraApiV30();
        }

        #region API
        protected internal override object ProcessarNoWebService()
        {
            // Returns null when the stored token is still valid or was just renewed, and an error
            // text otherwise. When it has to fetch a token, it leaves the communicator pointed at
            // the token URI.
            var erroToken = ObterEPreencherTokenSeNecessario();

            // On a token failure nothing is sent to the bank: the same error text is appended to
            // every document, and the list is returned with StatusRegistro left as it was.
            if (!string.IsNullOrEmpty(erroToken))
            {
                RegistroOnlineCobranca.DocumentosDeCobranca.ForEach(d => d.ErrosRegistro.Add(erroToken));
                return RegistroOnlineCobranca.DocumentosDeCobranca;
            }

            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.RegistroBoleto:
                    var documentos = RegistroOnlineCobranca.DocumentosDeCobranca;
                    foreach (var doc in documentos)
                    {
                        var objCorpoRequest = ObterJsonCorpoApi(doc);
                        // The body is stored as text before sending, so after RegistrarBoleto the
                        // document carries both the request text and the response text.
                        doc.JsonEnviadoNaApi = objCorpoRequest?.ToString();
                        // Must run after the token step and before the request. It copies the
                        // possibly renewed token and switches the base URI back from the token
                        // endpoint to the registration endpoint.
                        PreencherDadosParaComunicacao(doc);

                        RegistrarBoleto(objCorpoRequest, doc);
                    }

                    return documentos;
                case EnumTipoProcessoWebService.ConsultarBoleto:
                    var documentosAConsultar = RegistroOnlineCobranca.DocumentosDeCobranca;
                    foreach (var doc in documentosAConsultar)
                    {
                        // The lookup keys travel in the query string built by ConsultarBoleto, so
                        // a bare object is passed as the body and JsonEnviadoNaApi is not touched
                        // on this path.
                        var objCorpoRequest = new object();
                        PreencherDadosParaComunicacao(doc);

                        ConsultarBoleto(objCorpoRequest, doc);
                    }

                    return documentosAConsultar;
                case EnumTipoProcessoWebService.AlteracaoCobrancaVencimento:
                    var documentosParaAlterar = RegistroOnlineCobranca.DocumentosDeCobranca;
                    foreach (var doc in documentosParaAlterar)
                    {
                        // The alteration body carries the agency, account and slip numbers plus
                        // the document's current DataVencimento as the new due date.
                        var objCorpoRequest = ObterJsonCorpoApiAlteracao(doc);
                        doc.JsonEnviadoNaApi = objCorpoRequest?.ToString();
                        PreencherDadosParaComunicacao(doc);

                        AlterarCobranca(objCorpoRequest, doc);
                    }

                    return documentosParaAlterar;
                case EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca:
                    var documentosParaCancelar = RegistroOnlineCobranca.DocumentosDeCobranca;
                    foreach (var doc in documentosParaCancelar)
                    {
                        // The write-off body carries the same identifying fields as the alteration
                        // body, plus the write-off indicator.
                        var objCorpoRequest = ObterJsonCorpoApiPedidoDeBaixa(doc);
                        doc.JsonEnviadoNaApi = objCorpoRequest?.ToString();
                        PreencherDadosParaComunicacao(doc);

                        CancelarCobranca(objCorpoRequest, doc);
                    }

                    return documentosParaCancelar;
                default:
                    // Any other process value stops the whole batch with an exception that names
                    // the process by its description.
                    throw new Exception(
                        $"Erro: [{ProcessoWebService.GetDescription()}] não implementada para esse banco!");
            }
        }

        /// <summary>
        /// POSTs the write-off body and stores the raw response text; if the response is not an
        /// IRestResponse, an empty string is stored. PreencherDadosDaResposta then sets the status,
        /// and may call this method again after a token renewal.
        /// </summary>
        private void CancelarCobranca(object objCorpo, DocumentoCobranca documentoCobranca)
        {
            var uriCancelar = $"/cobrancas-baixa/v1/realizarBaixaBoleto";
            var response = ComunicadorWebService.ExecutarRequisicao(Method.POST, objCorpo, uriCancelar);

            var jsonReturn = (response as IRestResponse)?.Content ?? string.Empty;
            documentoCobranca.JsonRetornoApi = jsonReturn;

            PreencherDadosDaResposta(documentoCobranca, response, objCorpo);
        }
        /// <summary>
        /// Same flow as CancelarCobranca, but sent as PUT to the instruction endpoint. On success,
        /// PreencherDadosDaResposta marks the document Confirmado.
        /// </summary>
        private void AlterarCobranca(object objCorpo, DocumentoCobranca documentoCobranca)
        {
            var uriAlterar = $"/cobrancas-instrucao/v1/realizarInstrucaoBoleto";
            var response = ComunicadorWebService.ExecutarRequisicao(Method.PUT, objCorpo, uriAlterar);

            var jsonReturn = (response as IRestResponse)?.Content ?? string.Empty;
            documentoCobranca.JsonRetornoApi = jsonReturn;

            PreencherDadosDaResposta(documentoCobranca, response, objCorpo);
        }

        private void ConsultarBoleto(object objCorpo, DocumentoCobranca documentoCobranca)
        {
            // Agency and account are rebuilt from the part before the hyphen plus the separate
            // check digit. For example, NumeroDaAgencia "1234-5" with digit "5" gives "12345",
            // which To<int> turns into 12345. The same rule is used in ObterCorpoPadrao and
            // ObterJsonCorpoApi.
            var agencia = $"{documentoCobranca.ContaCorrenteCedente.NumeroDaAgencia.Split('-')[0]}{documentoCobranca.ContaCorrenteCedente.DigitoVerificadorDaAgencia}"
                .To<int>();
            var conta = $"{documentoCobranca.ContaCorrenteCedente.NumeroDaConta.Split('-')[0]}{documentoCobranca.ContaCorrenteCedente.DigitoVerificadorDaConta}"
                .To<int>();
            var nossoNumero = documentoCobranca.NossoNumero.RemovaSimbolos();
            // Split() with no arguments splits on whitespace, so a document number "4711 A" is
            // sent as seuNumero "4711". A null number interpolates as an empty parameter.
            var numeroDocumento = documentoCobranca.NumeroDocumento?.Split()[0];

            var uriConsulta = $"/cobrancas-consulta/v1/consultarBoleto?agencia={agencia}&conta={conta}" +
                              $"&numeroDoBoleto={nossoNumero}&seuNumero={numeroDocumento}";

            var response = ComunicadorWebService.ExecutarRequisicao(Method.GET, objCorpo, uriConsulta);

            var jsonReturn = (response as IRestResponse)?.Content ?? string.Empty;
            documentoCobranca.JsonRetornoApi = jsonReturn;

            // Passes the consultation flag, so a success body is read into the consultation shape
            // rather than the emission shape.
            PreencherDadosDaRespostaConsulta(documentoCobranca, response, objCorpo);
        }

        private void RegistrarBoleto(object objCorpo, DocumentoCobranca documentoCobranca)
        {
            var uriRegistro = $"/cobrancas/v1/boletos";
            // A response is expected whatever the outcome. The HTTP status, not an exception,
            // decides between success, token error and other error in PreencherDadosDaResposta.
            var response = ComunicadorWebService.ExecutarRequisicao(Method.POST, objCorpo, uriRegistro);


            var jsonReturn = (response as IRestResponse)?.Content ?? string.Empty;
            documentoCobranca.JsonRetornoApi = jsonReturn;

            PreencherDadosDaResposta(documentoCobranca, response, objCorpo);
        }

        /// <summary>
        /// Turns a lookup response into document state. A success sets Confirmado or Baixado and
        /// refreshes the barcode and Pix code. A token error renews the token and repeats the whole
        /// lookup. Any other error records a code, message and field message.
        /// </summary>
        private void PreencherDadosDaRespostaConsulta(DocumentoCobranca documentoCobranca, object respostaApi, object objCorpo)
        {
            var retorno = ConverteRetornoEmRespostaSafra(respostaApi, true);
            // Holds HTTP 500 as the text "500". An error with this code sets NaoAlterar instead of
            // Rejeitado.
            var safraCodigosRejeitar = new List<string>()
            {
                //InternalServerError
                ((int) HttpStatusCode.InternalServerError).ToString(),
            };
            switch (retorno)
            {
                case RetornoSucessoBancoSafraApiV30 retornoSucess:
                    var respostaBoleto = retornoSucess.data.dadosConsulta;
                    // Only the situacao text decides the status. Any text containing LIQUIDADO or
                    // BAIXADO becomes Baixado; everything else becomes Confirmado.
                    documentoCobranca.StatusRegistro = ObterStatusRetornoBoleto(respostaBoleto.dadosBoleto.situacao);
                    if (documentoCobranca.StatusRegistro == StatusDeBoletoEnum.Baixado)
                    {
                        // Prefers the settlement or write-off date from the bank, and uses
                        // dataOperacao of the slip only when that date is null or empty.
                        var data = (!string.IsNullOrEmpty(respostaBoleto.dadosLiquidacaoBaixado.dataLiquidacaoBaixa))
                            ? respostaBoleto.dadosLiquidacaoBaixado.dataLiquidacaoBaixa
                            : respostaBoleto.dadosBoleto.dataOperacao;

                        // Fills the occurrence as a paid item with code "00". It copies the
                        // document's own identifiers and Pix data, so the occurrence can be
                        // matched back to this document.
                        documentoCobranca.OcorrenciaCobranca.Banco = RegistroOnlineCobranca.BancoCodigo;
                        documentoCobranca.OcorrenciaCobranca.Pagamento = true;
                        documentoCobranca.OcorrenciaCobranca.DataCredito = data;
                        documentoCobranca.OcorrenciaCobranca.DataOcorrencia = data;
                        documentoCobranca.OcorrenciaCobranca.OcorrenciaCodigo = "00";
                        documentoCobranca.OcorrenciaCobranca.ValorPago = respostaBoleto.dadosLiquidacaoBaixado.valorPago;
                        documentoCobranca.OcorrenciaCobranca.ModalidadeId = (int) documentoCobranca.ModalidadeDeBoleto;
                        documentoCobranca.OcorrenciaCobranca.NossoNumero = documentoCobranca.NossoNumero;
                        documentoCobranca.OcorrenciaCobranca.NumeroControle = documentoCobranca.NumeroControle;
                        documentoCobranca.OcorrenciaCobranca.LinkUrlPix = documentoCobranca.LinkUrlPix;
                        documentoCobranca.OcorrenciaCobranca.QrCodePix = documentoCobranca.QrCodePix;
                        documentoCobranca.OcorrenciaCobranca.TxIdPix = documentoCobranca.TxIdPix;
                        // Credit value and paid value are both the amount the bank reports as
                        // paid. No fees are subtracted here.
                        documentoCobranca.OcorrenciaCobranca.ValorCredito =
                            respostaBoleto.dadosLiquidacaoBaixado.valorPago;
                        documentoCobranca.OcorrenciaCobranca.NumeroDocumento = documentoCobranca.NumeroDocumento;
                        documentoCobranca.OcorrenciaCobranca.HistoricoDiario =
                            $"Liquidação Boleto {documentoCobranca.NossoNumero}";
                    }

                    // The bank's barcode replaces the local one only when it is non-empty, so an
                    // empty field in the answer never erases an existing barcode.
                    if (!string.IsNullOrEmpty(respostaBoleto.dadosBoleto.codigoDeBarras) &&
                        documentoCobranca.CodigoDeBarras != respostaBoleto.dadosBoleto.codigoDeBarras)
                        documentoCobranca.CodigoDeBarras = respostaBoleto.dadosBoleto.codigoDeBarras;

                    // The Pix copy-and-paste code from the answer is stored in QrCodePix under the
                    // same non-empty rule.
                    if (!string.IsNullOrEmpty(respostaBoleto.codigoCopiaECola.copiaECola) &&
                        documentoCobranca.QrCodePix != respostaBoleto.codigoCopiaECola.copiaECola)
                        documentoCobranca.QrCodePix = respostaBoleto.codigoCopiaECola.copiaECola;

                    break;
                case RetornoErroBancoSafraApiV30 retornoErro:
                    if (retornoErro.ErroToken)
                    {
                        // The token is invalidated by emptying it and setting its expiry to
                        // DateTime.MinValue, so ObterEPreencherTokenSeNecessario has to fetch a
                        // new one. On success, the lookup is repeated with the same document and
                        // its answer is parsed again by this method.
                        RegistroOnlineCobranca.Token = string.Empty;
                        RegistroOnlineCobranca.ValidadeToken = DateTime.MinValue;
                        var erroToken = ObterEPreencherTokenSeNecessario();
                        if (string.IsNullOrEmpty(erroToken))
                        {
                            PreencherDadosParaComunicacao(documentoCobranca);
                            ConsultarBoleto(objCorpo, documentoCobranca);
                        }
                        else
                        {
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Rejeitado;
                            documentoCobranca.ErrosRegistro.Add(erroToken);
                        }
                    }
                    else
                    {
                        // The error text joins the status code, the nested mensagem.message (or
                        // the top-level message when that is null) and the first field message.
                        // For example, code "400", message "Bad Request" and field message "conta"
                        // give "400 - Bad Request - conta".
                        var subCode = retornoErro.fields?.FirstOrDefault()?.message;
                        var message = (retornoErro.mensagem?.message ?? retornoErro.message);
                        var error = $"{retornoErro.code} - {message} - {subCode}";
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Rejeitado;
                        // For a 500, the text uses only mensagem.message without the top-level
                        // fallback, and the document becomes NaoAlterar.
                        if (safraCodigosRejeitar.Contains(retornoErro.code))
                        {
                            error = $"{retornoErro.code} - {retornoErro.mensagem?.message} - {subCode}";
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                        }

                        documentoCobranca.ErrosRegistro.Add(error);
                    }
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// Matches substrings, so the word can appear anywhere in situacao. An empty text becomes
        /// Confirmado.
        /// </summary>
        private StatusDeBoletoEnum ObterStatusRetornoBoleto(string situacao)
        {
            if (situacao.Contains("LIQUIDADO") || situacao.Contains("BAIXADO")
                                               || situacao.Contains("BAIXADO PIX"))
                return StatusDeBoletoEnum.Baixado;

            return StatusDeBoletoEnum.Confirmado;
        }

        /// <summary>
        /// Interprets the response to a registration, alteration or write-off. The success branch
        /// depends on ProcessoWebService; the error branch behaves like the lookup's, except that
        /// the retry goes back through the endpoint of the running process.
        /// </summary>
        private void PreencherDadosDaResposta(DocumentoCobranca documentoCobranca, object respostaApi, object objCorpo)
        {
            var retorno = ConverteRetornoEmRespostaSafra(respostaApi);
            var safraCodigosRejeitar = new List<string>()
            {
                //InternalServerError
                ((int) HttpStatusCode.InternalServerError).ToString(),
            };
            switch (retorno)
            {
                case RetornoSucessoEmissaoBancoSafraApiV30 retornoSucess:
                    // The emission data in the success object is read only on the registration
                    // path. Write-off and alteration successes just set a status and add a note.
                    switch (ProcessoWebService)
                    {
                        case EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca:
                            // The confirmation note goes into ErrosRegistro even though it reports
                            // success. The time is local time formatted HH:mm:ss, for example
                            // [14:05:09].
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Cancelado;
                            documentoCobranca.ErrosRegistro.Add(
                                $"Cobrança baixada/cancelada no Banco em [{DateTime.Now:HH:mm:ss}] " +
                                $"pelo processo {ProcessoWebService.GetDescription()} Online por API");
                            return;
                        case EnumTipoProcessoWebService.AlteracaoCobrancaVencimento:
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Confirmado;
                            documentoCobranca.ErrosRegistro.Add(
                                $"Cobrança alterada no Banco em [{DateTime.Now:HH:mm:ss}] " +
                                $"pelo processo {ProcessoWebService.GetDescription()} Online por API");
                            // Stores the body text again after success, so JsonEnviadoNaApi
                            // matches the body that was accepted.
                            documentoCobranca.JsonEnviadoNaApi = objCorpo.ToString();
                            return;
                        default:
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Confirmado;

                            // On registration, the bank's barcode, slip number and client number
                            // replace the local values, but only when the bank returned them
                            // non-empty and they differ.
                            if (!string.IsNullOrEmpty(retornoSucess.data.codigoBarras) &&
                                documentoCobranca.CodigoDeBarras != retornoSucess.data.codigoBarras)
                                documentoCobranca.CodigoDeBarras = retornoSucess.data.codigoBarras;

                            if (!string.IsNullOrEmpty(retornoSucess.data.numero) &&
                                documentoCobranca.NossoNumero != retornoSucess.data.numero)
                                documentoCobranca.NossoNumero = retornoSucess.data.numero;

                            if (!string.IsNullOrEmpty(retornoSucess.data.numeroCliente) &&
                                documentoCobranca.NumeroDocumento != retornoSucess.data.numeroCliente)
                                documentoCobranca.NumeroDocumento = retornoSucess.data.numeroCliente;

                            break;
                    }

                    break;
                case RetornoErroBancoSafraApiV30 retornoErro:
                    // A 401 or 403 answer renews the token and sends the request again through the
                    // endpoint of the running process.
                    if (retornoErro.ErroToken)
                    {
                        RegistroOnlineCobranca.Token = string.Empty;
                        RegistroOnlineCobranca.ValidadeToken = DateTime.MinValue;
                        var erroToken = ObterEPreencherTokenSeNecessario();
                        if (string.IsNullOrEmpty(erroToken))
                        {
                            PreencherDadosParaComunicacao(documentoCobranca);
                            // Any process other than write-off or alteration is resent through
                            // RegistrarBoleto with the same body object.
                            if (ProcessoWebService == EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca)
                                CancelarCobranca(objCorpo, documentoCobranca);
                            else if (ProcessoWebService == EnumTipoProcessoWebService.AlteracaoCobrancaVencimento)
                                AlterarCobranca(objCorpo, documentoCobranca);
                            else
                                RegistrarBoleto(objCorpo, documentoCobranca);
                        }
                        else
                        {
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Rejeitado;
                            documentoCobranca.ErrosRegistro.Add(erroToken);
                        }
                    }
                    else
                    {
                        // Builds "code - message - field message" the same way as the lookup. For
                        // example, a 422 with message "Invalid" and no fields gives "422 - Invalid
                        // - ".
                        var subCode = retornoErro.fields?.FirstOrDefault()?.message;
                        var message = (retornoErro.mensagem?.message ?? retornoErro.message);
                        var error = $"{retornoErro.code} - {message} - {subCode}";
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Rejeitado;
                        if (safraCodigosRejeitar.Contains(retornoErro.code))
                        {
                            error = $"{retornoErro.code} - {retornoErro.mensagem?.message} - {subCode}";
                            // A 500 is kept out of Rejeitado by marking the document NaoAlterar.
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                        }

                        documentoCobranca.ErrosRegistro.Add(error);
                    }

                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// Maps the HTTP status to a typed object with RestSharp's JsonDeserializer. A 200 or 201
        /// becomes a success shape chosen by the consultation flag. A 401 or 403 becomes an error
        /// flagged ErroToken. Any other status becomes a plain error. Both error kinds get the
        /// numeric status as text in code, for example 403 becomes "403".
        /// </summary>
        private object ConverteRetornoEmRespostaSafra(object retorno, bool consulta = false)
        {
            var response = (IRestResponse) retorno;
            switch (response.StatusCode)
            {
                case HttpStatusCode.OK:
                case HttpStatusCode.Created:
                    var retornoSuccess = (consulta)
                        ? (object) new JsonDeserializer().Deserialize<RetornoSucessoBancoSafraApiV30>(response)
                        : new JsonDeserializer().Deserialize<RetornoSucessoEmissaoBancoSafraApiV30>(response);
                    return retornoSuccess;
                case HttpStatusCode.Unauthorized:
                case HttpStatusCode.Forbidden:
                    var retornoErroToken =
                        new JsonDeserializer().Deserialize<RetornoErroBancoSafraApiV30>(response);
                    retornoErroToken.ErroToken = true;
                    // Overwrites any code from the body with the HTTP status, so callers compare
                    // codes by HTTP status only.
                    retornoErroToken.code = ((int) response.StatusCode).ToString();
                    return retornoErroToken;
                default:
                    var retornoError =
                        new JsonDeserializer().Deserialize<RetornoErroBancoSafraApiV30>(response);

                    // Every non-2xx status other than 401 or 403 lands here. A 500 yields "500",
                    // which the callers treat as NaoAlterar.
                    retornoError.code = ((int) response.StatusCode).ToString();
                    return retornoError;
            }
        }

        /// <summary>
        /// Copies the current token, registration URI, three keys and environment onto the shared
        /// communicator. This must run after any token fetch, because the fetch leaves WsBaseUri on
        /// the token URI.
        /// </summary>
        private void PreencherDadosParaComunicacao(DocumentoCobranca documentoCobranca)
        {
            ComunicadorWebService.Token = RegistroOnlineCobranca.Token;
            ComunicadorWebService.WsBaseUri = RegistroOnlineCobranca.WsUriRegistro;
            ComunicadorWebService.ChaveAutenticacao1 = RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = RegistroOnlineCobranca.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = RegistroOnlineCobranca.ChaveAutenticacao3;
            ComunicadorWebService.TipoDeAmbiente = RegistroOnlineCobranca.TipoDeAmbiente;
            ComunicadorWebService.Identificador =
                documentoCobranca.Cedente.CnpjCpf.RemovaSimbolos().PadLeft(14, '0');
        }

        /// <summary>
        /// Fetches a token only when none is stored or the stored one has expired. On success it
        /// stores the token and its expiry on RegistroOnlineCobranca and returns null; on failure
        /// it returns "code - message" without changing the stored token.
        /// </summary>
        private string ObterEPreencherTokenSeNecessario()
        {
            // The expiry must be strictly later than now. An expiry equal to now, or
            // DateTime.MinValue after an invalidation, forces a new fetch.
            if (!string.IsNullOrEmpty(RegistroOnlineCobranca.Token) &&
                RegistroOnlineCobranca.ValidadeToken > DateTime.Now)
                return null;

            // Points the communicator at the token endpoint. The registration URI is restored
            // later by PreencherDadosParaComunicacao.
            ComunicadorWebService.WsBaseUri = RegistroOnlineCobranca.WsUriToken;
            ComunicadorWebService.ChaveAutenticacao1 = RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = RegistroOnlineCobranca.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = RegistroOnlineCobranca.ChaveAutenticacao3;
            ComunicadorWebService.TipoDeAmbiente = RegistroOnlineCobranca.TipoDeAmbiente;

            var objTokenRetorno1 = ComunicadorWebService.ObterToken();
            // The exact runtime type decides success. Any result whose type is not the token type
            // is cast to the error type.
            if (objTokenRetorno1.GetType() != typeof(TokenBancoSafraApiV30))
            {
                var objTokenRetorno = (RetornoErroBancoSafraApiV30) objTokenRetorno1;
                var subCode = objTokenRetorno.mensagem?.message ?? objTokenRetorno.message;
                var novoErro = $"{objTokenRetorno.code} - {subCode}";
                return novoErro;
            }

            var tokenRetorno = (TokenBancoSafraApiV30) objTokenRetorno1;

            // The stored token is the token type, a space and the access token, ready to be sent
            // as one value. The expiry is now plus expires_in seconds, so 3600 means one hour from
            // now.
            RegistroOnlineCobranca.Token = $"{tokenRetorno.token_type} {tokenRetorno.access_token}";
            RegistroOnlineCobranca.ValidadeToken = DateTime.Now.AddSeconds(tokenRetorno.expires_in);
            return null;
        }

        private static string FormatarValor(decimal valor, int casasDecimais = 2)
        {
            // The F format with en-US gives a dot as the decimal separator and no grouping. For
            // example, 1234.5 gives "1234.50", and with 6 places 2 gives "2.000000", whatever the
            // machine culture.
            return valor.ToString($"F{casasDecimais}", CultureInfo.CreateSpecificCulture("en-US"));
        }

        /// <summary>
        /// Builds the identifying fields shared by the write-off and alteration bodies. They are
        /// the same agency, account, slip number and seuNumero values that ConsultarBoleto puts
        /// into its query string.
        /// </summary>
        private static JsonObject ObterCorpoPadrao(DocumentoCobranca documentoCobranca)
        {
            var agencia = $"{documentoCobranca.ContaCorrenteCedente.NumeroDaAgencia.Split('-')[0]}{documentoCobranca.ContaCorrenteCedente.DigitoVerificadorDaAgencia}"
                .To<int>();
            var conta = $"{documentoCobranca.ContaCorrenteCedente.NumeroDaConta.Split('-')[0]}{documentoCobranca.ContaCorrenteCedente.DigitoVerificadorDaConta}"
                .To<int>();
            var objDoc = new JsonObject
            {
                { "agencia", agencia },
                { "conta", conta },
                { "numeroDoBoleto", documentoCobranca.NossoNumero.RemovaSimbolos() },
                { "seuNumero", documentoCobranca.NumeroDocumento?.Split()[0] },
            };
            return objDoc;
        }

        private object ObterJsonCorpoApiPedidoDeBaixa(DocumentoCobranca documentoCobranca)
        {
            var jsonObject = ObterCorpoPadrao(documentoCobranca);
            var objDadosBaixa = new JsonObject
            {
                { "indicadorBaixaBoleto", IndicadorDeBaixaOuAlteracao }
            };
            jsonObject.Add("dadosBaixa", objDadosBaixa);
            return jsonObject;
        }

        private object ObterJsonCorpoApiAlteracao(DocumentoCobranca documentoCobranca)
        {
            var jsonObject = ObterCorpoPadrao(documentoCobranca);

            var objAlteracaoData = new JsonObject
            {
                { "novaDataVencimento", documentoCobranca.DataVencimento.ToString("yyyy-MM-dd") }
            };
            var objDadosInstrucao = new JsonObject
            {
                { "indicadorNovaDataVencimento", IndicadorDeBaixaOuAlteracao },
                { "alteracaoData", objAlteracaoData },
            };
            jsonObject.Add("dadosInstrucao", objDadosInstrucao);
            return jsonObject;
        }

        /// <summary>
        /// Builds the registration body. Account data and the first invoice key sit at the top
        /// level, and all slip data goes under "documento". Amounts are sent as dot-decimal
        /// strings.
        /// </summary>
        private object ObterJsonCorpoApi(DocumentoCobranca documentoCobranca)
        {
            var agencia = $"{documentoCobranca.ContaCorrenteCedente.NumeroDaAgencia.Split('-')[0]}{documentoCobranca.ContaCorrenteCedente.DigitoVerificadorDaAgencia}"
                .To<int>();
            var conta = $"{documentoCobranca.ContaCorrenteCedente.NumeroDaConta.Split('-')[0]}{documentoCobranca.ContaCorrenteCedente.DigitoVerificadorDaConta}"
                .To<int>();
            // Only the key of the first invoice is sent. With no invoices, or a null list, danfe
            // is an empty string.
            var chaveDanfe =  documentoCobranca.NotasFiscais?.FirstOrDefault()?.Chave ?? string.Empty;
            var objDoc = new JsonObject
            {
                { "agencia", agencia },
                { "conta", conta },
                { "fidc", 0 },
                { "danfe", chaveDanfe }
            };

            var objDados = new JsonObject
            {
                { "numero", documentoCobranca.NossoNumero.RemovaSimbolos() },
                { "numeroCliente", documentoCobranca.NumeroDocumento?.Split()[0] },
                { "diasDevolucao", documentoCobranca.DiasParaBaixaDevolucao },
                { "especie", documentoCobranca.TipoDocumento },
                { "dataVencimento", documentoCobranca.DataVencimento.ToString("yyyy-MM-dd") },
                { "valor", FormatarValor(documentoCobranca.ValorDocumento) },
                { "codigoMoeda", 9 },
                { "identificacaoAceite", documentoCobranca.Aceito },
                { "campoLivre", documentoCobranca.NumeroControle },
                { "valorAbatimento", FormatarValor(documentoCobranca.ValorAbatimento) },
            };
            // Each helper adds its own key to the documento object. The discount,
            // fine-and-interest and message helpers add nothing when there is no matching message,
            // while the protest helper always adds its key.
            PreencherDescontos(objDados, documentoCobranca);
            PreencherMultaEJuros(objDados, documentoCobranca);
            PreencherPagador(objDados, documentoCobranca);
            PreencherBeneficiario(objDados, documentoCobranca);
            PreencherProtesto(objDados, documentoCobranca);
            PreencherMensagens(objDados, documentoCobranca);

            objDoc.Add("documento", objDados);
            return objDoc;
        }

        /// <summary>
        /// Sends messages of every type whose destination is BoletoERemessa or Remessa, in date
        /// order. With no such message, the "mensagens" key is omitted.
        /// </summary>
        private void PreencherMensagens(JsonObject objDoc, DocumentoCobranca documentoCobranca)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>()
                {DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa};
            var msgs = documentoCobranca.Mensagens.Where(x => destinoMensagenm.Contains(x.DestinoEnum)).OrderBy(x => x.Data)
                .ToList();

            if (!msgs.Any())
                return;

            var objMensagem = new JsonArray();
            var msgIndex = 0;
            msgs.ForEach(m =>
            {
                // Positions start at 1 and follow the date order, so three messages are numbered
                // 1, 2 and 3.
                msgIndex++;
                var objMsg = new JsonObject
                {
                    { "posicao", msgIndex },
                    { "descricao", m.Descricao.RemoverTagHtml().MaxLength(72) },
                };
                objMensagem.Add(objMsg);
            });

            objDoc.Add("mensagens", objMensagem);
        }

        /// <summary>
        /// Maps the generic registration type to the one-letter code used by both pagador and
        /// beneficiario.
        /// </summary>
        private string ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico tipoDeInscricao)
        {
            // Every value other than Cpf is sent as "J".
            return (tipoDeInscricao == EnumTipoDeInscricaoGenerico.Cpf) ? "F" : "J";
        }

        /// <summary>
        /// Takes the first protest message in list order, not sorted by date. With none, 0 days is
        /// sent, because the key is always added.
        /// </summary>
        private static void PreencherProtesto(JsonObject objDoc, DocumentoCobranca documentoCobranca)
        {
            var tipoDestino = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            var objProtesto = documentoCobranca.Mensagens
                .FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto && tipoDestino.Contains(x.DestinoEnum));

            var diasProtesto = objProtesto?.DiasAplicar ?? 0;

            objDoc.Add("quantidadeDiasProtesto", diasProtesto);
        }

        /// <summary>
        /// Sends up to three discounts from the earliest discount messages. For example, messages
        /// dated on the 5th, 10th, 15th and 20th fill data/valor, data2/valor2 and data3/valor3
        /// from the first three dates, and the fourth is not sent.
        /// </summary>
        private void PreencherDescontos(JsonObject objDoc, DocumentoCobranca documentoCobranca)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>()
                {DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa};
            var msgs = documentoCobranca.Mensagens
                .Where(x => destinoMensagenm.Contains(x.DestinoEnum) && x.TipoEnum == TipoMensagemEnum.Desconto)
                .OrderBy(x => x.Data).ToList();

            if (!msgs.Any())
                return;

            var msgDesc = msgs.FirstOrDefault();
            if (msgDesc == null)
                return;

            var objDesc = new JsonObject
            {
                { "data", msgDesc.Data.ToString("yyyy-MM-dd") },
                { "valor", FormatarValor(msgDesc.Valor) },
            };

            // Each later discount tier is added only when the previous one exists, so a second
            // tier never appears without the first.
            var msgDesc2 = msgs.Skip(1).FirstOrDefault();
            if (msgDesc2 == null)
            {
                objDoc.Add("desconto", objDesc);
                return;
            }

            objDesc.Add("data2", msgDesc2.Data.ToString("yyyy-MM-dd"));
            objDesc.Add("valor2", FormatarValor(msgDesc2.Valor));

            var msgDesc3 = msgs.Skip(2).FirstOrDefault();
            if (msgDesc3 == null)
            {
                objDoc.Add("desconto", objDesc);
                return;
            }

            objDesc.Add("data3", msgDesc3.Data.ToString("yyyy-MM-dd"));
            objDesc.Add("valor3", FormatarValor(msgDesc3.Valor));

            objDoc.Add("desconto", objDesc);
        }

        /// <summary>
        /// Takes the first fine message and the first interest message in list order. Both go into
        /// the one "multa" object, and the key is omitted only when neither exists.
        /// </summary>
        private void PreencherMultaEJuros(JsonObject objDoc, DocumentoCobranca documentoCobranca)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>()
                { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            var multa = documentoCobranca.Mensagens
                .FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa && destinoMensagenm.Contains(x.DestinoEnum));

            var juros = documentoCobranca.Mensagens
                .FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && destinoMensagenm.Contains(x.DestinoEnum));

            if (juros == null && multa == null)
                return;

            var objJuroMulta = new JsonObject();

            if (multa != null)
            {
                objJuroMulta.Add("dataMulta", multa.Data.ToString("yyyy-MM-dd"));
                // Percentages keep six decimals, so a 2% fine becomes "2.000000".
                objJuroMulta.Add("taxaMulta", FormatarValor(multa.Percentual, 6));
            }

            if (juros != null)
            {
                objJuroMulta.Add("dataJuros", juros.Data.ToString("yyyy-MM-dd"));
                objJuroMulta.Add("taxaJuros", FormatarValor(juros.Percentual, 6));
            }

            objDoc.Add("multa", objJuroMulta);
        }

        /// <summary>
        /// Payer data is uppercased and symbol-stripped, then capped by MaxLength: name and street
        /// at 40, district at 10, city at 15 and state at 2. Null optional fields stay null, except
        /// the street, which falls back to an empty string.
        /// </summary>
        private void PreencherPagador(JsonObject objDoc, DocumentoCobranca documentoCobranca)
        {
            var objPagador = new JsonObject
            {
                { "nome", documentoCobranca.Sacado.Nome?.ToUpper().RemovaSimbolos().MaxLength(40) },
                { "tipoPessoa", ObterTipoDeInscricao(documentoCobranca.Sacado.TipoDeInscricao) },
                { "numeroDocumento", documentoCobranca.Sacado.CnpjCpf.RemovaSimbolos().RemovaEspacos().PadLeft(14, '0') },
                { "email", documentoCobranca.Sacado.EnderecoDeEmail.RemovaEspacos() }
            };

            var objEndereco = new JsonObject
            {
                { "logradouro", (documentoCobranca.Sacado.Endereco?.ToUpper().RemovaSimbolos() ?? "").MaxLength(40) },
                { "bairro", documentoCobranca.Sacado.BairroDoFavorecido?.ToUpper().RemovaSimbolos().MaxLength(10) },
                { "cidade", documentoCobranca.Sacado.Cidade?.ToUpper().RemovaSimbolos().MaxLength(15) },
                { "uf", documentoCobranca.Sacado.Uf?.ToUpper().RemovaSimbolos().MaxLength(2) },
                { "cep", documentoCobranca.Sacado.Cep.RemovaSimbolos().RemovaEspacos().PadLeft(8, '0')
                    .MaxLength(8) },

            };
            objPagador.Add("endereco", objEndereco);

            objDoc.Add("pagador", objPagador);
        }

        /// <summary>
        /// Same shape and limits as the payer, but with no email. Its postal code has only symbols
        /// removed, not spaces, before padding.
        /// </summary>
        private void PreencherBeneficiario(JsonObject objDoc, DocumentoCobranca documentoCobranca)
        {
            var objBeneficiario = new JsonObject
            {
                { "nome", documentoCobranca.Cedente.Nome?.ToUpper().RemovaSimbolos().MaxLength(40) },
                { "tipoPessoa", ObterTipoDeInscricao(documentoCobranca.Cedente.TipoDeInscricao) },
                { "numeroDocumento",
                    documentoCobranca.Cedente.CnpjCpf.RemovaSimbolos().RemovaEspacos().PadLeft(14, '0') }
            };

            var objEndereco = new JsonObject
            {

                { "logradouro", (documentoCobranca.Cedente.Endereco?.ToUpper().RemovaSimbolos() ?? "").MaxLength(40) },
                { "bairro", documentoCobranca.Cedente.BairroDoFavorecido?.ToUpper().RemovaSimbolos().MaxLength(10) },
                { "cidade", documentoCobranca.Cedente.Cidade?.ToUpper().RemovaSimbolos().MaxLength(15) },
                { "uf", documentoCobranca.Cedente.Uf?.ToUpper().RemovaSimbolos().MaxLength(2) },
                { "cep",
                    documentoCobranca.Cedente.Cep.RemovaSimbolos().PadLeft(8, '0')
                        .MaxLength(8)
                },
            };
            objBeneficiario.Add("endereco", objEndereco);

            objDoc.Add("beneficiario", objBeneficiario);
        }

        /// <summary>
        /// Clears the stored token so the test always fetches a fresh one. A failure becomes an
        /// exception carrying the error text; success returns the new token in the message.
        /// </summary>
        protected override object TestarComunicacaoComunicacao()
        {
            RegistroOnlineCobranca.Token = string.Empty;
            RegistroOnlineCobranca.ValidadeToken = DateTime.MinValue;
            var erroToken = ObterEPreencherTokenSeNecessario();
            if (!string.IsNullOrEmpty(erroToken))
                throw new Exception(erroToken);

            return $"Teste de comunicação realizado com sucesso! " +
                   $"Token Gerado:[{RegistroOnlineCobranca.Token}]";
        }

        /// <summary>
        /// Results have already been written onto the documents of RegistroOnlineCobranca during
        /// processing, so the response argument is not read.
        /// </summary>
        protected override IRegistroOnlineCobranca ConverterRespostaRegistro(object response)
        {
            return RegistroOnlineCobranca;
        }
        #endregion API

        #region Nao Implementado

        /// <summary>
        /// Always throws; this API has no accreditation step.
        /// </summary>
        protected internal override object Credenciamento()
        {
            throw new Exception("API não possui credecimento!");
        }

        #endregion

        /// <summary>
        /// Sent as both the write-off indicator and the new-due-date indicator in the bodies built
        /// above.
        /// </summary>
        private const string IndicadorDeBaixaOuAlteracao = "S";
    }
}

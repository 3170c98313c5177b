/*
 * Registers and queries Pix charges on a REST API, one request per billing document. Before any
 * request, ObterEPreencherTokenSeNecessario makes sure a bearer token is cached on
 * RegistroOnlineCobranca, and PreencherDadosParaComunicacao then points the shared communicator
 * back at the registration URI. Registration builds a JSON body from the document and sends it
 * with PUT. Consultation sends it with GET. ConverteRetornoEmResposta turns each HTTP response
 * into a success or error object, and the matching Preencher method writes status, QR data,
 * payment data or error messages back onto the same DocumentoCobranca. A 401 clears the token and
 * retries the request once a new token has been fetched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BeldeLor.PixV10.Retornos;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using RestSharp;
using RestSharp.Deserializers;
using SimpleJson;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BeldeLor.PixV10
{
    public class RemessaRegistroPixBeldeLorV10 : BaseRegistroOnlineCobranca, IVisualizacaoDeJsonCobranca
    {
        /// <summary>
        /// Both collaborators are created here. ConsultarPix and RegistrarPix later cast
        /// ComunicadorWebService to RegistroOnlinePixBeldeLorComunicadorV10, so assigning a
        /// communicator of another type elsewhere would make those casts throw.
        /// </summary>
        public RemessaRegistroPixBeldeLorV10()
        {
            ComunicadorWebService = new RegistroOnlinePixBeldeLorComunicadorV10();
            RegistroOnlineCobrancaApi = new RegistroOnlinePixBeldeLorApiV10();
        }


        /// <summary>
        /// Gives the body that would be sent for one document, for display. It needs no token and
        /// no request. It handles only the registration process; any other ProcessoWebService
        /// throws the shared "no visualization" error.
        /// </summary>
        public object ObterCorpoParaVisualizacao(DocumentoCobranca documento)
        {
            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.RegistroPixCobranca:
                    return ObterJsonCorpoApi(documento);
                default:
                    throw VisualizacaoDeJson.ErroDeProcessoSemVisualizacao(ProcessoWebService, RegistroOnlineCobranca.CodigoApi);
            }
        }


        protected internal override object ProcessarNoWebService()
        {
            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.RegistroPixCobranca:
                    // The token is fetched once for the whole batch. If that fails, every document
                    // gets the same message and the list is returned without any request being
                    // made.
                    var erroToken = ObterEPreencherTokenSeNecessario();
                    if (!string.IsNullOrEmpty(erroToken))
                    {
                        RegistroOnlineCobranca.DocumentosDeCobranca.ForEach(d=>d.ErrosRegistro.Add(erroToken));
                        return RegistroOnlineCobranca.DocumentosDeCobranca;
                    }
                    var retornos = RegistroOnlineCobranca.DocumentosDeCobranca;
                    foreach (var doccobranca in retornos)
                    {
                        var objCorpo = ObterJsonCorpoApi(doccobranca);
                        // The body is kept on the document before it is sent, so it is still there
                        // for display even when the request fails.
                        doccobranca.JsonEnviadoNaApi = objCorpo?.ToString();
                        // This must come after the token call, which points WsBaseUri at the token
                        // endpoint and puts the scope in ChaveAutenticacao3. This call restores
                        // the registration URI and the third key, and it sets the per-document
                        // TxIdPix identifier.
                        PreencherDadosParaComunicacao(doccobranca);
                        RegistrarPix(objCorpo, doccobranca);
                    }

                    return retornos;
                case EnumTipoProcessoWebService.ConsultarPixCobranca:

                    erroToken = ObterEPreencherTokenSeNecessario();
                    if (!string.IsNullOrEmpty(erroToken))
                    {
                        RegistroOnlineCobranca.DocumentosDeCobranca.ForEach(d => d.ErrosRegistro.Add(erroToken));
                        return RegistroOnlineCobranca.DocumentosDeCobranca;
                    }
                    retornos = RegistroOnlineCobranca.DocumentosDeCobranca;
                    foreach (var doccobranca in retornos)
                    {
                        // The consultation builds the same body and passes it with the GET. Unlike
                        // registration, it does not store it in JsonEnviadoNaApi.
                        var objCorpo = ObterJsonCorpoApi(doccobranca);
                        PreencherDadosParaComunicacao(doccobranca);
                        ConsultarPix(objCorpo, doccobranca);
                    }

                    return retornos;

                default:
                    // Any process other than registration or consultation ends the call with this
                    // exception. It uses the enum description.
                    throw new Exception("Erro: [" + EnumExtention.GetDescription(ProcessoWebService) + "] não implementada para esse banco!");
            }
        }

        private void ConsultarPix(object objCorpo, DocumentoCobranca documentoCobranca)
        {
            var comunicador = (RegistroOnlinePixBeldeLorComunicadorV10) ComunicadorWebService;
            // The route is "cob/{TxIdPix}" plus a query pair made from the communicator's KeyApi
            // name and AplicacaoId value. For example, TxIdPix "ABC" gives
            // "cob/ABC?{KeyApi}={AplicacaoId}".
            var complemento = "cob/" + documentoCobranca.TxIdPix + "?" + comunicador.KeyApi + "=" + comunicador.AplicacaoId;
            var retorno = ((IProcessoOnlineComunicador) ComunicadorWebService).ExecutarRequisicao(Method.GET, objCorpo, complemento);
            // The raw body is stored before parsing, so the document keeps the API reply even when
            // it turns out to be an error. A null response is stored as an empty string.
            documentoCobranca.JsonRetornoApi = ((IRestResponse) retorno)?.Content ?? string.Empty;
            PreencherDadosDaRespostaConsulta(objCorpo, documentoCobranca, retorno);
        }

        private void PreencherDadosDaRespostaConsulta(object objCorpo, DocumentoCobranca documentoCobranca, object retorno)
        {
            var resposta = ConverteRetornoEmResposta(retorno);
            switch (resposta)
            {
                // A successful consultation maps the API status text to a boleto status. Only
                // Cancelado and Baixado change anything beyond StatusRegistro.
                case RetornoSucessoBeldeLorPixV10 sucesso:
                    documentoCobranca.StatusRegistro = ObterStatusRetornoPix(sucesso);
                    if (documentoCobranca.StatusRegistro == StatusDeBoletoEnum.Cancelado)
                    {
                        // A cancelled charge also records the raw API status, for example "PIX:
                        // DEVOLVIDO".
                        documentoCobranca.ErrosRegistro.Add("PIX: " + sucesso.Status);
                    }
                    if (documentoCobranca.StatusRegistro == StatusDeBoletoEnum.Baixado)
                    {
                        documentoCobranca.OcorrenciaCobranca.Banco = RegistroOnlineCobranca.BancoCodigo;
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Baixado;
                        documentoCobranca.OcorrenciaCobranca.Pagamento = true;
                        // Payment data comes only from the first entry in the Pix list. If the
                        // list is null or empty, the dates are null and the values fall back to 0.
                        documentoCobranca.OcorrenciaCobranca.DataCredito = sucesso.Pix?.FirstOrDefault()?.DataPagamento.ToString("dd/MM/yyyy");
                        documentoCobranca.OcorrenciaCobranca.DataOcorrencia = sucesso.Pix?.FirstOrDefault()?.DataPagamento.ToString("dd/MM/yyyy");
                        // A completed charge is reported as a payment occurrence with code "00".
                        // It copies the document's identifiers, QR code and link, so the
                        // occurrence can be processed without the document.
                        documentoCobranca.OcorrenciaCobranca.OcorrenciaCodigo = "00";
                        documentoCobranca.OcorrenciaCobranca.ValorPago = sucesso.Pix?.FirstOrDefault()?.Valor ?? default(decimal);
                        documentoCobranca.OcorrenciaCobranca.ModalidadeId = (int)documentoCobranca.ModalidadeDeBoleto;
                        documentoCobranca.OcorrenciaCobranca.NossoNumero = documentoCobranca.NossoNumero;
                        documentoCobranca.OcorrenciaCobranca.NumeroControle = documentoCobranca.NumeroControle;
                        documentoCobranca.OcorrenciaCobranca.LinkUrlPix = documentoCobranca.LinkUrlPix;
                        documentoCobranca.OcorrenciaCobranca.QrCodePix = documentoCobranca.QrCodePix;
                        documentoCobranca.OcorrenciaCobranca.TxIdPix = documentoCobranca.TxIdPix;
                        documentoCobranca.OcorrenciaCobranca.ValorCredito = sucesso.Pix?.FirstOrDefault()?.Valor ?? default(decimal);
                        documentoCobranca.OcorrenciaCobranca.NumeroDocumento = documentoCobranca.NumeroDocumento;
                        documentoCobranca.OcorrenciaCobranca.HistoricoDiario = "Liquidação PIX " + documentoCobranca.TxIdPix;
                    }

                    break;
                case RetornoErroBeldeLorPixV10 erro:
                    if (erro.ErroToken)
                    {
                        // Clearing the token and setting its validity to MinValue forces
                        // ObterEPreencherTokenSeNecessario to request a new one instead of
                        // returning the cached token.
                        RegistroOnlineCobranca.Token = string.Empty;
                        RegistroOnlineCobranca.ValidadeToken = DateTime.MinValue;
                        var erroToken = ObterEPreencherTokenSeNecessario();
                        if (string.IsNullOrEmpty(erroToken))
                        {
                            PreencherDadosParaComunicacao(documentoCobranca);
                            // The consultation is repeated recursively with the new token.
                            // PreencherDadosParaComunicacao runs first because the token request
                            // changed the communicator's URI and third key.
                            ConsultarPix(objCorpo, documentoCobranca);
                        }
                        else
                        {
                            // Errors during consultation leave the boleto status as NaoAlterar
                            // instead of rejecting it, because the charge may still exist.
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                            documentoCobranca.ErrosRegistro.Add(erroToken);
                        }
                    }
                    else if (erro.Erros.Any())
                    {
                        erro.Erros.ForEach(e =>
                        {
                            var mensagem = e.Codigo + " - " + e.Mensagem;
                            // Each error in the list adds its own "code - message" line. The
                            // status is set to NaoAlterar on every pass.
                            documentoCobranca.ErrosRegistro.Add(mensagem); documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                        });
                    }
                    else
                    {
                        // This handles an error object without a detail list. Its code is the HTTP
                        // status written by ConverteRetornoEmResposta. For example, a 403 with
                        // message "x" and parameter "y" gives "403 - x[y]".
                        var mensagem = erro.codigo + " - " + erro.mensagem + "[" + erro.parametro + "]";
                        documentoCobranca.ErrosRegistro.Add(mensagem);
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                    }

                    break;
            }
        }

        /// <summary>
        /// The API status strings are mapped exactly. ATIVA and EM_PROCESSAMENTO become Confirmado,
        /// CONCLUIDA becomes Baixado, the two removals plus DEVOLVIDO and NAO_REALIZADO become
        /// Cancelado, and any other text, including null, becomes NaoAlterar.
        /// </summary>
        private StatusDeBoletoEnum ObterStatusRetornoPix(RetornoSucessoBeldeLorPixV10 sucesso)
        {
            switch (sucesso.Status)
            {
                case "ATIVA":
                    return StatusDeBoletoEnum.Confirmado;
                case "CONCLUIDA":
                    return StatusDeBoletoEnum.Baixado;
                case "EM_PROCESSAMENTO":
                    return StatusDeBoletoEnum.Confirmado;
                case "REMOVIDA_PELO_USUARIO_RECEBEDOR":
                case "REMOVIDA_PELO_PSP":
                case "DEVOLVIDO":
                case "NAO_REALIZADO":
                    return StatusDeBoletoEnum.Cancelado;
                default:
                    return StatusDeBoletoEnum.NaoAlterar;
            }
        }

        /// <summary>
        /// Every status code produces a result. 200 and 201 are deserialized as success. Every
        /// other code produces an error object whose codigo is overwritten with the numeric status,
        /// even if the body carried its own code.
        /// </summary>
        private object ConverteRetornoEmResposta(object retorno)
        {
            var restResponse = (IRestResponse) retorno;


            switch ((int) restResponse.StatusCode)
            {
                case 200:
                case 201:
                    return new JsonDeserializer().Deserialize<RetornoSucessoBeldeLorPixV10>(restResponse);
                case 400:
                case 403:
                    var retornoErroBeldeLorPixV10 = ObterRetornoErro(restResponse);
                    retornoErroBeldeLorPixV10.codigo = ((int)restResponse.StatusCode).ToString();
                    return retornoErroBeldeLorPixV10;
                // 401 is the only status that sets ErroToken. The Preencher methods use that flag
                // to discard the cached token and retry.
                case 401:
                    var retornoErroTokenBeldeLorPixV10 = ObterRetornoErro(restResponse);
                    retornoErroTokenBeldeLorPixV10.ErroToken = true;
                    retornoErroTokenBeldeLorPixV10.codigo = ((int)restResponse.StatusCode).ToString();
                    return retornoErroTokenBeldeLorPixV10;
                default:
                    var retorno2 = ObterRetornoErro(restResponse);
                    retorno2.codigo = ((int)restResponse.StatusCode).ToString();
                    return retorno2;
            }
        }


        /// <summary>
        /// Clears the cached token so the test always performs a real token request. On success it
        /// returns a message containing the new token; otherwise it returns the error text.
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

        private void RegistrarPix(object objCorpo, DocumentoCobranca documentoCobranca)
        {

            var comunicador = (RegistroOnlinePixBeldeLorComunicadorV10)ComunicadorWebService;
            // Registration uses the "cobqrcode/{TxIdPix}" route with PUT. The query pair is built
            // the same way as in the consultation.
            var complemento = "cobqrcode/" + documentoCobranca.TxIdPix + "?" + comunicador.KeyApi + "=" + comunicador.AplicacaoId;
            var retorno = ((IProcessoOnlineComunicador)ComunicadorWebService).ExecutarRequisicao(Method.PUT, objCorpo, complemento);
            documentoCobranca.JsonRetornoApi = ((IRestResponse)retorno)?.Content ?? string.Empty;
            // The response is stored and converted here, before the status logic, so the retry
            // inside PreencherDadosDaResposta reuses this method from the start.
            var resposta = ConverteRetornoEmResposta(retorno);
            PreencherDadosDaResposta(objCorpo, documentoCobranca, resposta);
        }

        private void PreencherDadosDaResposta(object objCorpo, DocumentoCobranca documentoCobranca, object resposta)
        {
            // Error codes in this list keep the boleto status as NaoAlterar instead of Rejeitado.
            // Their message uses the API's own text, not the table description.
            List<string> codigosParaNaoAtualizarStatusBoleto = new List<string>()
                {
                    "4432632.1"
                }
                ;

            switch (resposta)
            {
                case RetornoSucessoBeldeLorPixV10 sucesso:
                    // A successful registration marks the document Confirmado and stores the QR
                    // code text and the location link returned by the API.
                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Confirmado;
                    documentoCobranca.QrCodePix = sucesso.TextoImagemQRcode;
                    documentoCobranca.LinkUrlPix = sucesso.Location;
                    return;
                case RetornoErroBeldeLorPixV10 erro:
                    if (erro.ErroToken)
                    {
                        RegistroOnlineCobranca.Token = string.Empty;
                        RegistroOnlineCobranca.ValidadeToken = DateTime.MinValue;
                        var erroToken = ObterEPreencherTokenSeNecessario();
                        if (string.IsNullOrEmpty(erroToken))
                        {
                            PreencherDadosParaComunicacao(documentoCobranca);
                            RegistrarPix(objCorpo, documentoCobranca);
                        }
                        else
                        {
                            // If the new token cannot be obtained, registration counts as
                            // rejected, unlike the consultation, which uses NaoAlterar.
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Rejeitado;
                            documentoCobranca.ErrosRegistro.Add(erroToken);
                        }
                    }
                    else if (erro.Erros.Any())
                    {
                        erro.Erros.ForEach(e =>
                        {
                            // A code found in the local table replaces the API message with the
                            // table's key and description. An unknown code, which gives a null
                            // Key, falls back to "code - message".
                            var descricaoErro = TabelasRegistroOnlinePixBeldeLorV10.ObterErroPorCodigo(e.Codigo);
                            var mensagem = descricaoErro.Key != null
                                ? descricaoErro.Key + " - " + descricaoErro.Value
                                : e.Codigo + " - " + e.Mensagem;
                            // Status is set again for each error in the list, so the last error
                            // decides the result. For example, [other code, listed code] ends as
                            // NaoAlterar, and [listed code, other code] ends as Rejeitado.
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Rejeitado;
                            if (codigosParaNaoAtualizarStatusBoleto.Contains(e.Codigo))
                            {
                                mensagem = e.Codigo + " - " + e.Mensagem;
                                documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                            }
                            documentoCobranca.ErrosRegistro.Add(mensagem);
                        });
                    }
                    else
                    {
                        // Without a detail list, the lookup uses the HTTP status code placed in
                        // codigo, so the table is consulted with values such as "400".
                        var descricaoErro = TabelasRegistroOnlinePixBeldeLorV10.ObterErroPorCodigo(erro.codigo);
                        var mensagem = descricaoErro.Key != null ? descricaoErro.Key + " - " + descricaoErro.Value : erro.codigo + " - " + erro.mensagem + "[" + erro.parametro + "]";
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Rejeitado;
                        if (codigosParaNaoAtualizarStatusBoleto.Contains(erro.codigo))
                        {
                            mensagem = erro.codigo + " - " + erro.mensagem;
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                        }
                        documentoCobranca.ErrosRegistro.Add(mensagem);
                    }
                    return;
                default:
                    // This is only reached if the response is neither a success nor an error
                    // object. The document is then left unchanged.
                    return;
            }
        }

        /// <summary>
        /// Copies the registration endpoint, credentials, token and environment onto the shared
        /// communicator, and sets the document's TxIdPix as the request identifier. It runs before
        /// every request and before every retry.
        /// </summary>
        private void PreencherDadosParaComunicacao(DocumentoCobranca documentoCobranca)
        {
            ComunicadorWebService.Token = RegistroOnlineCobranca.Token;
            ComunicadorWebService.WsBaseUri = RegistroOnlineCobranca.WsUriRegistro;
            ComunicadorWebService.ChaveAutenticacao1 = RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = RegistroOnlineCobranca.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = RegistroOnlineCobranca.ChaveAutenticacao3;
            ComunicadorWebService.TipoDeAmbiente = RegistroOnlineCobranca.TipoDeAmbiente;
            (ComunicadorWebService as IProcessoOnlineComunicador).Identificador = documentoCobranca.TxIdPix;
        }

        private string ObterEPreencherTokenSeNecessario()
        {
            // A cached token is reused only while it is non-empty and its validity is still in the
            // future. Returning null means a usable token is in place.
            if (!string.IsNullOrEmpty(RegistroOnlineCobranca.Token) && RegistroOnlineCobranca.ValidadeToken > DateTime.Now)
                return null;
            var escopo = "cob.read cob.write pix.read pix.write";
            ComunicadorWebService.WsBaseUri = RegistroOnlineCobranca.WsUriToken;
            ComunicadorWebService.ChaveAutenticacao1 = RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = RegistroOnlineCobranca.ChaveAutenticacao2;
            // During the token request, the third key carries the OAuth scope string instead of
            // the configured ChaveAutenticacao3. That is why the communicator must be refilled
            // afterwards.
            ComunicadorWebService.ChaveAutenticacao3 = escopo;
            ComunicadorWebService.TipoDeAmbiente = RegistroOnlineCobranca.TipoDeAmbiente;


            object resposta = (ComunicadorWebService as IProcessoOnlineComunicador).ObterToken(null);
            var tipo = resposta.GetType();
            // Any reply that is not a TokenBeldeLorPixV10 is treated as an error object. Its code
            // is looked up in the same table used for registration errors.
            if (tipo != typeof(TokenBeldeLorPixV10))
            {
                var erroToken = (RetornoErroBeldeLorPixV10) resposta;
                var descricaoErro = TabelasRegistroOnlinePixBeldeLorV10.ObterErroPorCodigo(erroToken.codigo);
                var mensagem = descricaoErro.Key != null ? descricaoErro.Key + " - " + descricaoErro.Value : erroToken.codigo + " - " + erroToken.mensagem + " [" + erroToken.parametro + "]";
                return mensagem;
            }

            var tokenApi = (TokenBeldeLorPixV10) resposta;
            // The stored token includes its type. For example, token_type "Bearer" and
            // access_token "abc" give "Bearer abc". An expires_in of 3600 makes it valid for one
            // hour from now.
            RegistroOnlineCobranca.Token = tokenApi.token_type + " " + tokenApi.access_token;
            RegistroOnlineCobranca.ValidadeToken = DateTime.Now.AddSeconds(tokenApi.expires_in);
            return null;
        }

        private object ObterJsonCorpoApi(DocumentoCobranca documentoCobranca)
        {
            var objCorpo = new JsonObject();
            PreencherCalendario(objCorpo, documentoCobranca);
            // The body's txid is taken from NossoNumero, while the request route uses TxIdPix.
            objCorpo.Add("txid",documentoCobranca.NossoNumero);
            PreencherPagador(objCorpo, documentoCobranca);
            PreencherValor(objCorpo, documentoCobranca);
            objCorpo.Add("chave",documentoCobranca.ChavePix);
            if (!string.IsNullOrEmpty(documentoCobranca.Demonstrativo))
            {
                // Free text is flattened for the API. Tags are removed, "\n" becomes a space, "\r"
                // is dropped, remaining line breaks are removed and the result is cut to 140
                // characters. It is omitted entirely when Demonstrativo is null or empty.
                objCorpo.Add("solicitacaoPagador", 
                    documentoCobranca.Demonstrativo.RemoverTagHtml().Replace("\n"," ")
                    .Replace("\r","")
                    .RemovaQuebraDeLinha().MaxLength(140));
            }
            
            return objCorpo;
        }

        private void PreencherValor(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            var valor = new JsonObject
            {
                {"original", Math.Round(documentoCobranca.ValorDocumento,2).ToString().Replace(",", ".")},
            };

            

            objCorpo.Add("valor", valor);
        }

        private void PreencherCalendario(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            // Expiration is sent in seconds.
            var expiracao = ObterTempoDeExpiracaoDoQRCode();

            var calendario = new JsonObject
            {
                {"expiracao", expiracao}
            };
            objCorpo.Add("calendario", calendario);
        }

        private int ObterTempoDeExpiracaoDoQRCode()
        {
            // The default of 86400 seconds is one day. It is used when the parameter is missing or
            // blank, or when its value does not parse as an int.
            const int tempoPadrao = 86400;
            var tempo = RegistroOnlineCobranca.ParametrosApi
                            .FirstOrDefault(x => x.Nome == "Validade_Em_Minutos_QRcode")
                            ?.Valor;
            
            if (string.IsNullOrWhiteSpace(tempo))
                return tempoPadrao;
            if(int.TryParse(tempo.SomenteNumeros(), out var tempoEmMinutos))
                return tempoEmMinutos * 60;
            return tempoPadrao;
        }

        private void PreencherPagador(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            // Any inscription type other than Cpf is sent under the "cnpj" key. The value is the
            // document number with symbols removed.
            var cpfCnpj = documentoCobranca.Sacado.TipoDeInscricao == Bancos.EnumTipoDeInscricaoGenerico.Cpf ? "cpf" : "cnpj";
            var pagador = new JsonObject
            {
                { cpfCnpj??"" , ObterInscricaoPagador(documentoCobranca)},
                {"nome", documentoCobranca.Sacado.Nome?.EmMaiusculo().RemovaSimbolos().MaxLength(200)},
                {"logradouro", ObterEnderecoSacado(documentoCobranca)},
                {"cidade", documentoCobranca.Sacado.Cidade.RemoverAcentos().RemovaSimbolos().EmMaiusculo()},
                {"cep", documentoCobranca.Sacado.Cep.RemovaSimbolos()},
                {"uf", documentoCobranca.Sacado.Uf.RemovaSimbolos().EmMaiusculo()}
            };


            objCorpo.Add("devedor", pagador);
        }

        private string ObterEnderecoSacado(DocumentoCobranca documento)
        {
            // The address is joined as "type street, number - complement" with accents removed,
            // and only the outer spaces are trimmed. For example: "Rua Sol, 10 - Casa 2".
            return (documento.Sacado.TipoDeEndereco.RemoverAcentos() + " "
                                                                     + documento.Sacado.Endereco.RemoverAcentos() +
                                                                     ", "
                                                                     + documento.Sacado.NumeroDoEndereco.RemoverAcentos() +
                                                                     " - " +
                                                                     documento.Sacado.ComplementoDoEndereco
                                                                         .RemoverAcentos()).Trim();
        }

        private static string ObterInscricaoPagador(DocumentoCobranca documentoCobranca)
        {
            return documentoCobranca.Sacado.CnpjCpf.RemovaSimbolos();
        }

        /// <summary>
        /// Nothing is converted here. The documents were already updated in place during
        /// processing, so the same registration object is returned.
        /// </summary>
        protected override IRegistroOnlineCobranca ConverterRespostaRegistro(object resposta)
        {
             return RegistroOnlineCobranca;
        }

        protected internal override dynamic Credenciamento()
        {
            // This API has no credentialing step, so this call always throws.
            throw new Exception("API não possuir credecimento!");
        }

        internal static RetornoErroBeldeLorPixV10 ObterRetornoErro(IRestResponse restResponse)
        {
            var retorno = new RetornoErroBeldeLorPixV10();

            // When the body is empty there is nothing to deserialize. The code becomes the numeric
            // HTTP status and the message becomes RestSharp's transport error text.
            if (!string.IsNullOrEmpty(restResponse.Content))
                retorno = new JsonDeserializer().Deserialize<RetornoErroBeldeLorPixV10>(restResponse);
            else
            {
                retorno.codigo = restResponse.StatusCode.To<int>().ToString();
                retorno.mensagem = restResponse.ErrorMessage;
            }

            return retorno;
        }
    }
}

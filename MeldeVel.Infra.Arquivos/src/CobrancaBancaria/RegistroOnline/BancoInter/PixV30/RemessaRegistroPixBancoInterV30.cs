/*
 * Registers, queries and cancels Banco Inter charges (boleto with Pix) through a REST API, one
 * document at a time, for whichever operation ProcessoWebService selects. Every operation first
 * makes sure a token is cached on RegistroOnlineCobranca with an expiry time. Before each request,
 * the connection data is copied into the shared ComunicadorWebService, because the token fetch and
 * each document leave different values in it. Registration builds a JSON body with payer,
 * discount, fine and interest blocks, posts it, then waits a second and queries the new charge to
 * fill in the Pix, barcode line and occurrence data. Responses are mapped by HTTP status to
 * success or error objects, and errors end up in the document's ErrosRegistro along with a
 * StatusRegistro.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoInter.PixV30.Retornos;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using RestSharp;
using RestSharp.Deserializers;
using SimpleJson;
using Newtonsoft.Json;


namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoInter.PixV30
{
    /// <summary>
    /// Overrides the online-billing base hooks; every request made here goes through the V30
    /// communicator that the constructor creates.
    /// </summary>
    public class RemessaRegistroPixBancoInterV30 : BaseRegistroOnlineCobranca
    {
        /// <summary>
        /// Scope sent with the token request through ChaveAutenticacao3.
        /// PreencherDadosParaComunicacao later overwrites that key with the account number, so the
        /// token must be fetched before the per-document data is filled.
        /// </summary>
        private const string ScopeToken = "boleto-cobranca.read boleto-cobranca.write";

        /// <summary>
        /// Limits the cancel retry after a token error to one nested attempt. It is cleared in a
        /// finally block so the next document can retry again.
        /// </summary>
        private bool _cancelamentoReenviado;

        public RemessaRegistroPixBancoInterV30()
        {
            ComunicadorWebService = new RegistroOnlinePixBancoInterComunicadorV30();
            RegistroOnlineCobrancaApi = new RegistroOnlinePixBancoInterApiV30();
        }

        /// <summary>
        /// Each branch fetches or reuses the token first. If that fails, every document receives
        /// the same error text and the list is returned without any request being sent. Otherwise
        /// the documents are mutated in place and the same list instance is returned.
        /// </summary>
        protected internal override object ProcessarNoWebService()
        {
            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.RegistroBoleto:
                    //TOKEN
                    var erroToken = ObterEPreencherTokenSeNecessario();
                    if (!string.IsNullOrEmpty(erroToken))
                    {
                        RegistroOnlineCobranca.DocumentosDeCobranca.ForEach(d => d.ErrosRegistro.Add(erroToken));
                        return RegistroOnlineCobranca.DocumentosDeCobranca;
                    }
                    var listaDocumentoCobrancaGer = RegistroOnlineCobranca.DocumentosDeCobranca;
                    foreach (var documentoCobranca in listaDocumentoCobrancaGer)
                    {
                        // The body is built before the communicator is filled. JsonEnviadoNaApi
                        // keeps the text of exactly what is posted.
                        var oBody = ObterJsonCorpoApi(documentoCobranca);
                        documentoCobranca.JsonEnviadoNaApi = oBody.ToString();
                        // Runs for every document because ChaveAutenticacao3 and Identificador
                        // depend on the document's account and TxIdPix.
                        PreencherDadosParaComunicacao(documentoCobranca);

                        RegistrarBoleto(oBody, documentoCobranca);
                    }

                    return listaDocumentoCobrancaGer;
                    
                case EnumTipoProcessoWebService.ConsultarBoleto:
                    //TOKEN
                    var erroTokenConsulta = ObterEPreencherTokenSeNecessario();
                    if (!string.IsNullOrEmpty(erroTokenConsulta))
                    {
                        RegistroOnlineCobranca.DocumentosDeCobranca.ForEach(d => d.ErrosRegistro.Add(erroTokenConsulta));
                        return RegistroOnlineCobranca.DocumentosDeCobranca;
                    }
                    var listaDocumentoCobrancaCons = RegistroOnlineCobranca.DocumentosDeCobranca;
                    foreach (var documentoCobranca in RegistroOnlineCobranca.DocumentosDeCobranca)
                    {
                        // A query sends no body; this placeholder only satisfies the shared
                        // signature.
                        var oBody = new object();
                        PreencherDadosParaComunicacao(documentoCobranca);

                        ConsultarBoleto(oBody, documentoCobranca);
                    }

                    return listaDocumentoCobrancaCons;


                case EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca:
                    //TOKEN
                    var erroTokenBaixa = ObterEPreencherTokenSeNecessario();
                    if (!string.IsNullOrEmpty(erroTokenBaixa))
                    {
                        RegistroOnlineCobranca.DocumentosDeCobranca.ForEach(d => d.ErrosRegistro.Add(erroTokenBaixa));
                        return RegistroOnlineCobranca.DocumentosDeCobranca;
                    }
                    var listaDocumentoCobrancaBaixa = RegistroOnlineCobranca.DocumentosDeCobranca;
                    foreach (var documentoCobranca in listaDocumentoCobrancaBaixa)
                    {
                        PreencherDadosParaComunicacao(documentoCobranca);
                        // The cancel body is the same for every document; only the path changes,
                        // through ChaveBoletoApi.
                        var oBody = ObterJsonCorpoCancelamentoApi(documentoCobranca);
                        documentoCobranca.JsonEnviadoNaApi = oBody.ToString();
                        CancelarBoleto(oBody, documentoCobranca);
                    }

                    return listaDocumentoCobrancaBaixa;

                default:
                    // Any other process, including ones handled by the base elsewhere, is rejected
                    // here with its enum description in the message.
                    throw new Exception("Erro: [" + ProcessoWebService.GetDescription() + "] não implementada para esse banco!");
            }
        }

        /// <summary>
        /// GETs base URI + "/" + ChaveBoletoApi, the request code saved by registration. For
        /// example, "abc" gives the path "/abc". The raw content is stored even for error
        /// responses, and a null response is stored as an empty string.
        /// </summary>
        private void ConsultarBoleto(object objCorpo, DocumentoCobranca documentoCobranca)
        {
            var path = "/" + documentoCobranca.ChaveBoletoApi;
            
            var retorno = ComunicadorWebService.ExecutarRequisicao(Method.GET, new object(), path);
            
            var content = ((IRestResponse) retorno)?.Content ?? string.Empty;
            documentoCobranca.JsonRetornoApi = content;
            
            // The empty body is passed along only to match the other response handlers.
            PreencherDadosDaRespostaConsulta(objCorpo, documentoCobranca, retorno);
        }
        /// <summary>
        /// Passes ehConsulta = true because this also runs right after a registration, while
        /// ProcessoWebService is still RegistroBoleto. Without the flag, the body would be
        /// deserialized as a registration result and match no case here.
        /// </summary>
        private void PreencherDadosDaRespostaConsulta(object objCorpo, DocumentoCobranca documentoCobranca, object retorno)
        {
            var conteudo = ObterContentApi(retorno);

            var oResposta = ConverteRetornoEmResposta(retorno, true);

            switch (oResposta)
            {
                #region SUCESSO

                case RetornoSucessoConsultaBancoInterV30 sucesso:
                    // Unknown situations map to NaoAlterar. A cancelled charge also records the
                    // bank's situation text as an error so the caller can see it.
                    documentoCobranca.StatusRegistro = ObterStatusRetornoBoleto(sucesso.cobranca.situacao);
                    
                    if (documentoCobranca.StatusRegistro == StatusDeBoletoEnum.Cancelado) {
                        documentoCobranca.ErrosRegistro.Add("Boleto: " + sucesso.cobranca.situacao);
                    }
                    // Only the first discount returned by the bank is used.
                    var desconto = sucesso.cobranca.descontos.FirstOrDefault();
                    documentoCobranca.TxIdPix = sucesso.pix.txid;
                    documentoCobranca.LinkUrlPix = sucesso.pix.pixCopiaECola;
                    // Both the link and the QR code fields receive the same copy-and-paste Pix
                    // string.
                    documentoCobranca.QrCodePix = sucesso.pix.pixCopiaECola;
                    // Leading zeros are stripped, so "00012345" becomes "12345".
                    documentoCobranca.NossoNumero = sucesso.boleto.nossoNumero.TrimStart('0');
                    
                    documentoCobranca.OcorrenciaCobranca.Banco = RegistroOnlineCobranca.BancoCodigo;
                    documentoCobranca.OcorrenciaCobranca.Pagamento = true;
                    // The bank's yyyy-MM-dd dates have their hyphens removed before the shared
                    // extensions parse and re-format them. DataCredito is taken from the due date,
                    // not a payment date.
                    documentoCobranca.OcorrenciaCobranca.DataCredito = sucesso.cobranca.dataVencimento.Replace("-", "").ConverteStringParaData().ConverteDataParaString();
                    documentoCobranca.OcorrenciaCobranca.DataOcorrencia = sucesso.cobranca.dataSituacao.Replace("-", "").ConverteStringParaData().ConverteDataParaString();
                    // Every successful query produces an occurrence with code "00" and Pagamento =
                    // true, whatever the situation.
                    documentoCobranca.OcorrenciaCobranca.OcorrenciaCodigo = "00";
                    
                    // The total received is converted with To<decimal>, while the nominal value is
                    // assigned as it arrives.
                    documentoCobranca.OcorrenciaCobranca.ValorPago = sucesso.cobranca.valorTotalRecebido.To<decimal>();
                    documentoCobranca.OcorrenciaCobranca.ValorCredito = sucesso.cobranca.valorNominal;

                    documentoCobranca.OcorrenciaCobranca.ModalidadeId = (int) documentoCobranca.ModalidadeDeBoleto;
                    documentoCobranca.OcorrenciaCobranca.NossoNumero = documentoCobranca.NossoNumero;
                    documentoCobranca.OcorrenciaCobranca.NumeroControle = documentoCobranca.NumeroControle;
                    documentoCobranca.OcorrenciaCobranca.LinkUrlPix = documentoCobranca.LinkUrlPix;
                    documentoCobranca.OcorrenciaCobranca.QrCodePix = documentoCobranca.QrCodePix;
                    documentoCobranca.OcorrenciaCobranca.TxIdPix = documentoCobranca.TxIdPix;
                    documentoCobranca.OcorrenciaCobranca.NumeroDocumento = documentoCobranca.NumeroDocumento;
                    documentoCobranca.LinhaDigitavel = sucesso.boleto.linhaDigitavel;
                    
                    // A nonzero fixed value wins, and otherwise the rate is used. For example,
                    // valor 0 and taxa 2.5 store 2.5. Mora and multa below follow the same rule.
                    if (desconto != null) documentoCobranca.OcorrenciaCobranca.ValorDesconto = desconto.valor != 0 ? desconto.valor : desconto.taxa;
                    
                    if (sucesso.cobranca.mora != null) documentoCobranca.OcorrenciaCobranca.ValorJurosPago = sucesso.cobranca.mora.valor != 0 ? sucesso.cobranca.mora.valor : sucesso.cobranca.mora.taxa;
                    
                    if (sucesso.cobranca.multa != null) documentoCobranca.OcorrenciaCobranca.ValorMultaPaga = sucesso.cobranca.multa.valor != 0 ? sucesso.cobranca.multa.valor : sucesso.cobranca.multa.taxa;
                    
                    documentoCobranca.OcorrenciaCobranca.HistoricoDiario = "CR Boleto API " + documentoCobranca.NossoNumero;
                    break;

                #endregion

                #region ERRO 

                // The document's status is left unchanged; the error reads "status - detail", with
                // the numeric HTTP code set by ConverteRetornoEmResposta.
                case RetornoErroBancoInterPixV30 erroInstrucao:
                    var mensagem = erroInstrucao.status + " - " + erroInstrucao.detail;
                    
                    documentoCobranca.ErrosRegistro.Add(mensagem);
                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                    break;

                    #endregion
            }
        }

        /// <summary>
        /// Maps the bank's situation text to the local status. Paid maps to Baixado; open, marked
        /// as paid and overdue map to Confirmado; expired maps to AguardandoCancelamento. Anything
        /// not listed maps to NaoAlterar.
        /// </summary>
        private StatusDeBoletoEnum ObterStatusRetornoBoleto(string situacao)
        {
            switch (situacao)
            {
                case "RECEBIDO":
                    return StatusDeBoletoEnum.Baixado;
                case "A_RECEBER":
                case "MARCADO_RECEBIDO":
                case "ATRASADO":
                    return StatusDeBoletoEnum.Confirmado;
                case "CANCELADO":
                    return StatusDeBoletoEnum.Cancelado;
                case "EXPIRADO":
                    return StatusDeBoletoEnum.AguardandoCancelamento;
                case "FALHA_EMISSAO":
                    return StatusDeBoletoEnum.Rejeitado;
                case "EM_PROCESSAMENTO":
                    return StatusDeBoletoEnum.Remessa;
                default:
                    return StatusDeBoletoEnum.NaoAlterar;
            }
        }

        /// <summary>
        /// POSTs the body to the base URI itself, with an empty path. The raw content is saved
        /// before the response is interpreted.
        /// </summary>
        private void RegistrarBoleto(object objCorpo, DocumentoCobranca documentoCobranca)
        {
            var path = "";
            var retorno = ComunicadorWebService.ExecutarRequisicao(Method.POST, objCorpo, path);
            var content = ((IRestResponse) retorno)?.Content ?? string.Empty;
            documentoCobranca.JsonRetornoApi = content;
            PreencherDadosDaResposta(objCorpo, documentoCobranca, retorno);
        }

        /// <summary>
        /// Switches on the numeric HTTP status. Codes 200 to 202 are deserialized according to the
        /// current process; a successful cancel returns a plain object, which
        /// PreencherDadosDaRespostaAlteracao treats as success. Every other code becomes an error
        /// object whose status is the numeric code, for example "403". Only 401 also sets
        /// ErroToken.
        /// </summary>
        private object ConverteRetornoEmResposta(object retorno, bool ehConsulta = false)
        {
            var response = (IRestResponse) retorno;
            switch ((int) response.StatusCode)
            {
                case 200:
                case 201:
                case 202:
                    switch (ProcessoWebService)
                    {
                        case EnumTipoProcessoWebService.ConsultarBoleto:
                            var desBoleto = new JsonDeserializer();
                            var rconsultaSucesso = desBoleto.Deserialize<RetornoSucessoConsultaBancoInterV30>(response);
                            return rconsultaSucesso;
                        case EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca:
                            return new object();
                        case EnumTipoProcessoWebService.RegistroBoleto:
                            // The query that follows a registration arrives here while the process
                            // is still RegistroBoleto, so the flag selects the query result type.
                            if (ehConsulta) {
                                var desBoletoConsulta = new JsonDeserializer();
                                var rconsultaSucessoTmp = desBoletoConsulta.Deserialize<RetornoSucessoConsultaBancoInterV30>(response);
                                return rconsultaSucessoTmp;
                            }
                            var desBoletoRegistro = new JsonDeserializer();
                            var rregistroSucesso = desBoletoRegistro.Deserialize<RetornoSucessoRegistroBancoInterV30>(response);
                            return rregistroSucesso;
                        default:
                            throw ExcessaoSeNecessarioParaProcessoNaoConfiguradoParaAlteracao();
                    }

                case 400: //Campo de entrada incorreto ou faltando, código de erro HTTP 400
                case 403:
                    var r400 = ConverterRetornoErro(response);
                    r400.status = ((int) response.StatusCode).ToString();
                    return r400;
                case 401: //401 erro em geração de token
                    var r401 = ConverterRetornoErro(response);
                    r401.ErroToken = true;
                    r401.status = ((int) response.StatusCode).ToString();
                    return r401;
                default:
                    var rdef = ConverterRetornoErro(response);
                    rdef.status = ((int) response.StatusCode).ToString();
                    return rdef;
            }
        }

        /// <summary>
        /// Returns the exception instead of throwing it so callers can write "throw" and keep the
        /// switch flow explicit.
        /// </summary>
        private Exception ExcessaoSeNecessarioParaProcessoNaoConfiguradoParaAlteracao()
        {
            return new Exception("Processo [" + ProcessoWebService.GetDescription() + "] não implementado para alteraçao de cobrança nesse banco/Layout");
        }
        
        /// <summary>
        /// POSTs to "/{ChaveBoletoApi}/cancelar". It can be re-entered once from
        /// PreencherDadosDaRespostaAlteracao after a token error.
        /// </summary>
        private void CancelarBoleto(object objCorpo, DocumentoCobranca documentoCobranca)
        {
            var path = "/" + documentoCobranca.ChaveBoletoApi + "/cancelar";
            var retorno = ComunicadorWebService.ExecutarRequisicao(Method.POST, objCorpo, path);
            var content = ((IRestResponse) retorno)?.Content ?? string.Empty;
            documentoCobranca.JsonRetornoApi = content;
            PreencherDadosDaRespostaAlteracao(objCorpo, documentoCobranca, retorno);
        }

        /// <summary>
        /// Although default is written first, C# takes it only when no case matches, so error
        /// objects still reach the RetornoErroBancoInterPixV30 case. Any non-error result counts as
        /// a successful cancel.
        /// </summary>
        private void PreencherDadosDaRespostaAlteracao(object objCorpo, DocumentoCobranca documentoCobranca, object retorno)
        {
            var conteudo = ObterContentApi(retorno);
            var oResposta = ConverteRetornoEmResposta(retorno);
            switch (oResposta)
            {
                #region SUCESSO


                default:
                    switch (ProcessoWebService)
                    {
                        case EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca:
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Cancelado;
                            // The confirmation is written into ErrosRegistro, so a cancelled
                            // document also carries this message.
                            documentoCobranca.ErrosRegistro.Add("Cobrança baixada/cancelada no Banco pelo processo " + ProcessoWebService.GetDescription() +
                                                                " Online por API");
                            break;
                        default:
                            throw ExcessaoSeNecessarioParaProcessoNaoConfiguradoParaAlteracao();
                    }

                    break;

                #endregion

                #region ERRO 
                case RetornoErroBancoInterPixV30 erroInstrucao:
                    // On a token error the cached token is discarded, a new token is fetched, the
                    // communication data refreshed and the cancel request sent once more.
                    if (erroInstrucao.ErroToken && !_cancelamentoReenviado)
                    {
                        // Both values are cleared because the token helper reuses a token whenever
                        // it is non-empty and not yet expired.
                        RegistroOnlineCobranca.Token = string.Empty;
                        RegistroOnlineCobranca.ValidadeToken = DateTime.MinValue;
                        var erroToken = ObterEPreencherTokenSeNecessario();
                        if (string.IsNullOrEmpty(erroToken))
                        {
                            // Needed because the token fetch pointed WsBaseUri and
                            // ChaveAutenticacao3 at the token endpoint and scope.
                            PreencherDadosParaComunicacao(documentoCobranca);
                            // Set so that a second token error in the nested call falls through to
                            // the message branches instead of retrying again.
                            _cancelamentoReenviado = true;
                            try
                            {
                                CancelarBoleto(objCorpo, documentoCobranca);
                            }
                            finally
                            {
                                _cancelamentoReenviado = false;
                            }
                        }
                        else
                        {
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                            documentoCobranca.ErrosRegistro.Add(erroToken);
                        }
                    }
                    else if (erroInstrucao.violacoes != null)
                    {
                        // Each violation adds its own "razao - propriedade" message; several
                        // violations give several entries.
                        erroInstrucao.violacoes.ForEach(erro =>
                                                                {
                                                                    var mensagem = erro.razao + " - " + erro.propriedade;
                                                                    documentoCobranca.ErrosRegistro.Add(mensagem);
                                                                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                                                                });
                    }
                    else
                    {
                        var status = erroInstrucao.status + " - " + erroInstrucao.detail;
                        documentoCobranca.ErrosRegistro.Add(status);
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                    }

                    break;

                    #endregion
            }
        }

        /// <summary>
        /// Fixed body {"motivoCancelamento":"Cancelado"}, sent for every cancellation.
        /// </summary>
        private object ObterJsonCorpoCancelamentoApi(DocumentoCobranca documentoCobranca)
        {
            var jsonDados = new JsonObject
                            {
                                { "motivoCancelamento", "Cancelado" },
                            };

            return jsonDados;
        }

        /// <summary>
        /// Clears the cached token so the test always performs a real token request. It returns a
        /// success text that includes the new token, or the error text.
        /// </summary>
        protected override object TestarComunicacaoComunicacao()
        {
            RegistroOnlineCobranca.Token = string.Empty;
            RegistroOnlineCobranca.ValidadeToken = DateTime.MinValue;
            var erroToken = ObterEPreencherTokenSeNecessario();

            return string.IsNullOrEmpty(erroToken) ? "Teste de comunicação realizado com sucesso! Token Gerado:[" + RegistroOnlineCobranca.Token + "]" : erroToken;
        }

        /// <summary>
        /// On success, the document becomes Confirmado and codigoSolicitacao is saved as
        /// ChaveBoletoApi, the key that query and cancel paths use. The follow-up query then
        /// overwrites JsonRetornoApi and may change StatusRegistro to the mapped situation.
        /// Registration errors mark the document Rejeitado, unlike query and cancel errors.
        /// </summary>
        private void PreencherDadosDaResposta(object objCorpo, DocumentoCobranca documentoCobranca, object resposta)
        {
            var conteudoRegistro = ObterContentApi(resposta);
            resposta = ConverteRetornoEmResposta(resposta);
            switch (resposta)
            {
                #region SUCESSO

                case RetornoSucessoRegistroBancoInterV30 sucesso:
                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Confirmado;
                    documentoCobranca.ChaveBoletoApi = sucesso.codigoSolicitacao;
                    Thread.Sleep(1000);  // Sleep 1 segundo
                    // Reuses the communicator state filled for this document; only the path and
                    // HTTP method change.
                    ConsultarBoleto(new object(), documentoCobranca);
                    break;

                #endregion

                #region ERRO 
                
                case RetornoErroBancoInterPixV30 erroInstrucao:
                    var mensagem = erroInstrucao.status + " - " + erroInstrucao.detail;
                    documentoCobranca.ErrosRegistro.Add(mensagem);
                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Rejeitado;
                    break;

                    #endregion
            }
        }

        /// <summary>
        /// Null-safe access to the response body, giving an empty string when there is no response.
        /// </summary>
        private string ObterContentApi(object retorno)
        {
            var conteudo = ((IRestResponse) retorno)?.Content ?? string.Empty;
            return conteudo;
        }

        /// <summary>
        /// Copies the connection settings into the shared communicator. ChaveAutenticacao3 becomes
        /// the account number plus its check digit, so "12345" and "6" give "123456". Identificador
        /// is the document's TxIdPix, which may still be empty before the first query. This must
        /// run after any token fetch, which points the communicator at the token URI.
        /// </summary>
        private void PreencherDadosParaComunicacao(DocumentoCobranca documentoCobranca)
        {
            ComunicadorWebService.Token = RegistroOnlineCobranca.Token;
            ComunicadorWebService.WsBaseUri = RegistroOnlineCobranca.WsUriRegistro;
            ComunicadorWebService.ChaveAutenticacao1 = RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = RegistroOnlineCobranca.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = documentoCobranca.ContaCorrenteCedente.NumeroDaConta + documentoCobranca.ContaCorrenteCedente.DigitoVerificadorDaConta;
            ComunicadorWebService.TipoDeAmbiente = RegistroOnlineCobranca.TipoDeAmbiente;
            ComunicadorWebService.Identificador = documentoCobranca.TxIdPix;
            ComunicadorWebService.Certificado = (X509Certificate2) RegistroOnlineCobranca.Certificado;
            ComunicadorWebService.ParametrosApi = RegistroOnlineCobranca.ParametrosApi ?? new List<IParametroApi>();

        }

        /// <summary>
        /// Returns null when a token is usable and "status - detail" when fetching fails. The token
        /// is stored as "token_type access_token", for example "Bearer xyz". Its expiry is now plus
        /// expires_in seconds, so 3600 gives one hour. After a fetch, the communicator is left
        /// configured for the token endpoint.
        /// </summary>
        private string ObterEPreencherTokenSeNecessario()
        {
            if (!string.IsNullOrEmpty(RegistroOnlineCobranca.Token) && RegistroOnlineCobranca.ValidadeToken > DateTime.Now) return null;

            ComunicadorWebService.WsBaseUri = RegistroOnlineCobranca.WsUriToken;
            ComunicadorWebService.ChaveAutenticacao1 = RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = RegistroOnlineCobranca.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = ScopeToken;
            ComunicadorWebService.TipoDeAmbiente = RegistroOnlineCobranca.TipoDeAmbiente;
            ComunicadorWebService.Certificado = (X509Certificate2) RegistroOnlineCobranca.Certificado;
            ComunicadorWebService.ParametrosApi = RegistroOnlineCobranca.ParametrosApi ?? new List<IParametroApi>();


            var oToken = ComunicadorWebService.ObterToken(null);
            
            // Any result that is not a token is cast to the error type, so only that type is
            // expected here.
            if (oToken.GetType() != typeof(TokenBancoInterPixV30))
            {
                var erroToken = (RetornoErroBancoInterPixV30) oToken;
                var erro = erroToken.status + " - " + erroToken.detail;

                return erro;
            }
            
            var token = (TokenBancoInterPixV30) oToken;
            RegistroOnlineCobranca.Token = token.token_type + " " + token.access_token;
            RegistroOnlineCobranca.ValidadeToken = DateTime.Now.AddSeconds(token.expires_in);
            
            return null;
        }

        /// <summary>
        /// The value is rounded to two decimals, so 10.456 becomes 10.46, and the due date is sent
        /// as yyyy-MM-dd. The payer, discount, fine and interest blocks are then added. A missing
        /// instruction still adds its key with null.
        /// </summary>
        private object ObterJsonCorpoApi(DocumentoCobranca documentoCobranca)
        {
            var jsonDados = new JsonObject
                            {
                                { "seuNumero", documentoCobranca.NumeroDocumento },
                                { "valorNominal", Math.Round(documentoCobranca.ValorDocumento, 2) },
                                { "dataVencimento", documentoCobranca.DataVencimento.ToString("yyyy-MM-dd") },
                                { "numDiasAgenda", documentoCobranca.DiaLimitePagamento }
                            };
            PreencherPagador(jsonDados, documentoCobranca);
            PreencherDescontos(jsonDados, documentoCobranca);
            PreencherMulta(jsonDados, documentoCobranca);
            PreencherJuros(jsonDados, documentoCobranca);

            return jsonDados;
        }

        /// <summary>
        /// Text is trimmed to fixed lengths. Email, number, complement and city have accents
        /// removed; name and address keep them. tipoPessoa is "FISICA" only for a CPF and
        /// "JURIDICA" for any other inscription type.
        /// </summary>
        private void PreencherPagador(JsonObject objCorpo,DocumentoCobranca documentoCobranca)
        {
            var jsonSacado = new JsonObject{
                { "email", documentoCobranca.Sacado.EnderecoDeEmail.RemoverAcentos().MaxLength(50) },
                { "ddd", ObterDDD(documentoCobranca) },
                { "telefone", ObterTelefone(documentoCobranca).MaxLength(9)},
                { "numero", documentoCobranca.Sacado.NumeroDoEndereco.RemoverAcentos().MaxLength(10) },
                { "complemento", documentoCobranca.Sacado.ComplementoDoEndereco.RemoverAcentos().MaxLength(30) },
                { "cpfCnpj",documentoCobranca.Sacado.CnpjCpf.RemovaSimbolos() },
                { "tipoPessoa",documentoCobranca.Sacado.TipoDeInscricao == EnumTipoDeInscricaoGenerico.Cpf ? "FISICA" : "JURIDICA" },
                { "nome" ,documentoCobranca.Sacado.Nome.MaxLength(100) },
                { "endereco" ,documentoCobranca.Sacado.Endereco.MaxLength(100) },
                { "cidade" ,documentoCobranca.Sacado.Cidade.RemoverAcentos().RemovaSimbolos().EmMaiusculo().MaxLength(60) },
                { "uf" ,documentoCobranca.Sacado.Uf.RemovaSimbolos().EmMaiusculo() },
                { "cep" ,documentoCobranca.Sacado.Cep.RemovaSimbolos().MaxLength(8) }
            };
            objCorpo.Add("pagador",jsonSacado);
        }

        /// <summary>
        /// Takes the first non-empty field among Telefone, Telefone2 and Celular, keeps its digits
        /// and returns the first two. ObterTelefone uses the same order, so both parts come from
        /// one field. A field that is non-empty but has no digits still wins and gives an empty
        /// result.
        /// </summary>
        private string ObterDDD(DocumentoCobranca documentoCobranca)
        {
            if (!string.IsNullOrEmpty(documentoCobranca.Sacado.Telefone))
                return new string(documentoCobranca.Sacado.Telefone.RetornaSomenteNumeros().Take(2).ToArray());
            if (!string.IsNullOrEmpty(documentoCobranca.Sacado.Telefone2))
                return new string(documentoCobranca.Sacado.Telefone2.RetornaSomenteNumeros().Take(2).ToArray());
            if (!string.IsNullOrEmpty(documentoCobranca.Sacado.Celular))
                return new string(documentoCobranca.Sacado.Celular.RetornaSomenteNumeros().Take(2).ToArray());

            return string.Empty;
        }
        /// <summary>
        /// Returns the digits after the area code. For example, "(11) 98765-4321" gives
        /// "987654321", which PreencherPagador then limits to nine characters.
        /// </summary>
        private string ObterTelefone(DocumentoCobranca documentoCobranca)
        {
            if (!string.IsNullOrEmpty(documentoCobranca.Sacado.Telefone))
                return new string(documentoCobranca.Sacado.Telefone.RetornaSomenteNumeros().Skip(2).ToArray());
            if (!string.IsNullOrEmpty(documentoCobranca.Sacado.Telefone2))
                return new string(documentoCobranca.Sacado.Telefone2.RetornaSomenteNumeros().Skip(2).ToArray());
            if (!string.IsNullOrEmpty(documentoCobranca.Sacado.Celular))
                return new string(documentoCobranca.Sacado.Celular.RetornaSomenteNumeros().Skip(2).ToArray());

            return string.Empty;
        }

        /// <summary>
        /// Ignores the response and returns the current registration object unchanged, since the
        /// documents are already updated in place.
        /// </summary>
        protected override IRegistroOnlineCobranca ConverterRespostaRegistro(object resposta)
        {
            return RegistroOnlineCobranca;
        }

        /// <summary>
        /// This API has no accreditation step, so the call always throws.
        /// </summary>
        protected internal override object Credenciamento()
        {
            throw new Exception("API não possuir credecimento!");
        }

        /// <summary>
        /// Uses the first Desconto message aimed at BoletoERemessa or Remessa. Instruction code 2
        /// sends a rounded percentage as "taxa" with PERCENTUALDATAINFORMADA; any other code sends
        /// a fixed "valor" with VALORFIXODATAINFORMADA. For example, 5.556 percent is sent as 5.56.
        /// quantidadeDias is always 0.
        /// </summary>
        private void PreencherDescontos(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>
                         {
                             DestinoMensagenEnum.BoletoERemessa,
                             DestinoMensagenEnum.Remessa
                         };

            var mensagem = documentoCobranca.Mensagens.Where(x => destinoMensagenm.Contains(x.DestinoEnum) && x.TipoEnum == TipoMensagemEnum.Desconto).
                    FirstOrDefault(); //Geralmente sera apenas 1
            
            var jsDesconto = new JsonObject();

            // With no matching message, "desconto" is still sent, explicitly as null.
            if (mensagem == null){
                objCorpo.Add("desconto",null);
                return;
            }
            var percentual = mensagem.CodigoInstrucao.To<int>() == 2;
            var taxa = percentual ? mensagem.Percentual : 0;

            if (percentual)
            {    
                jsDesconto.Add("taxa", Math.Round(taxa, 2));
                jsDesconto.Add("codigo", ObterDescricaoTipoDesconto(mensagem.CodigoInstrucao.To<int>()));
                jsDesconto.Add("quantidadeDias", 0);
                objCorpo.Add("desconto",jsDesconto);

            } else {
                var valor = !percentual ? mensagem.Valor : 0;
                jsDesconto.Add("valor", Math.Round(valor, 2));
                jsDesconto.Add("codigo", ObterDescricaoTipoDesconto(mensagem.CodigoInstrucao.To<int>()));
                jsDesconto.Add("quantidadeDias", 0);
                objCorpo.Add("desconto",jsDesconto);
            }
        }

        private string ObterDescricaoTipoDesconto(int codigoInstrucao)
        {
            if (codigoInstrucao == 2) return "PERCENTUALDATAINFORMADA";
            return "VALORFIXODATAINFORMADA";
        }

        /// <summary>
        /// Builds the "multa" block the same way as discounts: code 2 sends a percentage with
        /// PERCENTUAL, and any other code sends a fixed amount with VALORFIXO. No day count is
        /// sent.
        /// </summary>
        private void PreencherMulta(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>
                         {
                             DestinoMensagenEnum.BoletoERemessa,
                             DestinoMensagenEnum.Remessa
                         };

            var mensagem = documentoCobranca.Mensagens
                                            .FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa
                                                    && destinoMensagenm.Contains(x.DestinoEnum)); //Geralmente sera apenas 1
            
            var jsonMulta = new JsonObject();

            if (mensagem == null){
                objCorpo.Add("multa",null);
                return;
            }

            var percentual = mensagem.CodigoInstrucao.To<int>() == 2;
            var taxa = percentual ? mensagem.Percentual : 0;

            if (percentual)
            {    
                jsonMulta.Add("taxa", Math.Round(taxa, 2));
                jsonMulta.Add("codigo", ObterDescricaoTipoMulta(mensagem.CodigoInstrucao.To<int>()));
                objCorpo.Add("multa",jsonMulta);

            } else {
                var valor = !percentual ? mensagem.Valor : 0;
                jsonMulta.Add("valor", Math.Round(valor, 2));
                jsonMulta.Add("codigo", ObterDescricaoTipoMulta(mensagem.CodigoInstrucao.To<int>()));
                objCorpo.Add("multa",jsonMulta);
            }
        }

        private string ObterDescricaoTipoMulta(int codeInstrucao)
        {
            if (codeInstrucao == 2) return "PERCENTUAL";
            return "VALORFIXO";
        }

        /// <summary>
        /// Builds the "mora" block. Code 2 sends a rate with TAXAMENSAL; any other code, for
        /// example 1, sends an amount with VALORDIA.
        /// </summary>
        private void PreencherJuros(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>
                         {
                             DestinoMensagenEnum.BoletoERemessa,
                             DestinoMensagenEnum.Remessa
                         };

            var mensagem = documentoCobranca.Mensagens
                                            .FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros
                                                    && destinoMensagenm.Contains(x.DestinoEnum)); //Geralmente sera apenas 1
            
            var jsonJuros = new JsonObject();

            if (mensagem == null){
                objCorpo.Add("mora",null);
                return;
            }

            var percentual = mensagem.CodigoInstrucao.To<int>() == 2;
            var taxa = percentual ? mensagem.Percentual : 0;

            if (percentual)
            {    
                jsonJuros.Add("taxa", Math.Round(taxa, 2));
                jsonJuros.Add("codigo", ObterDescricaoTipoJuros(mensagem.CodigoInstrucao.To<int>()));
                objCorpo.Add("mora",jsonJuros);

            } else {
                var valor = !percentual ? mensagem.Valor : 0;
                jsonJuros.Add("valor", Math.Round(valor, 2));
                jsonJuros.Add("codigo", ObterDescricaoTipoJuros(mensagem.CodigoInstrucao.To<int>()));
                objCorpo.Add("mora",jsonJuros);
            }
        }

        private string ObterDescricaoTipoJuros(int codigoInstrucao)
        {
            if (codigoInstrucao == 2) return "TAXAMENSAL";
            return "VALORDIA";
        }

        /// <summary>
        /// When the body contains "{", surrounding quotes and every backslash are removed before
        /// Newtonsoft deserializes it, which turns JSON that arrived as a quoted, escaped string
        /// back into plain JSON. Otherwise detail falls back from the body to the trimmed
        /// ErrorMessage, then to StatusDescription. In that case status is the enum name, such as
        /// "NotFound", which ConverteRetornoEmResposta then replaces with the number.
        /// </summary>
        internal static RetornoErroBancoInterPixV30 ConverterRetornoErro(IRestResponse restResponse)
        {
            var oRetornoErro = new RetornoErroBancoInterPixV30();
            
            if (!string.IsNullOrEmpty(restResponse.Content) && restResponse.Content.Contains("{")) {
                var content = restResponse.Content.TrimStart('\"').TrimEnd('\"').Replace("\\", "");
                
                oRetornoErro = JsonConvert.DeserializeObject<RetornoErroBancoInterPixV30>(content);
            } else {
                oRetornoErro.detail = string.IsNullOrEmpty(restResponse.Content) ? restResponse.ErrorMessage?.Trim() ?? restResponse.StatusDescription : restResponse.Content;
                oRetornoErro.status = restResponse.StatusCode.ToString();
            }

            return oRetornoErro;
        }
    }
}

/*
 * Registers, queries and cancels Pix charges with recurrence against a bank's REST API, building
 * JSON bodies and turning each HTTP reply into status, identifiers and errors on the documents of
 * a batch. ProcessarNoWebService is the entry point: it first makes sure a bearer token is valid,
 * then routes every document to a create, query or cancel path chosen by the process type and by
 * whether the document already has a RecorrenciaId. Each path copies credentials into the shared
 * communicator, sets the base URL, sends the request, and passes the RestSharp response to a
 * Preencher method for that reply. Documents are changed in place, and the same list is returned.
 */
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoItau.PixAutomaticoV10.Retornos;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using Newtonsoft.Json;
using RestSharp;
using RestSharp.Deserializers;
using SimpleJson;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using EnumExtention = MeldeVel.Infra.Tipos.Extensoes.EnumExtention;
using static MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoItau.PixAutomaticoV10.RegistroOnlinePixAutomaticoComunicadorV10;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoItau.PixAutomaticoV10
{
    /// <summary>
    /// Keeps per-batch state in the inherited communicator, which every request in a batch reuses,
    /// so each request path must set its base URL after the shared communication data has been
    /// copied in.
    /// </summary>
    public class RemessaRegistroOnlinePixAutomaticoApiV10 : BaseRegistroOnlineCobranca, IVisualizacaoDeJsonCobranca
    {
        /// <summary>
        /// Subtype sent when the due date is today; it also selects the short calendar and the
        /// short debtor block.
        /// </summary>
        private const string TipoQrCodeImediato = "IMEDIATO";
        /// <summary>
        /// Subtype for any other due date; the calendar then carries dataDeVencimento and the
        /// debtor block includes address fields.
        /// </summary>
        private const string TipoQrCodeVencimento = "VENCIMENTO";
        /// <summary>
        /// Name of the property that ConverteRetornoEmResposta fills by reflection with the cleaned
        /// JSON, so success types without it are left unchanged.
        /// </summary>
        private const string PropriedadeJsonDeRetorno = "JsonDeRetorno";
        private const string UrlRegistrarPixAutomatico = "https://recebimentos-pix.api.itau.com/qrcode-pix-automatico/v1/";
        private const string UrlCobrancaRecorrente = "https://pixautomatico-recebimentos.api.itau.com/pixautomatico/v1/";
        private const string UrlConsultaQrCode = "https://secure.gateway.api.itau/pix_recebimentos/v2";
        /// <summary>
        /// Limit on the fallback query after a "txid not found" error. Because the check is
        /// NumeroTentativa &lt;= MaximoTentativa with the counter starting at 0, a document can
        /// make up to four fallback queries (counter 0, 1, 2 and 3 pass; 4 stops).
        /// </summary>
        private const int MaximoTentativa = 3;
        /// <summary>
        /// Counts the fallback queries made after a "txid not found" reply. It is reset for each
        /// document in a query batch, so every document has its own count.
        /// </summary>
        private int NumeroTentativa;

        /// <summary>
        /// Binds this class to its own communicator and API object; every request method below goes
        /// through ComunicadorWebService.
        /// </summary>
        public RemessaRegistroOnlinePixAutomaticoApiV10()
        {
            ComunicadorWebService = new RegistroOnlinePixAutomaticoComunicadorV10();
            RegistroOnlineCobrancaApi = new RegistroOnlinePixAutomaticoApiV10();
        }

        /// <summary>
        /// Builds the same body that the send path would build, without sending it. Registration
        /// picks the Pix-with-recurrence body when RecorrenciaId is empty and the
        /// charge-on-recurrence body otherwise. Queries send no body, so they fall to the error.
        /// The Pix body puts a fresh random contrato in on each call, so a preview never matches
        /// the body that is later sent byte for byte.
        /// </summary>
        public object ObterCorpoParaVisualizacao(DocumentoCobranca documento)
        {
            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.RegistroBoleto:
                case EnumTipoProcessoWebService.RegistroPixCobranca:
                    return string.IsNullOrEmpty(documento.RecorrenciaId) ? ObterJsonCorpoApiPixRecorrencia(documento) : ObterJsonCorpoApiCobrancaRecorrencia(documento);
                case EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca:
                    return ObterJsonCorpoApiCancelamento();
                default:
                    throw VisualizacaoDeJson.ErroDeProcessoSemVisualizacao(ProcessoWebService, this.RegistroOnlineCobranca.CodigoApi);
            }
        }

        /// <summary>
        /// Every document of the batch is handled in one call and updated in place. The return
        /// value is the document list, which ConverterRespostaRegistro ignores.
        /// </summary>
        protected internal override object ProcessarNoWebService()
        {
            // Runs before any request so every document uses the same valid token; it is refreshed
            // only when empty or expired.
            var erroToken = ObterEPreencherTokenSeNecessario();

            // A token error is copied into each document and no request is sent, so the whole
            // batch fails with the same message.
            if (!string.IsNullOrEmpty(erroToken))
            {
                RegistroOnlineCobranca.DocumentosDeCobranca.ForEach(d => d.ErrosRegistro.Add(erroToken));
                return RegistroOnlineCobranca.DocumentosDeCobranca;
            }

            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.RegistroBoleto:
                case EnumTipoProcessoWebService.RegistroPixCobranca:

                    // A document without RecorrenciaId gets a new Pix QR code with its recurrence;
                    // one with RecorrenciaId gets a charge added to that existing recurrence.
                    // Errors on one document are stored on it and do not stop the loop.
                    var documentos = RegistroOnlineCobranca.DocumentosDeCobranca;
                    foreach (var documento in documentos)
                        if (string.IsNullOrEmpty(documento.RecorrenciaId))
                            CriarPixComRecorrencia(documento);
                        else
                            CriarCobrancaComRecorrencia(documento);

                    return documentos;

                case EnumTipoProcessoWebService.ConsultarBoleto:
                case EnumTipoProcessoWebService.ConsultarPixCobranca:

                    var listCobrancas = RegistroOnlineCobranca.DocumentosDeCobranca;
                    // The count is also reset for each document inside the loop, so retries used
                    // by one document do not reduce what the next document can use.
                    NumeroTentativa = 0;
                    // A document without RecorrenciaId throws and ends the whole batch, so
                    // documents after it are not queried.
                    foreach (var documento in listCobrancas)
                    {
                        if (string.IsNullOrEmpty(documento.RecorrenciaId))
                            throw new Exception($"Erro: Cobrança [{documento.NossoNumero}] não possui recorrencia cadastrada para consulta!");

                        NumeroTentativa = 0;
                        // Must run before ConsultarCobrancaRecorrente because it sets the token,
                        // credentials and Identificador (the document's TxIdPix) that the query
                        // reuses, including its fallback calls.
                        PreencherDadosParaComunicacao(documento);
                        ConsultarCobrancaRecorrente(documento);
                    }

                    return listCobrancas;

                case EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca:

                    // As in the query path, a missing RecorrenciaId throws and stops the remaining
                    // documents.
                    var listBaixa = RegistroOnlineCobranca.DocumentosDeCobranca;
                    foreach (var documento in listBaixa)
                    {
                        if (string.IsNullOrEmpty(documento.RecorrenciaId))
                            throw new Exception($"Erro: Cobrança [{documento.NossoNumero}] não possui recorrencia cadastrada para cancelamento!");

                        // The cancel body is the same fixed status object for every document; it
                        // is saved on the document before sending so the sent JSON is kept even
                        // when the call fails.
                        var jsonCorpo = ObterJsonCorpoApiCancelamento();
                        documento.JsonEnviadoNaApi = jsonCorpo.ToString();
                        // No base URL is set after this call, so cancellation goes to the
                        // configured WsUriRegistro with the cobrancas/{TxIdPix} path.
                        PreencherDadosParaComunicacao(documento);
                        CancelarPixAutomatico(jsonCorpo, documento);
                    }
                    return listBaixa;

                default:
                    throw new Exception($"Erro: [{ProcessoWebService.GetDescription()}] não implementada para esse banco!");
            }
        }

        /// <summary>
        /// With consultaPix false it reads the recurring charge (cobr/{txid}). With true it reads
        /// the due-date Pix (cobv/{txid}) on another host, and that is the fallback used after a
        /// "txid not found" error. The raw body is stored first, so the document holds something
        /// even if parsing replaces it later.
        /// </summary>
        private void ConsultarCobrancaRecorrente(DocumentoCobranca documentoCobranca, bool consultaPix = false)

        {
            ComunicadorWebService.WsBaseUri = consultaPix ?UrlConsultaQrCode: UrlCobrancaRecorrente;
            var resourceUrl = consultaPix ? $"cobv/{documentoCobranca.TxIdPix}" : $"cobr/{documentoCobranca.TxIdPix}";
            var response = ComunicadorWebService.ExecutarRequisicao(Method.GET, null, resourceUrl);
            var conteudoDoRetorno = (response as IRestResponse)?.Content ?? string.Empty;
            documentoCobranca.JsonRetornoApi = conteudoDoRetorno;
            PreencherDadosDaRespostaConsulta(documentoCobranca, response);
        }

        /// <summary>
        /// Shared by normal and fallback queries, so it can call ConsultarCobrancaRecorrente again;
        /// recursion ends when the counter passes MaximoTentativa or the error text changes. Both
        /// replies are parsed as the recurring-charge success type.
        /// </summary>
        private void PreencherDadosDaRespostaConsulta(DocumentoCobranca documentoCobranca, object retorno)
        {
            var resposta = ConverteRetornoEmResposta<RetornoSucessoItauCobrancaRecorrenteV10>(retorno);

            switch (resposta)
            {
                case RetornoSucessoItauCobrancaRecorrenteV10 sucesso:
                    // The bank status maps to only three values (Baixado, Cancelado, Confirmado),
                    // so the inner switch below works on that mapped value.
                    documentoCobranca.StatusRegistro = ObterStatusCobranca(sucesso.status);

                    switch (documentoCobranca.StatusRegistro)
                    {
                        case StatusDeBoletoEnum.Cancelado:
                        case StatusDeBoletoEnum.NaoAlterar:

                            // A cancelled charge keeps status Cancelado but also gets an error
                            // message with the bank's status text.
                            documentoCobranca.ErrosRegistro.Add("Status do boleto: " + sucesso.status);
                            break;

                        case StatusDeBoletoEnum.Baixado:

                            // Picks the attempt that carries the settlement: first one marked PAGA
                            // or having a settlement date, else the first attempt, else a
                            // synthetic attempt dated with the first pix horario. With no attempts
                            // and no pix the synthetic attempt has a null date.
                            var tentativa = sucesso.tentativas?.FirstOrDefault(x => x.status=="PAGA" || !string.IsNullOrEmpty(x.dataLiquidacao)) 
                                                   ?? sucesso.tentativas?.FirstOrDefault() 
                                                   ?? new Tentativas { dataLiquidacao = sucesso.pix?.FirstOrDefault()?.horario };

                            // Falls back to the first pix horario when the chosen attempt has no
                            // settlement date, so a paid charge whose attempts lack dates can
                            // still be settled.
                            var dataTentativa = string.IsNullOrEmpty(tentativa?.dataLiquidacao)
                                                   ? sucesso.pix?.FirstOrDefault()?.horario
                                                   : tentativa.dataLiquidacao;

                            // Without any date the document keeps status Baixado from the mapping
                            // but gets an error, and no settlement data is written.
                            if (string.IsNullOrEmpty(dataTentativa))
                            {
                                documentoCobranca.ErrosRegistro.Add($"Boleto com status: {sucesso.status}. Porém sem dados suficiente para realizar a baixa");
                            }
                            else
                            {
                                // Keeps only the text before the first 'T', so a timestamp like
                                // yyyy-MM-ddTHH:mm:ss yields its date part, parsed as yyyy-MM-dd
                                // and re-formatted by ConverteDataParaString; credit and
                                // occurrence dates both get this value.
                                var dataLiquidacao = dataTentativa.Split('T')[0].ConverteStringParaData("yyyy-MM-dd").ConverteDataParaString();
                                documentoCobranca.OcorrenciaCobranca.Banco = this.RegistroOnlineCobranca.BancoCodigo;
                                documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Baixado;
                                documentoCobranca.OcorrenciaCobranca.Pagamento = true;
                                documentoCobranca.OcorrenciaCobranca.DataCredito = dataLiquidacao;
                                documentoCobranca.OcorrenciaCobranca.DataOcorrencia = dataLiquidacao;
                                documentoCobranca.OcorrenciaCobranca.OcorrenciaCodigo = "00";
                                // Both the paid and the credited amount take valor.original from
                                // the reply, so any interest, fine or discount is not reflected in
                                // them.
                                documentoCobranca.OcorrenciaCobranca.ValorPago = sucesso.valor.original;
                                documentoCobranca.OcorrenciaCobranca.LinkUrlPix = documentoCobranca.LinkUrlPix;
                                documentoCobranca.OcorrenciaCobranca.ValorCredito = sucesso.valor.original;
                                documentoCobranca.OcorrenciaCobranca.HistoricoDiario = "Liquidação PIX Automático";

                                // Atualiza dados da recorrência
                                if (!string.IsNullOrEmpty(sucesso.idRec)
                                    && documentoCobranca.RecorrenciaId != sucesso.idRec)
                                    documentoCobranca.RecorrenciaId = sucesso.idRec;

                                // The identifiers are only replaced when the reply carries a
                                // non-empty, different value, so a sparse reply never blanks the
                                // stored ones.
                                if (!string.IsNullOrEmpty(sucesso.txid)
                                    && documentoCobranca.TxIdPix != sucesso.txid)
                                    documentoCobranca.TxIdPix = sucesso.txid;
                            }

                            break;

                        case StatusDeBoletoEnum.Confirmado:

                            // Atualiza dados da recorrência
                            if (!string.IsNullOrEmpty(sucesso.idRec)
                                && documentoCobranca.RecorrenciaId != sucesso.idRec)
                                documentoCobranca.RecorrenciaId = sucesso.idRec;

                            if (!string.IsNullOrEmpty(sucesso.txid)
                                && documentoCobranca.TxIdPix != sucesso.txid)
                                documentoCobranca.TxIdPix = sucesso.txid;

                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Confirmado;

                            break;
                    }

                    // Replaces the raw body stored by ConsultarCobrancaRecorrente with the cleaned
                    // JSON set in ConverteRetornoEmResposta.
                    documentoCobranca.JsonRetornoApi = sucesso.JsonDeRetorno;
                    break;

                case RetornoErroItauPixAutomaticoV10 erro:

                    // The detail is upper-cased before the match, so the message case does not
                    // matter. Only this error text triggers the fallback query on the cobv path.
                    if (erro.detail?.ToUpper().Contains("TXID NÃO ENCONTRADO") == true && NumeroTentativa <= MaximoTentativa)
                    {
                        NumeroTentativa++;
                        ConsultarCobrancaRecorrente(documentoCobranca, true);
                    }
                    else
                    {
                        // On any other error, or after the retries are used up, the document is
                        // set to NaoAlterar rather than Rejeitado, so a failed query does not
                        // change the stored charge state.
                        documentoCobranca.ErrosRegistro.Add(erro.CodigoDoErro + " - " + erro.MensagemDoErro);
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                        documentoCobranca.JsonRetornoApi = erro.JsonRetorno;
                    }

                    break;

                // Reached only when the conversion returns some other type; its ToString becomes
                // the error text.
                default:
                    documentoCobranca.ErrosRegistro.Add(resposta.ToString());
                    break;
            }
        }

        /// <summary>
        /// Anything other than the two named texts, including null or an unknown status, counts as
        /// Confirmado.
        /// </summary>
        private static StatusDeBoletoEnum ObterStatusCobranca(string status)
        {
            switch (status)
            {
                case "CONCLUIDA":
                    return StatusDeBoletoEnum.Baixado;

                case "CANCELADA":
                    return StatusDeBoletoEnum.Cancelado;

                default:
                    return StatusDeBoletoEnum.Confirmado;
            }
        }

        /// <summary>
        /// Uses whatever base URL the communicator already holds; callers set it through
        /// PreencherDadosParaComunicacao.
        /// </summary>
        private void CancelarPixAutomatico(object objCorpo, DocumentoCobranca documentoCobranca)
        {
            var resourceUrl = $"cobrancas/{documentoCobranca.TxIdPix}";

            var response = ComunicadorWebService.ExecutarRequisicao(Method.PATCH, objCorpo, resourceUrl);
            var conteudoDoRetorno = (response as IRestResponse)?.Content ?? string.Empty;
            documentoCobranca.JsonRetornoApi = conteudoDoRetorno;
            PreencherDadosDaRespostaCancelamento(documentoCobranca, response);
        }

        /// <summary>
        /// Parses the reply with the recurring-charge success type; any 200 or 201 reply is taken
        /// as a done cancellation, whatever its body holds.
        /// </summary>
        private static void PreencherDadosDaRespostaCancelamento(DocumentoCobranca documentoCobranca, object retorno)
        {
            var resposta = ConverteRetornoEmResposta<RetornoSucessoItauCobrancaRecorrenteV10>(retorno);

            switch (resposta)
            {
                case RetornoSucessoItauCobrancaRecorrenteV10 sucesso:
                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Cancelado;
                    documentoCobranca.JsonRetornoApi = sucesso.JsonDeRetorno;
                    break;

                case RetornoErroItauPixAutomaticoV10 erro:
                    documentoCobranca.ErrosRegistro.Add(erro.CodigoDoErro + " - " + erro.MensagemDoErro);
                    // A failed cancellation is NaoAlterar, not Rejeitado, so the document's prior
                    // state is kept.
                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                    documentoCobranca.JsonRetornoApi = erro.JsonRetorno;
                    break;

                default:
                    documentoCobranca.ErrosRegistro.Add(resposta.ToString());
                    break;
            }
        }

        /// <summary>
        /// The body is built and saved on the document before the communication data is set, and
        /// the URL is set last inside RegistrarCobrancaRecorrente, which overrides the
        /// WsUriRegistro copied here.
        /// </summary>
        private void CriarCobrancaComRecorrencia(DocumentoCobranca documentoCobranca)
        {
            var jsonCorpo = ObterJsonCorpoApiCobrancaRecorrencia(documentoCobranca);
            documentoCobranca.JsonEnviadoNaApi = jsonCorpo.ToString();
            PreencherDadosParaComunicacao(documentoCobranca);
            RegistrarCobrancaRecorrente(jsonCorpo, documentoCobranca);
        }

        /// <summary>
        /// Posts to the recurring-charge host; this assignment must follow
        /// PreencherDadosParaComunicacao, which would otherwise reset the base URL.
        /// </summary>
        private void RegistrarCobrancaRecorrente(object objCorpo, DocumentoCobranca documentoCobranca)
        {
            ComunicadorWebService.WsBaseUri = UrlCobrancaRecorrente;
            var resourceUrl = $"cobr";

            var response = ComunicadorWebService.ExecutarRequisicao(Method.POST, objCorpo, resourceUrl);
            var conteudoDoRetorno = (response as IRestResponse)?.Content ?? string.Empty;
            documentoCobranca.JsonRetornoApi = conteudoDoRetorno;
            PreencherDadosDaRespostaCobrancaRecorrente(documentoCobranca, response);
        }
        
        /// <summary>
        /// On success the txid is always taken from the reply, and RecorrenciaId is overwritten
        /// whenever it differs, even with a null value. Errors mark the document Rejeitado.
        /// </summary>
        private static void PreencherDadosDaRespostaCobrancaRecorrente(DocumentoCobranca documentoCobranca, object retorno)
        {
            var resposta = ConverteRetornoEmResposta<RetornoSucessoItauCobrancaRecorrenteV10>(retorno);

            switch (resposta)
            {
                case RetornoSucessoItauCobrancaRecorrenteV10 sucesso:
                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Confirmado;
                    documentoCobranca.TxIdPix = sucesso.txid;

                    if (documentoCobranca.RecorrenciaId != sucesso.idRec)
                        documentoCobranca.RecorrenciaId = sucesso.idRec;

                    documentoCobranca.JsonRetornoApi = sucesso.JsonDeRetorno;
                    break;

                case RetornoErroItauPixAutomaticoV10 erro:
                    documentoCobranca.ErrosRegistro.Add(erro.CodigoDoErro + " - " + erro.MensagemDoErro);
                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Rejeitado;
                    documentoCobranca.JsonRetornoApi = erro.JsonRetorno;
                    break;

                default:
                    documentoCobranca.ErrosRegistro.Add(resposta.ToString());
                    break;
            }
        }

        /// <summary>
        /// Same order as CriarCobrancaComRecorrencia: build and save the body, copy the
        /// communication data, then send with the URL set inside RegistrarPixAutomatico.
        /// </summary>
        private void CriarPixComRecorrencia(DocumentoCobranca documentoCobranca)
        {
            var jsonCorpo = ObterJsonCorpoApiPixRecorrencia(documentoCobranca);
            documentoCobranca.JsonEnviadoNaApi = jsonCorpo.ToString();
            PreencherDadosParaComunicacao(documentoCobranca);
            RegistrarPixAutomatico(jsonCorpo, documentoCobranca);
        }

        /// <summary>
        /// Posts to the QR-code host that creates a charge and its recurrence in one call.
        /// </summary>
        private void RegistrarPixAutomatico(object objCorpo, DocumentoCobranca documentoCobranca)
        {
            ComunicadorWebService.WsBaseUri = UrlRegistrarPixAutomatico;
            var resourceUrl = $"cobrancas";

            var response = ComunicadorWebService.ExecutarRequisicao(Method.POST, objCorpo, resourceUrl);
            var conteudoDoRetorno = (response as IRestResponse)?.Content ?? string.Empty;
            documentoCobranca.JsonRetornoApi = conteudoDoRetorno;
            PreencherDadosDaResposta(documentoCobranca, response);
        }

        /// <summary>
        /// Reads txid, the EMV QR-code text and the recurrence id from the data block. The id comes
        /// from recorrencia.idRec, or from locRec.idRec when the first is null.
        /// </summary>
        private static void PreencherDadosDaResposta(DocumentoCobranca documentoCobranca, object retorno)
        {
            var resposta = ConverteRetornoEmResposta<RetornoSucessoItauPixAutomaticoV10>(retorno);

            switch (resposta)
            {
                case RetornoSucessoItauPixAutomaticoV10 sucesso:
                    var data = sucesso.data;
                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Confirmado;
                    documentoCobranca.TxIdPix = data.txid;
                    documentoCobranca.QrCodePix = data.emv;
                    documentoCobranca.RecorrenciaId = data.recorrencia.idRec ?? data.recorrencia.locRec.idRec;
                    documentoCobranca.JsonRetornoApi = sucesso.JsonDeRetorno;
                    break;

                case RetornoErroItauPixAutomaticoV10 erro:
                    documentoCobranca.ErrosRegistro.Add(erro.CodigoDoErro + " - " + erro.MensagemDoErro);
                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Rejeitado;
                    documentoCobranca.JsonRetornoApi = erro.JsonRetorno;
                    break;

                default:
                    documentoCobranca.ErrosRegistro.Add(resposta.ToString());
                    break;
            }
        }

        /// <summary>
        /// Turns a RestSharp response into a typed success object or an error object. Only 200 and
        /// 201 count as success; any other status goes to ObterRetornoDeErro, so callers tell the
        /// two apart by pattern matching.
        /// </summary>
        private static object ConverteRetornoEmResposta<T>(object retorno)
        {
            var restResponse = (IRestResponse)retorno;
            switch ((int)restResponse.StatusCode)
            {
                case 200:
                case 201:
                    // Unwraps a body sent as a JSON string: outer quotes are trimmed, literal \n
                    // sequences dropped and backslashes removed. For example "{\"txid\":\"a\"}"
                    // becomes {"txid":"a"}. Backslashes inside real values are removed as well.
                    var json = restResponse.Content.TrimStart('"').TrimEnd('"').Replace("\\n", "").Replace("\\", "");
                    var result = JsonConvert.DeserializeObject<T>(json);
                    // The cleaned text, not the raw body, is what callers later store as
                    // JsonRetornoApi.
                    PropertyInfo propertyInfo = result.GetType().GetProperty(PropriedadeJsonDeRetorno);
                    propertyInfo?.SetValue(result, json);
                    return result;

                default:
                    return ObterRetornoDeErro<T>(restResponse);
            }
        }

        /// <summary>
        /// The cancellation request only changes the status; the target charge is given by the URL.
        /// </summary>
        private object ObterJsonCorpoApiCancelamento()
        {
            return new JsonObject
            {
                {"status", "CANCELADA"}
            };
        }

        /// <summary>
        /// Built only for documents that already have RecorrenciaId. Because of that,
        /// PreencherCalendario sends only dataDeVencimento and PreencherValor sends only the
        /// original amount. Keys go in this order: idRec, calendario, valor, ajusteDiaUtil,
        /// recebedor.
        /// </summary>
        private object ObterJsonCorpoApiCobrancaRecorrencia(DocumentoCobranca documentoCobranca)
        {
            var jsonCorpo = new JsonObject
            {
                { "idRec", documentoCobranca.RecorrenciaId },
            };
            PreencherCalendario(jsonCorpo, documentoCobranca, TipoQrCodeVencimento);
            PreencherValor(jsonCorpo, documentoCobranca);

            jsonCorpo.Add("ajusteDiaUtil", true);

            PreencherRecebedor(jsonCorpo, documentoCobranca);

            return jsonCorpo;
        }

        private void PreencherRecebedor(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            // When the account number has a hyphen, the whole string is passed through
            // RemovaSimbolos. Otherwise the check digit is appended, so "12345" with digit "6"
            // becomes "123456". The Split is a no-op in that branch, since no hyphen is present.
            var conta = documentoCobranca.ContaCorrenteCedente.NumeroDaConta.Contains('-') ?
                documentoCobranca.ContaCorrenteCedente.NumeroDaConta.RemovaSimbolos() :
                documentoCobranca.ContaCorrenteCedente.NumeroDaConta.Split('-')[0] + documentoCobranca.ContaCorrenteCedente.DigitoVerificadorDaConta;

            var recebedor = new JsonObject
            {
                { "agencia", documentoCobranca.ContaCorrenteCedente.NumeroDaAgencia },
                { "conta", conta },
                { "tipoConta", ObterTipoConta(documentoCobranca.ContaCorrenteCedente.TipoConta) }
            };

            objCorpo.Add("recebedor", recebedor);
        }

        /// <summary>
        /// Unmapped account types, including any new enum value, are sent as CORRENTE.
        /// </summary>
        private string ObterTipoConta(TipoContaBancariaEnum tipoConta)
        {
            switch (tipoConta)
            {
                case TipoContaBancariaEnum.ContaPagamento:
                    return "PAGAMENTO";

                case TipoContaBancariaEnum.ContaPoupanca:
                    return "POUPANCA";

                default:
                    return "CORRENTE";
            }
        }

        /// <summary>
        /// The choice of subtype uses the local clock: a due date equal to today gives IMEDIATO,
        /// and any other date (past or future) gives VENCIMENTO. Keys go in this order: qrcodePix,
        /// devedor, valor, chave, calendario, optional solicitacaoPagador, recorrencia.
        /// </summary>
        private object ObterJsonCorpoApiPixRecorrencia(DocumentoCobranca documentoCobranca)
        {
            string tipoQrCode = documentoCobranca.DataVencimento.Date == DateTime.Now.Date ? TipoQrCodeImediato : TipoQrCodeVencimento;

            var qrCodePix = new JsonObject
            {
                { "subtipo", tipoQrCode }
            };

            var jsonCorpo = new JsonObject
            {
                { "qrcodePix", qrCodePix }
            };

            PreencherDevedor(jsonCorpo, documentoCobranca, tipoQrCode);
            PreencherValor(jsonCorpo, documentoCobranca);

            var chavePix = documentoCobranca.ChavePix;
            // Symbols are stripped only for key types 1 and 3; other key types are sent as stored.
            if (documentoCobranca.TipoChavePix == 1 || documentoCobranca.TipoChavePix == 3)
                chavePix = chavePix.RemovaSimbolos();
            jsonCorpo.Add("chave", chavePix);

            PreencherCalendario(jsonCorpo, documentoCobranca, tipoQrCode);

            // The statement text is cleaned of HTML, line breaks and symbols, upper-cased and cut
            // to 140 characters; an empty statement leaves the key out.
            if (!string.IsNullOrEmpty(documentoCobranca.Demonstrativo))
                jsonCorpo.Add("solicitacaoPagador", documentoCobranca.Demonstrativo.RemoverTagHtml().Replace("\n"," ").Replace("\r", "").RemovaSimbolos().RemovaQuebraDeLinha().EmMaiusculo().MaxLength(140));

            PreencherRecorrencia(documentoCobranca, jsonCorpo);

            return jsonCorpo;
        }

        /// <summary>
        /// Assembles vinculo, calendario and politicaRetentativa. A missing POLITICADERETENTATIVA
        /// parameter is sent as an empty string, not left out.
        /// </summary>
        private void PreencherRecorrencia(DocumentoCobranca documentoCobranca, JsonObject objCorpo)
        {
            var recorrencia = new JsonObject();

            PreencherVinculoRecorrencia(recorrencia);
            PreencherCalendarioRecorrencia(recorrencia, documentoCobranca);

            var politicaRetentativa = ObterValorDoParametro("POLITICADERETENTATIVA");
            recorrencia.Add("politicaRetentativa", politicaRetentativa);

            objCorpo.Add("recorrencia", recorrencia);
        }

        private void PreencherVinculoRecorrencia(JsonObject recorrencia)
        {
            var contrato = ObterContratoRecorrencia();
            var objeto = ObterValorDoParametro("DESCRICAORECORRENCIA");
            var vinculo = new JsonObject
            {
                { "contrato", contrato },
                { "objeto", objeto }
            };

            recorrencia.Add("vinculo", vinculo);
        }

        /// <summary>
        /// Makes a new contract number on every call from the digits of a new GUID. A GUID has 32
        /// hex digits, so at most 32 remain and the 35 cap never cuts.
        /// </summary>
        private static string ObterContratoRecorrencia()
        {
            return Guid.NewGuid().ToString().SomenteNumeros().RemovaSimbolos().MaxLength(35);
        }

        /// <summary>
        /// The recurrence starts on the document's due date; the periodicity text comes from the
        /// API parameters, empty when not set.
        /// </summary>
        private void PreencherCalendarioRecorrencia(JsonObject recorrencia, DocumentoCobranca documentoCobranca)
        {
            var periodicidade = ObterValorDoParametro("PERIODICIDADE");
            var calendario = new JsonObject
            {
                { "periodicidade", periodicidade},
                { "dataInicial", documentoCobranca.DataVencimento.ToString("yyyy-MM-dd")}
            };

            recorrencia.Add("calendario", calendario);
        }

        /// <summary>
        /// Parameter names are normalized with EmMaiusculo, RemovaEspacos and RemoverAcentos before
        /// comparing to the upper-case key, so keys passed here must already be in that form. Only
        /// the first match is used, and a missing one yields an empty string.
        /// </summary>
        private string ObterValorDoParametro(string nomeParametro)
        {
            var parametro = this.RegistroOnlineCobranca.ParametrosApi.FirstOrDefault(p => p.Nome.EmMaiusculo().RemovaEspacos().RemoverAcentos() == nomeParametro);
            return parametro?.Valor ?? string.Empty;
        }

        /// <summary>
        /// Charges on an existing recurrence send only the original amount. New Pix QR codes also
        /// get discount, interest, fine and rebate blocks, in that order, each only when its data
        /// exists.
        /// </summary>
        private void PreencherValor(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            var valor = FormatarValor(documentoCobranca.ValorDocumento);
            var objValor = new JsonObject
            {
                { "original", valor }
            };

            if (!string.IsNullOrEmpty(documentoCobranca.RecorrenciaId))
            {
                objCorpo.Add("valor", objValor);
                return;
            }

            PreencherDescontos(objValor, documentoCobranca);
            PreencherInstrucaoJuros(objValor, documentoCobranca);
            PreencherInstrucaoMulta(objValor, documentoCobranca);
            PreencherAbatimento(objValor, documentoCobranca);

            objCorpo.Add("valor", objValor);
        }

        /// <summary>
        /// Amounts use 2 decimals by default; percentages are passed 5 decimals by the interest and
        /// fine builders.
        /// </summary>
        private static string FormatarValor(decimal valorPerc, int decimais = 2)
        {
            return valorPerc.FormatarValorEmFormatoCulturaEnUsComDecimais(decimais);
        }

        /// <summary>
        /// Only the first interest message is used. Code ValorPorDia sends modalidade 1 with the
        /// fixed Valor at 2 decimals; any other code sends modalidade 3 with Percentual at 5
        /// decimals.
        /// </summary>
        private void PreencherInstrucaoJuros(JsonObject objValor, DocumentoCobranca documentoCobranca)
        {
            var mensagem = documentoCobranca.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros);
            if (mensagem == null)
                return;

            var objJuros = new JsonObject();
            var modalidadeJuros = mensagem.CodigoInstrucao.To<int>() == TipoJurosPorAtrasoEnum.ValorPorDia.To<int>() ? 1 : 3;
            var valorPerc = mensagem.CodigoInstrucao.To<int>() == TipoJurosPorAtrasoEnum.ValorPorDia.To<int>() ? FormatarValor(mensagem.Valor) : FormatarValor(mensagem.Percentual, 5);
            objJuros.Add("valorPerc", valorPerc);
            objJuros.Add("modalidade", modalidadeJuros);
            objValor.Add("juros", objJuros);
        }

        /// <summary>
        /// Only the first fine message is used. Modalidade is sent as the raw instruction code;
        /// ValorFixo takes Valor at 2 decimals, any other code Percentual at 5 decimals.
        /// </summary>
        private void PreencherInstrucaoMulta(JsonObject objValor, DocumentoCobranca documentoCobranca)
        {
            var mensagem = documentoCobranca.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa);
            var objMulta = new JsonObject();
            if (mensagem == null)
                return;

            var valorPerc = mensagem.CodigoInstrucao.To<int>() == TipoMultaEnum.ValorFixo.To<int>() ? FormatarValor(mensagem.Valor) : FormatarValor(mensagem.Percentual, 5);
            objMulta.Add("valorPerc", valorPerc);
            objMulta.Add("modalidade", mensagem.CodigoInstrucao.To<int>());
            objValor.Add("multa", objMulta);
        }

        private void PreencherDescontos(JsonObject objValor, DocumentoCobranca documentoCobranca)
        {
            // Only discount messages meant for the remittance, with Codigo above 1, are sent.
            var destinoMensagenm = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            var mensagem = documentoCobranca.Mensagens.Where(x => destinoMensagenm.Contains(x.DestinoEnum) &&
                                                                  x.TipoEnum == TipoMensagemEnum.Desconto &&
                                                                  (decimal)x.Codigo > 1).ToList();

            if (!mensagem.Any())
                return;

            var mensagemFixa = mensagem.FirstOrDefault();

            // The first message alone decides the form. A per-calendar-day code sends one discount
            // from that message and ignores the rest. Any other code sends modalidade 1 with one
            // dated entry per message, so two messages give a two-item descontoDataFixa array,
            // each holding Valor, never Percentual.
            if (mensagemFixa?.CodigoInstrucao.To<int>() == TipoDescontoGenericoEnum.DescontoValorPorDiaCorrido.To<int>())
            {
                var valorPerc = FormatarValor(mensagemFixa.Valor);
                var objDesconto = new JsonObject
                {
                    {"valorPerc", valorPerc},
                    {"modalidade", TipoDescontoGenericoEnum.DescontoValorPorDiaCorrido.To<int>()}
                };
                objValor.Add("desconto", objDesconto);
            }
            else
            {
                var objFixo = new JsonObject
                {
                    {"modalidade", 1}
                };

                var arrayFixo = new JsonArray();

                foreach (var m in mensagem)
                {
                    var valorPerc = FormatarValor(m.Valor);
                    var objDataFixa = new JsonObject
                    {
                        {"data", m.Data.ToString("yyyy-MM-dd")},
                        {"valorPerc", valorPerc}
                    };
                    arrayFixo.Add(objDataFixa);
                }

                objFixo.Add("descontoDataFixa", arrayFixo);
                objValor.Add("desconto", objFixo);
            }
        }

        /// <summary>
        /// Zero or negative rebates are left out; a positive one is sent as a fixed amount with
        /// modalidade 1.
        /// </summary>
        private void PreencherAbatimento(JsonObject objValor, DocumentoCobranca documentoCobranca)
        {
            if (documentoCobranca.ValorAbatimento <= 0)
                return;

            var valorPerc = FormatarValor(documentoCobranca.ValorAbatimento);
            var objAbatimento = new JsonObject
            {
                {"valorPerc", valorPerc},
                {"modalidade", 1}
            };

            objValor.Add("abatimento", objAbatimento);
        }

        /// <summary>
        /// IMEDIATO gets only a fixed expiracao of 86400. VENCIMENTO gets the due date, plus
        /// validadeAposVencimento from DiaLimitePagamento only when there is no RecorrenciaId yet.
        /// </summary>
        private void PreencherCalendario(JsonObject objCorpo, DocumentoCobranca documentoCobranca, string tipoQrCode)
        {
            if (tipoQrCode == TipoQrCodeImediato)
            {
                var objCalendario = new JsonObject
                {
                    {"expiracao", 86400}
                };
                objCorpo.Add("calendario", objCalendario);
                return;
            }

            var objCalendario2 = new JsonObject
            {
                {"dataDeVencimento", documentoCobranca.DataVencimento.ToString("yyyy-MM-dd")}
            };

            if (!string.IsNullOrEmpty(documentoCobranca.RecorrenciaId))
                objCorpo.Add("calendario", objCalendario2);
            else
            {
                objCalendario2.Add("validadeAposVencimento", documentoCobranca.DiaLimitePagamento);
                objCorpo.Add("calendario", objCalendario2);
            }
        }

        /// <summary>
        /// The document key is "cpf" only for Cpf inscriptions; every other type is sent as "cnpj".
        /// The name is upper-cased, stripped of symbols and cut to 200 characters.
        /// </summary>
        private void PreencherDevedor(JsonObject objCorpo, DocumentoCobranca documentoCobranca, string tipoQrCode)
        {
            var tipoInscricaoSacado = documentoCobranca.Sacado.TipoDeInscricao == EnumTipoDeInscricaoGenerico.Cpf ? "cpf" : "cnpj";
            var objDevedor = new JsonObject
            {
                { tipoInscricaoSacado ?? "", ObterInscricaoPagador(documentoCobranca) },
                { "nome", documentoCobranca.Sacado.Nome?.EmMaiusculo().RemovaSimbolos().MaxLength(200) }
            };

            // Address and email are only sent for VENCIMENTO charges; the CEP keeps digits only,
            // up to 8.
            if (tipoQrCode == TipoQrCodeVencimento)
            {
                objDevedor.Add("email", documentoCobranca.Sacado.EnderecoDeEmail);
                objDevedor.Add("logradouro", ObterEnderecoSacado(documentoCobranca).EmMaiusculo());
                objDevedor.Add("cidade", documentoCobranca.Sacado.Cidade.RemoverAcentos().RemovaSimbolos().EmMaiusculo());
                objDevedor.Add("uf", documentoCobranca.Sacado.Uf.RemovaSimbolos().EmMaiusculo());
                objDevedor.Add("cep", documentoCobranca.Sacado.Cep.RemovaSimbolos().RemovaEspacos().SomenteNumeros().MaxLength(8));
            }

            objCorpo.Add("devedor", objDevedor);
        }

        /// <summary>
        /// Joins the parts as "type street, number - complement", each with accents and symbols
        /// removed, and trims only the outer spaces.
        /// </summary>
        private string ObterEnderecoSacado(DocumentoCobranca documento)
        {
            return (documento.Sacado.TipoDeEndereco.RemoverAcentos().RemovaSimbolos() + " "
                    + documento.Sacado.Endereco.RemoverAcentos().RemovaSimbolos() + ", "
                    + documento.Sacado.NumeroDoEndereco.RemoverAcentos().RemovaSimbolos() + " - "
                    + documento.Sacado.ComplementoDoEndereco.RemoverAcentos().RemovaSimbolos()).Trim();
        }

        private static string ObterInscricaoPagador(DocumentoCobranca documentoCobranca)
        {
            return documentoCobranca.Sacado.CnpjCpf.RemovaSimbolos();
        }

        /// <summary>
        /// Returns null on success and the error text on failure, which ProcessarNoWebService
        /// copies into every document. A token that is non-empty and not yet expired is reused
        /// without any request.
        /// </summary>
        private string ObterEPreencherTokenSeNecessario()
        {
            if (!string.IsNullOrEmpty(RegistroOnlineCobranca.Token) && RegistroOnlineCobranca.ValidadeToken > DateTime.Now)
                return null;

            ComunicadorWebService.WsBaseUri = RegistroOnlineCobranca.WsUriToken;
            ComunicadorWebService.ChaveAutenticacao1 = RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = RegistroOnlineCobranca.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = RegistroOnlineCobranca.ChaveAutenticacao3;
            // The token request uses the same certificate and keys as later requests, with the
            // base URL pointed at the token endpoint.
            ComunicadorWebService.Certificado = (X509Certificate2)RegistroOnlineCobranca.Certificado;
            var retorno = ComunicadorWebService.ObterToken();
            var tipo = retorno.GetType();

            // Any result that is not the token type is taken as an error and its ToString is
            // returned.
            if (tipo != typeof(TokenItauApi))
                return retorno.ToString();

            var token = (TokenItauApi)retorno;
            // Stored as "<token_type> <access_token>", ready for an Authorization header. Validity
            // is the local time plus expires_in seconds, so an expires_in of 300 lasts five
            // minutes.
            RegistroOnlineCobranca.Token = token.token_type + " " + token.access_token;
            RegistroOnlineCobranca.ValidadeToken = DateTime.Now.AddSeconds(token.expires_in);
            return null;
        }

        /// <summary>
        /// Clears the token and sets validity to DateTime.MinValue so a new token is always
        /// requested, which tests the credentials and certificate end to end.
        /// </summary>
        protected override object TestarComunicacaoComunicacao()
        {
            RegistroOnlineCobranca.Token = string.Empty;
            RegistroOnlineCobranca.ValidadeToken = DateTime.MinValue;
            var erroToken = ObterEPreencherTokenSeNecessario();

            return string.IsNullOrEmpty(erroToken) ? $"Teste de comunicação realizado com sucesso! Token Gerado:[{RegistroOnlineCobranca.Token}]"
                : erroToken;
        }

        /// <summary>
        /// This API has no credentialing step, so the call always throws.
        /// </summary>
        protected internal override object Credenciamento()
        {
            throw new Exception("API não possuir credecimento!");
        }

        /// <summary>
        /// The documents were already updated in place by ProcessarNoWebService, so the response
        /// argument is not read and the batch object is returned as it stands.
        /// </summary>
        protected override IRegistroOnlineCobranca ConverterRespostaRegistro(object respostaDoWebService)
        {
            return RegistroOnlineCobranca;
        }

        /// <summary>
        /// Copies the token, credentials, certificate and the document's TxIdPix into the shared
        /// communicator and resets the base URL to WsUriRegistro. Registration and query paths
        /// change the base URL after this call, while cancellation keeps it.
        /// </summary>
        private void PreencherDadosParaComunicacao(DocumentoCobranca documentoCobranca)
        {
            ComunicadorWebService.Token = RegistroOnlineCobranca.Token;
            ComunicadorWebService.WsBaseUri = RegistroOnlineCobranca.WsUriRegistro;
            ComunicadorWebService.ChaveAutenticacao1 = RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = RegistroOnlineCobranca.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = RegistroOnlineCobranca.ChaveAutenticacao3;
            ComunicadorWebService.Certificado = (X509Certificate2)RegistroOnlineCobranca.Certificado;
            ComunicadorWebService.Identificador = documentoCobranca.TxIdPix;
        }

        /// <summary>
        /// With a body, it is read as the error type and the raw text is kept for JsonRetornoApi.
        /// With an empty body, the numeric status becomes the code, such as "503", and the message
        /// is ErrorMessage, or StatusDescription when that is null.
        /// </summary>
        internal static RetornoErroItauPixAutomaticoV10 ObterRetornoDeErro<T>(IRestResponse restResponse)
        {
            var retornoErro = new RetornoErroItauPixAutomaticoV10();

            if (!string.IsNullOrEmpty(restResponse.Content))
            {
                retornoErro = new JsonDeserializer().Deserialize<RetornoErroItauPixAutomaticoV10>(restResponse);
                retornoErro.JsonRetorno = restResponse.Content;
                return retornoErro;
            }

            retornoErro.code = restResponse.StatusCode.To<int>().ToString();
            retornoErro.message = restResponse.ErrorMessage ?? restResponse.StatusDescription;
            return retornoErro;
        }
    }
}

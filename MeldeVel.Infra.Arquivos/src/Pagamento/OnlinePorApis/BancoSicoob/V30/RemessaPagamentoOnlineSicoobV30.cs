/*
 * Sends and queries boleto, tax-collection, Pix and TED payments against the bank's REST API, one
 * document at a time, and writes status, protocol, amounts, dates, errors and raw JSON back onto
 * each DocumentoPagamento. ProcessarNoWebService first makes sure an access token exists, using
 * the scope for the first document's type, then runs the boleto, Pix and TED passes in that order,
 * either to send or to query. Each request goes through the shared ComunicadorWebService, which
 * PreencherDadosParaComunicacao reloads with the token and the registration URI before every call.
 * ConverteRetornoEmResposta turns each HTTP reply into a typed success object or a
 * RetornoErroSicoob. A 401 reply clears the token, fetches a new one and repeats the request once;
 * the reenvioAposErroTokenEmAndamento flag stops it from repeating a second time.
 */
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoSicoob.V30.Retorno;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using Newtonsoft.Json;
using RestSharp;
using SimpleJson;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoSicoob.V30
{
    /// <summary>
    /// Also builds request bodies for preview without sending them, through
    /// IVisualizacaoDeJsonPagamento.
    /// </summary>
    public class RemessaPagamentoOnlineSicoobV30 : BasePagamentoOnline, IVisualizacaoDeJsonPagamento
    {
        /// <summary>
        /// True while a document is being resent after a 401. A second token error during that
        /// resend is then recorded as an ordinary error instead of starting another resend.
        /// </summary>
        private bool reenvioAposErroTokenEmAndamento;

        /// <summary>
        /// Puts in the version-specific communicator and API descriptor that the base class and
        /// every request here use.
        /// </summary>
        public RemessaPagamentoOnlineSicoobV30()
        {
            ComunicadorWebService = new PagamentoOnlineSicoobComunicadorV30();
            PagamentoOnlineApi = new PagamentoOnlineSicoobApiV30();
        }
        /// <summary>
        /// Builds the same bodies the send path would post, but never calls the API. Boleto bodies
        /// get a null identificadorConsulta, because that value only comes from the boleto lookup
        /// done when sending.
        /// </summary>
        public object ObterCorpoParaVisualizacao(List<DocumentoPagamento> documentos)
        {
            // Preview only exists for the two registration processes. A query process throws here.
            if (ProcessoWebService != EnumTipoProcessoWebService.RegistroPagamento && ProcessoWebService != EnumTipoProcessoWebService.RegistroPixPagamento)
                throw VisualizacaoDeJson.ErroDeProcessoSemVisualizacao(ProcessoWebService, PagamentoOnline.CodigoApi);

            // Bodies come out in the order boleto and tax-collection, then Pix, then TED, no
            // matter how the input list is ordered. Documents of other types add nothing.
            return VisualizacaoDeJson.CorpoUnicoOuLista(
                documentos.Where(EhPagamentoComCodigoDeBarras).Select(d => ObterCorpoBoleto(d, null))
                .Concat(documentos.Where(d => d.TipoPagamento == EnumTipoPagamentoOnline.TransferenciaPix)
                    .Select(d => ObterCorpoDaTransferenciaPixParaVisualizacao(d)))
                .Concat(documentos.Where(d => d.TipoPagamento == EnumTipoPagamentoOnline.PagamentoTed)
                    .Select(d => ObterCorpoTed(d))));
        }

        /// <summary>
        /// Boletos and tax-collection slips are both paid by barcode, so they share the boleto
        /// body, URL and lookup.
        /// </summary>
        private static bool EhPagamentoComCodigoDeBarras(DocumentoPagamento d) => d.TipoPagamento == EnumTipoPagamentoOnline.PagamentoBoleto || d.TipoPagamento == EnumTipoPagamentoOnline.PagamentoArrecadacao;

        /// <summary>
        /// Mirrors EnviarLotePix. When the payee has a Pix key and there is no protocol yet,
        /// sending takes two steps (key lookup, then transfer), so the preview shows both bodies
        /// together. Otherwise it shows only the transfer body.
        /// </summary>
        private JsonObject ObterCorpoDaTransferenciaPixParaVisualizacao(DocumentoPagamento documento)
        {
            if (string.IsNullOrEmpty(documento.ContaCedente.ChavePix) == false && string.IsNullOrEmpty(documento.ProtocoloPagamentoOnline))
                return new JsonObject()
                {
                    {"pagamentoPorChave", ObterCorpoPix(documento)},
                    {"transferencia", ObterCorpoPixTrasf(documento)},
                };

            return ObterCorpoPixTrasf(documento);
        }

        /// <summary>
        /// Entry point for the processes this API supports. Both branches return the same list they
        /// were given, with the results written into its documents.
        /// </summary>
        protected internal override object ProcessarNoWebService()
        {
            string erroToken;
            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.RegistroPagamento:
                case EnumTipoProcessoWebService.RegistroPixPagamento:
                    var docsPagamento = PagamentoOnline.DocumentosPagamento;

                    // The token scope comes only from the first document's type, so one token
                    // serves the whole batch. Any non-empty return is an error text, and in that
                    // case no request is made.
                    erroToken = ObterErroToken(docsPagamento.FirstOrDefault());
                    if (!string.IsNullOrEmpty(erroToken))
                    {
                        // A token failure marks every document with the same error and leaves its
                        // status untouched.
                        PagamentoOnline.DocumentosPagamento.ForEach(d => d.ErrosPagamento.Add(erroToken));
                        return PagamentoOnline.DocumentosPagamento;
                    }

                    // Sending happens inside RegistrarRequisicao, and the list itself carries the
                    // results back.
                    RegistrarRequisicao(docsPagamento);
                    return docsPagamento;
                case EnumTipoProcessoWebService.ConsultarPagamento:
                case EnumTipoProcessoWebService.ConsultarPixPagamento:
                    var docsConsulta = PagamentoOnline.DocumentosPagamento;

                    // Same token check as for registration, so queries use the same scope rule.
                    erroToken = ObterErroToken(docsConsulta.FirstOrDefault());
                    if (!string.IsNullOrEmpty(erroToken))
                    {
                        PagamentoOnline.DocumentosPagamento.ForEach(d => d.ErrosPagamento.Add(erroToken));
                        return PagamentoOnline.DocumentosPagamento;
                    }

                    ConsultarRequisicao(docsConsulta);
                    return docsConsulta;
                default:
                    // Any other process, such as credentialing or a connection test, has its own
                    // entry point and is refused here.
                    throw new Exception("Processo [" + ProcessoWebService.GetDescription() + "] não implementado para o banco [" + PagamentoOnlineApi.BancoCodigo + "]!");
            }
        }

        /// <summary>
        /// Each pass picks its own types out of the list, so a document is handled by one pass
        /// only. The token-error resend calls this again with a one-document list.
        /// </summary>
        private void RegistrarRequisicao(List<DocumentoPagamento> docsPagamento)
        {
            EnviarLoteBoleto(docsPagamento);
            EnviarLotePix(docsPagamento);
            EnviarLoteTed(docsPagamento);
        }

        /// <summary>
        /// Query counterpart of RegistrarRequisicao. The token-error resend also reuses it with a
        /// single document.
        /// </summary>
        private void ConsultarRequisicao(List<DocumentoPagamento> docsConsulta)
        {
            ConsultarLoteBoleto(docsConsulta);
            ConsultarLotePix(docsConsulta);
            ConsultarLoteTed(docsConsulta);
        }

        /// <summary>
        /// Boleto and tax-collection queries parse the reply as RetornoSucessoConsultaSicoobV30,
        /// the same type used by the lookup made before a boleto payment.
        /// </summary>
        private void ConsultarLoteBoleto(List<DocumentoPagamento> docsConsulta)
        {
            var tiposDocumento = new List<EnumTipoPagamentoOnline>()
            {EnumTipoPagamentoOnline.PagamentoBoleto,EnumTipoPagamentoOnline.PagamentoArrecadacao};

            // Filtering into a list before the loop lets the early return skip work when no
            // document matches.
            var docsParaConsultar = docsConsulta.Where(c => tiposDocumento.Contains(c.TipoPagamento)).ToList();
            if (!docsParaConsultar.Any())
                return;
            foreach (var documentoPagamento in docsParaConsultar)
            {
                PreencherDadosParaComunicacao(documentoPagamento);
                // The type argument only decides how a 200/201 body is deserialized. Errors always
                // come back as RetornoErroSicoob.
                ConsultarPagamento<RetornoSucessoConsultaSicoobV30>(documentoPagamento);
            }
        }

        private void ConsultarLotePix(List<DocumentoPagamento> docsConsulta)
        {
            var tiposDocumento = new List<EnumTipoPagamentoOnline>() { EnumTipoPagamentoOnline.TransferenciaPix };

            var docsParaConsultar = docsConsulta.Where(c => tiposDocumento.Contains(c.TipoPagamento)).ToList();
            if (!docsParaConsultar.Any())
                return;
            foreach (var documentoPagamento in docsParaConsultar)
            {
                PreencherDadosParaComunicacao(documentoPagamento);
                ConsultarPagamento<RetornoSucessoConsultaPixSicoobV30>(documentoPagamento);
            }
        }

        private void ConsultarLoteTed(List<DocumentoPagamento> docsConsulta)
        {
            var tiposDocumento = new List<EnumTipoPagamentoOnline>() { EnumTipoPagamentoOnline.PagamentoTed };

            var docsParaConsultar = docsConsulta.Where(c => tiposDocumento.Contains(c.TipoPagamento)).ToList();
            if (!docsParaConsultar.Any())
                return;
            foreach (var documentoPagamento in docsParaConsultar)
            {
                PreencherDadosParaComunicacao(documentoPagamento);
                ConsultarPagamento<RetornoSucessoConsultaTedSicoobV30>(documentoPagamento);
            }
        }

        /// <summary>
        /// Each boleto is paid in three steps: look it up by barcode, stop if the bank blocks it,
        /// then post the payment with the identifier the lookup returned.
        /// </summary>
        private void EnviarLoteBoleto(List<DocumentoPagamento> docsPagamento)
        {
            var tiposDocumento = new List<EnumTipoPagamentoOnline>()
            {EnumTipoPagamentoOnline.PagamentoBoleto,EnumTipoPagamentoOnline.PagamentoArrecadacao};

            var docsParaEnviar = docsPagamento.Where(c => tiposDocumento.Contains(c.TipoPagamento)).ToList();
            if (!docsParaEnviar.Any())
                return;
            foreach (var documentoPagamento in docsParaEnviar)
            {
                PreencherDadosParaComunicacao(documentoPagamento);
                // A null result means the lookup failed. The error has already been written onto
                // the document, so the payment is skipped.
                var resultadoConsulta = ConsultarBoletoParaPagamento(documentoPagamento);
                if (resultadoConsulta == null)
                    continue;

                // A block reported by the lookup rejects the document without posting anything.
                if (PagamentoBoletoBloqueado(resultadoConsulta))
                {
                    RegistrarBloqueioPagamento(documentoPagamento, resultadoConsulta);
                    continue;
                }

                // The identificadorConsulta from the lookup ties the payment to that lookup. The
                // preview path passes null here.
                var objCorpo = ObterCorpoBoleto(documentoPagamento, resultadoConsulta.identificadorConsulta);

                // Leads to the POST on /pagamentos/v3/boletos/pagamentos/{barcode}.
                ProcessarEnvioPagamento<RetornoSucessoRegistroSicoobV30>(documentoPagamento, objCorpo);
            }
        }
        /// <summary>
        /// Returns the lookup's resultado, or null after writing the error onto the document.
        /// </summary>
        private ResultadoConsulta ConsultarBoletoParaPagamento(DocumentoPagamento documentoPagamento)
        {
            var respostaConsulta = ExecutarConsultaBoleto(documentoPagamento);

            // ConverteRetornoEmResposta returns either the requested success type or a
            // RetornoErroSicoob, so anything else can be cast to the error type. A 401 here is
            // written as a plain error and does not trigger the token resend.
            if (!(respostaConsulta is RetornoSucessoConsultaSicoobV30 respostaSucessoConsulta))
            {
                PreencherDadosErro(documentoPagamento, (RetornoErroSicoob)respostaConsulta);
                return null;
            }

            return respostaSucessoConsulta.resultado;
        }

        /// <summary>
        /// The lookup URL depends on the payment date and on whether a protocol exists (see
        /// ObterUrlConsultaBoleto).
        /// </summary>
        private object ExecutarConsultaBoleto(DocumentoPagamento documentoPagamento)
        {
            string complementoUrl = ObterComplementoUrl(documentoPagamento, true);
            var responseConsulta = ComunicadorWebService.ExecutarRequisicao(Method.GET, null, complementoUrl);

            // The raw reply is kept even when it is an error. A later POST overwrites it with the
            // payment's own reply.
            documentoPagamento.JsonRetornoApi = ((IRestResponse)responseConsulta)?.Content ?? string.Empty;

            return ConverteRetornoEmResposta<RetornoSucessoConsultaSicoobV30>(responseConsulta);
        }

        /// <summary>
        /// The bank's flag arrives as text. "true" in any letter case means blocked; null or text
        /// that does not parse means not blocked.
        /// </summary>
        private bool PagamentoBoletoBloqueado(ResultadoConsulta resultadoConsulta)
        {
            return bool.TryParse(resultadoConsulta.bloquearPagamento, out bool pagamentoBloqueado) && pagamentoBloqueado;
        }

        /// <summary>
        /// A blocked boleto is rejected. The bank's reason becomes the message and an error entry,
        /// and a fixed text is used when the bank gives no reason.
        /// </summary>
        private void RegistrarBloqueioPagamento(DocumentoPagamento documentoPagamento, ResultadoConsulta resultadoConsulta)
        {
            documentoPagamento.SituacaoPagamento = SituacaoDaOcorrenciaEnum.Rejeitado;
            documentoPagamento.MensagemPagamento = resultadoConsulta.mensagemBloqueioPagamento;
            documentoPagamento.ErrosPagamento.Add(resultadoConsulta.mensagemBloqueioPagamento ?? "Pagamento bloqueado pelo banco na consulta do boleto.");
        }

        /// <summary>
        /// A Pix to a payee with a key and no protocol goes in two calls. The first posts the key
        /// body to /pix-pagamentos/v2/pagamentos, and its reply's endToEndId becomes the protocol.
        /// The second posts the transfer with that endToEndId to /confirmacao. With no key, a
        /// single MANUAL transfer with full payee details is posted.
        /// </summary>
        private void EnviarLotePix(List<DocumentoPagamento> docsPagamento)
        {
            var tiposDocumento = new List<EnumTipoPagamentoOnline>() { EnumTipoPagamentoOnline.TransferenciaPix };

            var docsParaEnviar = docsPagamento.Where(c => tiposDocumento.Contains(c.TipoPagamento)).ToList();
            if (!docsParaEnviar.Any())
                return;
            foreach (var documentoPagamento in docsParaEnviar)
            {
                // When a protocol already exists, the key lookup is skipped and the code goes
                // straight to the transfer, which is then sent to /confirmacao.
                if (string.IsNullOrEmpty(documentoPagamento.ContaCedente.ChavePix) == false && string.IsNullOrEmpty(documentoPagamento.ProtocoloPagamentoOnline))
                {
                    // The lookup body holds only the formatted key and the scheduled date.
                    var objCorpo = ObterCorpoPix(documentoPagamento);
                    ProcessarEnvioPagamento<RetornoSucessoRegistroPixChaveDictSicoobV30>(documentoPagamento, objCorpo);

                    // If the key lookup returned no endToEndId (an error reply, or a token failure
                    // handled there), the transfer is not sent. The errors are already on the
                    // document. When a resend after a token error already sent the transfer, the
                    // stored body is no longer the lookup body and the transfer is not sent again.
                    if (string.IsNullOrEmpty(documentoPagamento.ProtocoloPagamentoOnline) || documentoPagamento.JsonEnviadoNaApi != objCorpo.ToString())
                        continue;
                }

                // The URL follows the protocol: empty gives /pagamentos, filled gives
                // /pagamentos/confirmacao.
                var objCorpoTrasf = ObterCorpoPixTrasf(documentoPagamento);
                ProcessarEnvioPagamento<RetornoSucessoRegistroPixTransferenciaSicoobV30>(documentoPagamento, objCorpoTrasf);
            }
        }

        /// <summary>
        /// TED documents are posted directly. There is no lookup step before them.
        /// </summary>
        private void EnviarLoteTed(List<DocumentoPagamento> docsPagamento)
        {
            var tiposDocumento = new List<EnumTipoPagamentoOnline>() { EnumTipoPagamentoOnline.PagamentoTed };

            var docsParaEnviar = docsPagamento.Where(c => tiposDocumento.Contains(c.TipoPagamento)).ToList();
            if (!docsParaEnviar.Any())
                return;
            foreach (var documentoPagamento in docsParaEnviar)
            {
                // PreencherDadosParaComunicacao is not needed here, because
                // ProcessarEnvioPagamento calls it.
                var objCorpo = ObterCorpoTed(documentoPagamento);

                ProcessarEnvioPagamento<RetornoSucessoRegistroTedSicoobV30>(documentoPagamento, objCorpo);
            }
        }

        /// <summary>
        /// Shared send path. It stores the body, reloads the communicator settings, picks the URL
        /// for the document type and posts.
        /// </summary>
        private void ProcessarEnvioPagamento<T>(DocumentoPagamento documentoPagamento, JsonObject objCorpo)
        {
            // The stored body is what the check after the Pix key lookup compares against.
            documentoPagamento.JsonEnviadoNaApi = objCorpo.ToString();

            // Needed before every send, because a token fetch leaves the communicator pointing at
            // the token URI.
            PreencherDadosParaComunicacao(documentoPagamento);

            string complementoUrl = ObterComplementoUrl(documentoPagamento);

            EnviarPagamento<T>(objCorpo, documentoPagamento, complementoUrl);
        }

        /// <summary>
        /// Maps the document type to the scope string for the token request. null or an empty
        /// string means the token is ready; anything else is the error text.
        /// </summary>
        private string ObterErroToken(DocumentoPagamento docsPagamento)
        {
            // PagamentoTransferencia and the tributo type share the TED scope even though no pass
            // here sends them.
            switch (docsPagamento.TipoPagamento)
            {
                case EnumTipoPagamentoOnline.TransferenciaPix:
                    return ObterEPreencherTokenSeNecessario("pixpagamentos_escrita pixpagamentos_webhook pixpagamentos_consulta");
                case EnumTipoPagamentoOnline.PagamentoTransferencia:
                case EnumTipoPagamentoOnline.PagamentoTed:
                case EnumTipoPagamentoOnline.PagamentoTributoSemCodigoDeBarras:
                    return ObterEPreencherTokenSeNecessario("spb_escrita spb_consulta");
                case EnumTipoPagamentoOnline.PagamentoBoleto:
                case EnumTipoPagamentoOnline.PagamentoArrecadacao:
                    return ObterEPreencherTokenSeNecessario("pagamentos_consulta pagamentos_inclusao pagamentos_alteracao");
                // An unsupported type returns a message instead of null, which callers treat as a
                // token failure for the whole batch.
                case EnumTipoPagamentoOnline.NaoInformado:
                default:
                    string erroToken = "Processo [" + ProcessoWebService.GetDescription() + "] não implementado para oo Tipo De Pagamento " + docsPagamento.TipoPagamento.GetDescription() + "]!";
                    return erroToken;
            }
        }

        /// <summary>
        /// Every query is a GET with no body, against the consulta form of the URL.
        /// </summary>
        private void ConsultarPagamento<T>(DocumentoPagamento documentoPagamento)
        {
            string complementoUrl = ObterComplementoUrl(documentoPagamento, true);

            var respostaESP = ComunicadorWebService.ExecutarRequisicao(Method.GET, null, complementoUrl);

            // A missing response object gives an empty string, so JsonRetornoApi is never left
            // null by this step.
            string jsonRetornoApi = ((IRestResponse)respostaESP)?.Content ?? string.Empty;

            documentoPagamento.JsonRetornoApi = jsonRetornoApi;

            var resposta = ConverteRetornoEmResposta<T>(respostaESP);

            // May call ConsultarRequisicao again for this one document when the reply is a 401.
            PreencherDadosDaRespostaConsulta(documentoPagamento, resposta);
        }

        /// <summary>
        /// POSTs the body and writes the reply JSON and the body sent onto the document, then reads
        /// the reply.
        /// </summary>
        private void EnviarPagamento<T>(object objCorpo, DocumentoPagamento documentoPagamento, string complementoUr)
        {
            var respostaESP = ComunicadorWebService.ExecutarRequisicao(Method.POST, objCorpo, complementoUr);

            string jsonRetornoApi = ((IRestResponse)respostaESP)?.Content ?? string.Empty;

            documentoPagamento.JsonRetornoApi = jsonRetornoApi;
            documentoPagamento.JsonEnviadoNaApi = objCorpo.ToString();

            var resposta = ConverteRetornoEmResposta<T>(respostaESP);

            PreencherDadosDaRespostaRegistro(documentoPagamento, resposta);
        }

        /// <summary>
        /// Builds the path added to the base URI. ehConsulta picks the query form.
        /// </summary>
        private string ObterComplementoUrl(DocumentoPagamento documentoPagamento, bool ehConsulta = false)
        {
            switch (documentoPagamento.TipoPagamento)
            {
                // Pix query: /pix-pagamentos/v2/pagamentos/{protocol}. The protocol is the
                // endToEndId saved by the key lookup or the transfer.
                case EnumTipoPagamentoOnline.TransferenciaPix:
                    if (ehConsulta)
                        return "/pix-pagamentos/v2/pagamentos/" + documentoPagamento.ProtocoloPagamentoOnline;
                    // No protocol means this is the first Pix call: the key lookup, or a MANUAL
                    // transfer.
                    if (string.IsNullOrEmpty(documentoPagamento.ProtocoloPagamentoOnline))
                        return "/pix-pagamentos/v2/pagamentos";

                    // With a protocol, the post confirms the transfer that the lookup started.
                    return "/pix-pagamentos/v2/pagamentos/confirmacao";
                case EnumTipoPagamentoOnline.PagamentoTransferencia:
                case EnumTipoPagamentoOnline.PagamentoTed:
                case EnumTipoPagamentoOnline.PagamentoTributoSemCodigoDeBarras:
                    // TED query adds the saved numeroControleIF as the protocol; sending posts to
                    // the bare collection.
                    string complementoUrl = ehConsulta ? "/spb/v2/transferencias/" + documentoPagamento.ProtocoloPagamentoOnline : "/spb/v2/transferencias";
                    return complementoUrl;
                case EnumTipoPagamentoOnline.PagamentoBoleto:
                case EnumTipoPagamentoOnline.PagamentoArrecadacao:
                    // Boleto and tax-collection send and query use different URL builders.
                    string complementoUrlBoleto = ehConsulta ? ObterUrlConsultaBoleto(documentoPagamento) : ObterUrlPadraoPagamentoBoleto(documentoPagamento);
                    return complementoUrlBoleto;
                case EnumTipoPagamentoOnline.NaoInformado:
                default:
                    // NaoInformado and unknown types give an empty path.
                    return "";
            }
        }

        /// <summary>
        /// The barcode goes directly into the payment path.
        /// </summary>
        private string ObterUrlPadraoPagamentoBoleto(DocumentoPagamento documento)
        {
            return "/pagamentos/v3/boletos/pagamentos/" + documento.CodigoDeBarras;
        }

        /// <summary>
        /// The paying account number is the account plus its check digit, with no separator; for
        /// example, account 12345 and digit 6 give numeroConta=123456. The date is written as
        /// yyyy-MM-dd.
        /// </summary>
        private string ObterUrlConsultaBoleto(DocumentoPagamento documento)
        {
            IIdentificacaoDaContaCorrente ic = documento.ContaSacado;

            // A payment dated today or earlier that already has a protocol is queried through its
            // comprovantes receipt. Otherwise the boleto is looked up by barcode, which is also
            // how the pre-payment lookup works.
            if (documento.DataPagamento.Date <= DateTime.Today && !string.IsNullOrEmpty(documento.ProtocoloPagamentoOnline))
                return "/pagamentos/v3/boletos/pagamentos/" + documento.ProtocoloPagamentoOnline + "/comprovantes?numeroConta=" + ic.NumeroDaConta + ic.DigitoVerificadorDaConta +
                       string.Format("&dataPagamento={0:yyyy-MM-dd}", documento.DataPagamento);

            return "/pagamentos/v3/boletos/" + documento.CodigoDeBarras + "?numeroConta=" + ic.NumeroDaConta + ic.DigitoVerificadorDaConta +
                   string.Format("&dataPagamento={0:yyyy-MM-dd}", documento.DataPagamento);
        }

        /// <summary>
        /// Turns an IRestResponse into an object by its status code: T for success,
        /// RetornoErroSicoob for everything else.
        /// </summary>
        private object ConverteRetornoEmResposta<T>(object retorno)
        {
            var response = (IRestResponse)retorno;

            switch ((int)response.StatusCode)
            {
                // Only 200 and 201 deserialize into the caller's type T.
                case 200:
                case 201:
                    {
                        return new RestSharp.Deserializers.JsonDeserializer().Deserialize<T>(response);
                    }
                // These codes are read as the bank's error JSON. An empty body is replaced by a
                // single message holding the transport ErrorMessage.
                case 400:
                case 403:
                case 404:
                case 422:
                    {
                        var retornoRejeicao = new RetornoErroSicoob();
                        // With an empty body there is nothing to parse, so the default
                        // RetornoErroSicoob gets one message added.
                        if (!string.IsNullOrEmpty(response.Content))
                        {
                            retornoRejeicao = new RestSharp.Deserializers.JsonDeserializer().Deserialize<RetornoErroSicoob>(response);
                        }
                        else
                        {
                            retornoRejeicao.mensagens.Add(new Mensagen() { mensagem = response.ErrorMessage ?? string.Empty });
                        }
                        return retornoRejeicao;
                    }
                // A 401 is flagged with ErroToken, which starts the one-time token renewal and
                // resend in the reply handlers.
                case 401:
                    {
                        var retornoRejeicao = new RetornoErroSicoob();
                        // The body is parsed only when it contains "{", so a 401 with a plain-text
                        // body does not reach the JSON deserializer.
                        if (!string.IsNullOrEmpty(response.Content) && response.Content.Contains("{"))
                        {
                            retornoRejeicao = new RestSharp.Deserializers.JsonDeserializer().Deserialize<RetornoErroSicoob>(response);
                        }
                        else
                        {
                            retornoRejeicao.mensagens.Add(new Mensagen() { mensagem = response.ErrorMessage ?? string.Empty });
                        }
                        // The flag is set after deserializing, because deserializing replaces the
                        // object.
                        retornoRejeicao.ErroToken = true;
                        retornoRejeicao.mensagens.Add(new Mensagen() { mensagem = response.ErrorMessage ?? string.Empty });
                        return retornoRejeicao;
                    }
                // Any other code, including 5xx, becomes one message made from the body with the
                // characters {}" passed to RemoveCharacter.
                default:
                    var anyRejeicao = new RetornoErroSicoob();
                    anyRejeicao.mensagens.Add(new Mensagen() { mensagem = response.Content?.RemoveCharacter("{}\"", " ") ?? string.Empty });
                    return anyRejeicao;
            }
        }

        /// <summary>
        /// Applies a registration reply to the document. Each success type fills its own fields,
        /// and an error becomes a rejection or a token resend.
        /// </summary>
        private void PreencherDadosDaRespostaRegistro(DocumentoPagamento documentoPagamento, object resposta)
        {
            switch (resposta)
            {
                // The key lookup only stores the endToEndId as the protocol. Its status stays as
                // it was until the transfer reply comes back.
                case RetornoSucessoRegistroPixChaveDictSicoobV30 sucessoChaveDict:
                    documentoPagamento.ProtocoloPagamentoOnline = sucessoChaveDict.endToEndId;
                    break;
                case RetornoSucessoRegistroPixTransferenciaSicoobV30 sucessoPix:
                    PreencherDadosSucessoPix(documentoPagamento, sucessoPix);
                    break;
                case RetornoSucessoRegistroTedSicoobV30 sucessoTed:
                    PreencherDadosSucessoTed(documentoPagamento, sucessoTed);
                    break;
                case RetornoSucessoRegistroSicoobV30 sucesso:
                    PreencherDadosSucessoBoleto(documentoPagamento, sucesso);
                    break;
                case RetornoErroSicoob retornoRejeicao:
                    // First 401 for this document: clear ErroToken, drop the cached token so
                    // ObterEPreencherTokenSeNecessario has to fetch a new one, then resend.
                    if (retornoRejeicao.ErroToken && !reenvioAposErroTokenEmAndamento)
                    {
                        retornoRejeicao.ErroToken = false;
                        // An empty token makes the validity check fail, so a new token is
                        // requested even if the old one has not expired yet.
                        PagamentoOnline.Token = string.Empty;
                        // The scope is chosen by this document's type.
                        string erroToken = ObterErroToken(documentoPagamento);
                        if (!string.IsNullOrEmpty(erroToken))
                        {
                            documentoPagamento.ErrosPagamento.Add("Erro: [" + erroToken + "] ao registrar o workspace da empresa [" + documentoPagamento.Cendente.Nome + "]");
                            return;
                        }

                        var docsPagamento = new List<DocumentoPagamento>() { documentoPagamento };
                        // The flag is set before the resend and cleared in finally, so another 401
                        // during the resend, or an exception, cannot leave it stuck.
                        reenvioAposErroTokenEmAndamento = true;
                        try
                        {
                            RegistrarRequisicao(docsPagamento);
                        }
                        finally
                        {
                            // Clearing it lets later documents in the same batch get their own
                            // one-time resend.
                            reenvioAposErroTokenEmAndamento = false;
                        }
                        break;
                    }

                    // Errors without ErroToken, and a 401 during a resend, end here as a
                    // rejection.
                    PreencherDadosErro(documentoPagamento, retornoRejeicao);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Query counterpart of PreencherDadosDaRespostaRegistro, with the same one-time token
        /// resend through ConsultarRequisicao.
        /// </summary>
        private void PreencherDadosDaRespostaConsulta(DocumentoPagamento documentoPagamento, object resposta)
        {
            switch (resposta)
            {
                case RetornoSucessoConsultaSicoobV30 sucesso:
                    PreencherDadosSucessoConsulta(documentoPagamento, sucesso);
                    break;
                case RetornoSucessoConsultaPixSicoobV30 sucessoPix:
                    PreencherDadosSucessoConsultaPix(documentoPagamento, sucessoPix);
                    break;
                case RetornoSucessoConsultaTedSicoobV30 sucessoTed:
                    PreencherDadosSucessoConsultaTed(documentoPagamento, sucessoTed);
                    break;
                case RetornoErroSicoob retornoRejeicao:
                    // Same resend rule as for registration. The flag is shared, so a query resend
                    // and a registration resend cannot nest.
                    if (retornoRejeicao.ErroToken && !reenvioAposErroTokenEmAndamento)
                    {
                        retornoRejeicao.ErroToken = false;
                        PagamentoOnline.Token = string.Empty;
                        string erroToken = ObterErroToken(documentoPagamento);
                        if (!string.IsNullOrEmpty(erroToken))
                        {
                            documentoPagamento.ErrosPagamento.Add("Erro: [" + erroToken + "] ao registrar o workspace da empresa [" + documentoPagamento.Cendente.Nome + "]");
                            return;
                        }

                        var docsPagamento = new List<DocumentoPagamento>() { documentoPagamento };
                        reenvioAposErroTokenEmAndamento = true;
                        try
                        {
                            // Runs all three query passes on the one-document list. Only the pass
                            // that matches its type does anything.
                            ConsultarRequisicao(docsPagamento);
                        }
                        finally
                        {
                            reenvioAposErroTokenEmAndamento = false;
                        }
                        break;
                    }

                    PreencherDadosErro(documentoPagamento, retornoRejeicao);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The transfer reply gives the final Pix status, description, endToEndId, amount and
        /// scheduled date.
        /// </summary>
        private void PreencherDadosSucessoPix(DocumentoPagamento documentoPagamento, RetornoSucessoRegistroPixTransferenciaSicoobV30 sucesso)
        {
            documentoPagamento.SituacaoPagamento = ObterStatusRetorno(sucesso.estado);
            documentoPagamento.MensagemPagamento = sucesso.descricao;
            documentoPagamento.ProtocoloPagamentoOnline = sucesso.endToEndId;
            // The amount is parsed with the invariant culture, so the reply's decimal point is a
            // dot.
            documentoPagamento.ValorPago = Convert.ToDecimal(sucesso.valor, CultureInfo.InvariantCulture);
            documentoPagamento.DataPagamento = sucesso.dataAgendamento.ConverteStringParaData("yyyyMMdd");
        }

        /// <summary>
        /// A TED reply has no status text. An empty mensagemErro means settled; any text means
        /// rejected.
        /// </summary>
        private void PreencherDadosSucessoTed(DocumentoPagamento documentoPagamento, RetornoSucessoRegistroTedSicoobV30 sucesso)
        {
            documentoPagamento.SituacaoPagamento = string.IsNullOrEmpty(sucesso.mensagemErro) ? SituacaoDaOcorrenciaEnum.Liquidado : SituacaoDaOcorrenciaEnum.Rejeitado;
            documentoPagamento.MensagemPagamento = sucesso.historico;
            documentoPagamento.LotePagamento = sucesso.idAgendamento;
            documentoPagamento.ProtocoloPagamentoOnline = sucesso.numeroControleIF;
            documentoPagamento.ValorPago = Convert.ToDecimal(sucesso.amount, CultureInfo.InvariantCulture);
            documentoPagamento.DataPagamento = sucesso.dataLancamento.ConverteStringParaData("yyyyMMdd");
        }

        /// <summary>
        /// Reads the boleto payment reply: status, detail text, document number as the lot, and
        /// idPagamento as the protocol. That protocol is what decides which URL the later query
        /// uses.
        /// </summary>
        private void PreencherDadosSucessoBoleto(DocumentoPagamento documentoPagamento, RetornoSucessoRegistroSicoobV30 sucesso)
        {
            documentoPagamento.SituacaoPagamento = ObterStatusRetorno(sucesso.resultado.situacaoPagamento);
            documentoPagamento.MensagemPagamento = sucesso.resultado.descricaoDetalheSituacao;
            documentoPagamento.LotePagamento = sucesso.resultado.numeroDocumento;
            documentoPagamento.ProtocoloPagamentoOnline = sucesso.resultado.idPagamento;
            documentoPagamento.ValorPago = Convert.ToDecimal(sucesso.resultado.valorPagamento, CultureInfo.InvariantCulture);
            documentoPagamento.DataPagamento = sucesso.resultado.dataPagamento.ConverteStringParaData("yyyyMMdd");
        }

        /// <summary>
        /// For a rejected Pix, detalheRejeicao replaces the description, even when it is null.
        /// </summary>
        private void PreencherDadosSucessoConsultaPix(DocumentoPagamento documentoPagamento, RetornoSucessoConsultaPixSicoobV30 sucesso)
        {
            documentoPagamento.SituacaoPagamento = ObterStatusRetorno(sucesso.estado);
            documentoPagamento.MensagemPagamento = sucesso.descricao;
            documentoPagamento.ValorPago = Convert.ToDecimal(sucesso.valor, CultureInfo.InvariantCulture);
            documentoPagamento.DataPagamento = sucesso.dataAgendamento.ConverteStringParaData("yyyyMMdd");
            if (documentoPagamento.SituacaoPagamento == SituacaoDaOcorrenciaEnum.Rejeitado)
            {
                documentoPagamento.MensagemPagamento = sucesso.detalheRejeicao;
            }
        }

        /// <summary>
        /// The boleto query reply is also the shape of the pre-payment lookup.
        /// </summary>
        private void PreencherDadosSucessoConsulta(DocumentoPagamento documentoPagamento, RetornoSucessoConsultaSicoobV30 sucesso)
        {
            var soResult = sucesso.resultado;

            // codigoSituacaoBoletoPagamento is used first and situacaoPagamento only when it is
            // null. The same value becomes the message.
            documentoPagamento.SituacaoPagamento = ObterStatusRetorno(soResult.codigoSituacaoBoletoPagamento ?? soResult.situacaoPagamento);
            documentoPagamento.MensagemPagamento = soResult.codigoSituacaoBoletoPagamento ?? soResult.situacaoPagamento;
            // A null document number keeps the lot saved when the payment was posted.
            documentoPagamento.LotePagamento = soResult.numeroDocumento ?? documentoPagamento.LotePagamento;
            documentoPagamento.ValorPago = Convert.ToDecimal(soResult.valorPagamento, CultureInfo.InvariantCulture);
            documentoPagamento.DataPagamento = soResult.dataPagamento.ConverteStringParaData("yyyyMMdd");
            if (documentoPagamento.SituacaoPagamento == SituacaoDaOcorrenciaEnum.Rejeitado)
            {
                documentoPagamento.MensagemPagamento = soResult.mensagemBloqueioPagamento;
            }
        }

        /// <summary>
        /// The TED query reads situacao for status. The message changes only on rejection, to
        /// mensagemErro.
        /// </summary>
        private void PreencherDadosSucessoConsultaTed(DocumentoPagamento documentoPagamento, RetornoSucessoConsultaTedSicoobV30 sucesso)
        {
            documentoPagamento.SituacaoPagamento = ObterStatusRetorno(sucesso.situacao);
            documentoPagamento.ValorPago = Convert.ToDecimal(sucesso.amount, CultureInfo.InvariantCulture);
            documentoPagamento.DataPagamento = sucesso.dataLancamento.ConverteStringParaData("yyyyMMdd");
            if (documentoPagamento.SituacaoPagamento == SituacaoDaOcorrenciaEnum.Rejeitado)
            {
                documentoPagamento.MensagemPagamento = sucesso.mensagemErro;
            }
        }

        /// <summary>
        /// Rejects the document and adds one error line.
        /// </summary>
        private void PreencherDadosErro(DocumentoPagamento documentoPagamento, RetornoErroSicoob retornoRejeicao)
        {
            documentoPagamento.SituacaoPagamento = SituacaoDaOcorrenciaEnum.Rejeitado;

            string mensagem, codigo;
            // When the errors list has entries, only the first is used, written as "code, title -
            // detail".
            if (retornoRejeicao.errors.Any())
            {
                var erro = retornoRejeicao.errors.FirstOrDefault();
                documentoPagamento.ErrosPagamento.Add(erro?.code + ", " + erro?.title + " - " + erro?.detail);
            }
            else
            {
                // ?? binds more weakly than +, so the last fallback is title + " - " + detail. For
                // example, with no mensagens and no moreInformation, a title T and detail D give
                // "T - D".
                mensagem = retornoRejeicao.mensagens?.FirstOrDefault()?.mensagem ?? retornoRejeicao.moreInformation ?? retornoRejeicao.title + " - " + retornoRejeicao.detail;
                codigo = retornoRejeicao.mensagens?.FirstOrDefault()?.codigo ?? retornoRejeicao.httpCode ?? retornoRejeicao.status;
                documentoPagamento.ErrosPagamento.Add(codigo + " - " + mensagem);
            }
        }

        /// <summary>
        /// Maps the bank's status text to the internal status. Letter case is ignored, because the
        /// text is uppercased first.
        /// </summary>
        private SituacaoDaOcorrenciaEnum ObterStatusRetorno(string statusPagamento)
        {
            // ToUpper uses the current culture; a null status throws here.
            switch (statusPagamento.ToUpper())
            {
                case "INCLUIDO":
                case "INCLUSÃO ONLINE":
                case "EM APROVAÇÃO":
                case "PENDENTE":
                case "AGENDADO":
                case "EM ANÁLISE AGUARD. ENVIO":
                case "EM ANÁLISE DE APROVAÇÃO":
                case "EM_PROCESSAMENTO":
                    return SituacaoDaOcorrenciaEnum.Agendado;
                case "EXT - EFETIVADO":
                case "EFETIVADO":
                case "EFETUADO":
                case "EFETIVAÇÃO":
                case "EFETUADOS":
                case "APROVADO":
                case "RECEBIDO":
                case "FINALIZADO":
                case "FINALIZADO_SUCESSO":
                    return SituacaoDaOcorrenciaEnum.Liquidado;
                case "NÃO EFETUADO":
                case "FINALIZADO_REJEICAO":
                case "REJEITADO":
                case "NÃO_REALIZADO":
                    return SituacaoDaOcorrenciaEnum.Rejeitado;
                case "CANCELADO":
                    return SituacaoDaOcorrenciaEnum.Cancelado;
                // Unknown text counts as scheduled rather than failed. For example, "PROCESSANDO"
                // gives Agendado.
                default:
                    return SituacaoDaOcorrenciaEnum.Agendado;
            }
        }

        /// <summary>
        /// Copies the token, registration URI, keys, certificate and environment into the shared
        /// communicator before a request.
        /// </summary>
        private void PreencherDadosParaComunicacao(DocumentoPagamento documentoPagamento)
        {
            ComunicadorWebService.Token = PagamentoOnline.Token;
            ComunicadorWebService.WsBaseUri = PagamentoOnline.WsUriRegistro;

            ComunicadorWebService.ChaveAutenticacao1 = PagamentoOnline.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = PagamentoOnline.ChaveAutenticacao2;
            // Only the text before the first '-' in the account number is kept, followed by the
            // check digit; for example, "12345-6" with digit 6 gives "123456".
            ComunicadorWebService.Identificador = documentoPagamento.ContaSacado.NumeroDaConta.Split('-')[0] + documentoPagamento.ContaSacado.DigitoVerificadorDaConta;
            ComunicadorWebService.Certificado = (System.Security.Cryptography.X509Certificates.X509Certificate2)PagamentoOnline.Certificado;
            ComunicadorWebService.TipoDeAmbiente = PagamentoOnline.TipoDeAmbiente;
        }

        /// <summary>
        /// Key lookup body: the payee's key in the format for its type, plus the date as
        /// yyyy-MM-dd.
        /// </summary>
        private JsonObject ObterCorpoPix(DocumentoPagamento documentoPagamento)
        {
            var singleObj = new JsonObject()
            {
                { "chave", ObterChavePix(documentoPagamento.ContaCedente.ChavePix, documentoPagamento.ContaCedente.TipoChavePix) },
                { "dataAgendamento", documentoPagamento.DataPagamento.ToString("yyyy-MM-dd") }
            };
            return singleObj;
        }

        /// <summary>
        /// Formats a Pix key by its type. Email and random keys are only trimmed, CPF/CNPJ loses
        /// symbols, and an unknown type gives an empty string.
        /// </summary>
        private object ObterChavePix(string valorChavePix, TipoChavePixEnum tipoChavePix)
        {
            switch (tipoChavePix)
            {
                case TipoChavePixEnum.ChaveTelefone:
                    // Phone keys lose symbols and any '+' before the length checks.
                    var tel = valorChavePix?.RemovaSimbolos()?.Replace("+", null);
                    // 13 digits are taken as already including the country code; for example,
                    // "5511987654321" becomes "+5511987654321".
                    if (tel != null && tel.Length == 13)
                        return "+" + tel;

                    // Otherwise the number is padded to 11 digits, and the first two become the
                    // area code. For example, "11987654321" becomes "+55" + "11" + "987654321".
                    var ddd = (tel ?? "0").PadLeft(11, '0').Substring(0, 2);
                    var tel9Digitos = (tel ?? "0").PadLeft(11, '0').Substring(2, 9);
                    return "+55" + ddd + tel9Digitos;
                case TipoChavePixEnum.ChaveEmail:
                    return valorChavePix?.Trim();
                case TipoChavePixEnum.ChaveCpfCnpj:
                    return valorChavePix?.RemovaSimbolos()?.Trim();
                case TipoChavePixEnum.ChaveAleatoria:
                    return valorChavePix?.Trim();
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// With a payee key, the transfer points to the lookup's endToEndId and marks itself CHAVE,
        /// without a destination block. Without a key, it is MANUAL and carries the full
        /// destination.
        /// </summary>
        private JsonObject ObterCorpoPixTrasf(DocumentoPagamento documentoPagamento)
        {
            var singleObj = new JsonObject();

            if (string.IsNullOrEmpty(documentoPagamento.ContaCedente.ChavePix) == false)
            {
                singleObj.Add("endToEndId", documentoPagamento.ProtocoloPagamentoOnline);
                // The amount uses the pt-BR culture with two decimals; for example, 1234.5 is sent
                // as "1.234,50".
                singleObj.Add("valor", documentoPagamento.ValorPagamento.ToString("N2",new CultureInfo("pt-BR")));
                singleObj.Add("repeticao", false);
                singleObj.Add("meioIniciacao", "CHAVE");
                singleObj.Add("dataAgendamento", documentoPagamento.DataPagamento.ToString("yyyy-MM-dd"));
                singleObj.Add("origem", ObterOrigem(documentoPagamento));
                return singleObj;
            }

            // The MANUAL body has the same fields as the key body, except that destino replaces
            // endToEndId.
            singleObj.Add("valor", documentoPagamento.ValorPagamento.ToString("N2", new CultureInfo("pt-BR")));
            singleObj.Add("repeticao", false);
            singleObj.Add("meioIniciacao", "MANUAL");
            singleObj.Add("dataAgendamento", documentoPagamento.DataPagamento.ToString("yyyy-MM-dd"));
            singleObj.Add("origem", ObterOrigem(documentoPagamento));
            singleObj.Add("destino", ObterDestino(documentoPagamento));
            return singleObj;
        }

        /// <summary>
        /// The paying side of a Pix comes from the sacado account and person. Its ispb is the
        /// configured ChaveAutenticacao3, and name, account and agency are limited through
        /// MaxLength.
        /// </summary>
        private JsonObject ObterOrigem(DocumentoPagamento documentoPagamento)
        {
            IIdentificacaoDaContaCorrente ic = documentoPagamento.ContaSacado;

            var singleObj = new JsonObject()
            {
                { "ispb", PagamentoOnline.ChaveAutenticacao3 },
                { "cpfCnpj", documentoPagamento.Sacado.CnpjCpf.RemovaSimbolos().RemovaEspacos() },
                { "nome", documentoPagamento.Sacado.Nome.MaxLength(140) },
                { "conta", (ic.NumeroDaConta + ic.DigitoVerificadorDaConta).MaxLength(20) },
                { "agencia", (ic.NumeroDaAgencia + ic.DigitoVerificadorDaAgencia).MaxLength(4) },
                { "tipo", ConverterTipoConta(ic.TipoConta) }
            };
            return singleObj;
        }

        /// <summary>
        /// The receiving side comes from the cedente account and person. Its ispb is looked up from
        /// the bank code, and the payee's formatted key goes in chaveDict.
        /// </summary>
        private JsonObject ObterDestino(DocumentoPagamento documentoPagamento)
        {
            IIdentificacaoDaContaCorrente ic = documentoPagamento.ContaCedente;

            // Gives null when BancoIspb finds no entry.
            var bancoIspb = ObterBancoIspb(ic);

            var singleObj = new JsonObject()
            {
                { "ispb", bancoIspb },
                { "cpfCnpj", documentoPagamento.Cendente.CnpjCpf.RemovaSimbolos().RemovaEspacos() },
                { "nome", documentoPagamento.Cendente.Nome.MaxLength(140) },
                { "conta", (ic.NumeroDaConta + ic.DigitoVerificadorDaConta).MaxLength(20) },
                { "agencia", (ic.NumeroDaAgencia + ic.DigitoVerificadorDaAgencia).MaxLength(4) },
                { "tipo", ConverterTipoConta(ic.TipoConta) },
                { "chaveDict", ObterChavePix(ic.ChavePix, ic.TipoChavePix) },
                { "boolFavorecido", false },
            };
            return singleObj;
        }

        /// <summary>
        /// TED body: debtor, creditor account and creditor person, with the date as yyyy-MM-dd and
        /// the amount formatted by the en-US helper with two decimals.
        /// </summary>
        private JsonObject ObterCorpoTed(DocumentoPagamento documentoPagamento)
        {
            // historico falls back to an empty string when the document has no message.
            var singleObj = new JsonObject()
            {
                {"debtorAccount", ObterContaDebito(documentoPagamento)},
                {"creditorAccount", ObterContaCredito(documentoPagamento)},
                {"creditor", ObterCredito(documentoPagamento)},
                {"date", documentoPagamento.DataPagamento.ToString("yyyy-MM-dd")},
                {"amount", documentoPagamento.ValorPagamento.FormatarValorEmFormatoCulturaEnUsComDecimais(2)},
                {"finalidade", documentoPagamento.FinalidadeDocTed},
                {"numeroPa", documentoPagamento.NumeroParcelaNotificacao},
                {"historico", documentoPagamento.MensagemPagamento ?? string.Empty },

            };
            return singleObj;
        }

        /// <summary>
        /// The creditor person is the cedente, with its document number stripped of symbols and
        /// spaces.
        /// </summary>
        private JsonObject ObterCredito(DocumentoPagamento documentoPagamento)
        {
            var singleObj = new JsonObject()
            {
                {"personType", ObterTipoInscricaoTed(documentoPagamento.Cendente.TipoDeInscricao)},
                {"cpfCnpj", documentoPagamento.Cendente.CnpjCpf.RemovaSimbolos().RemovaEspacos()},
                {"name", documentoPagamento.Cendente.Nome}
            };

            return singleObj;
        }

        /// <summary>
        /// The creditor account includes the payee bank's ispb, agency plus digit limited to four
        /// characters, and account plus digit.
        /// </summary>
        private JsonObject ObterContaCredito(DocumentoPagamento documentoPagamento)
        {
            IIdentificacaoDaContaCorrente ic = documentoPagamento.ContaCedente;

            var bancoIspb = ObterBancoIspb(ic);

            var singleObj = new JsonObject()
            {
                {"ispb", bancoIspb },
                {"issuer", (ic.NumeroDaAgencia + ic.DigitoVerificadorDaAgencia).MaxLength(4)},
                {"number", ic.NumeroDaConta + ic.DigitoVerificadorDaConta },
                {"accountType", ObterTipoDeContaTed(ic.TipoConta)},
                {"personType", ObterTipoInscricaoTed(documentoPagamento.Cendente.TipoDeInscricao)}
            };

            return singleObj;
        }

        /// <summary>
        /// The debtor account uses the configured ChaveAutenticacao3 as ispb and ChaveAutenticacao2
        /// as numCooperativa. The account plus digit goes into both numcontaCorrente and number.
        /// </summary>
        private JsonObject ObterContaDebito(DocumentoPagamento documentoPagamento)
        {
            IIdentificacaoDaContaCorrente ic = documentoPagamento.ContaSacado;

            var singleObj = new JsonObject()
            {
                {"ispb", PagamentoOnline.ChaveAutenticacao3 },
                {"numCooperativa", PagamentoOnline.ChaveAutenticacao2 },
                {"numcontaCorrente", ic.NumeroDaConta + ic.DigitoVerificadorDaConta },
                {"issuer", (ic.NumeroDaAgencia + ic.DigitoVerificadorDaAgencia).MaxLength(4)},
                {"number", ic.NumeroDaConta + ic.DigitoVerificadorDaConta },
                {"accountType", ObterTipoDeContaTed(ic.TipoConta)},
                {"personType", ObterTipoInscricaoTed(documentoPagamento.Sacado.TipoDeInscricao)}
            };
            return singleObj;
        }

        /// <summary>
        /// CPF gives NATURAL_PERSON; CNPJ and any other type give LEGAL_PERSON.
        /// </summary>
        private object ObterTipoInscricaoTed(EnumTipoDeInscricaoGenerico tipoDeInscricao)
        {
            switch (tipoDeInscricao)
            {
                case EnumTipoDeInscricaoGenerico.Cpf:
                    return "NATURAL_PERSON";
                case EnumTipoDeInscricaoGenerico.Cnpj:
                default:
                    return "LEGAL_PERSON";
            }
        }

        /// <summary>
        /// Account type codes for TED; unlisted types fall back to the checking-account code.
        /// </summary>
        private object ObterTipoDeContaTed(TipoContaBancariaEnum tipoConta)
        {
            switch (tipoConta)
            {
                case TipoContaBancariaEnum.ContaCorrente:
                    return "CACC";
                case TipoContaBancariaEnum.ContaPoupanca:
                    return "SVGS";

                case TipoContaBancariaEnum.ContaPagamento:
                    return "TRAN";
                default:
                    return "CACC";
            }
        }

        /// <summary>
        /// Boleto payment body. The amount is sent both as valorBoleto and as amount.
        /// aceitaValorDivergente is always false, and the cedente fills the bearer fields.
        /// </summary>
        private JsonObject ObterCorpoBoleto(DocumentoPagamento documentoPagamento, string identificadorConsulta)
        {
            var singleObj = new JsonObject()
            {
                {"identificadorConsulta", identificadorConsulta},
                {"valorBoleto", documentoPagamento.ValorPagamento.FormatarValorEmFormatoCulturaEnUsComDecimais(2)},
                {"valorDescontoAbatimento", documentoPagamento.ValorDesconto.FormatarValorEmFormatoCulturaEnUsComDecimais(2)},
                {"valorMultaMora", documentoPagamento.ValorDeMulta.FormatarValorEmFormatoCulturaEnUsComDecimais(2)},
                {"aceitaValorDivergente", false },
                {"numeroCpfCnpjPortador", documentoPagamento.Cendente.CnpjCpf.RemovaSimbolos().RemovaEspacos()},
                {"nomePortador", documentoPagamento.Cendente.Nome},
                {"amount", documentoPagamento.ValorPagamento.FormatarValorEmFormatoCulturaEnUsComDecimais(2)},
                {"date", documentoPagamento.DataPagamento.ToString("yyyy-MM-dd")},
                {"debtorAccount", ObterDadosContaDebito(documentoPagamento)}
            };
            return singleObj;
        }

        private JsonObject ObterDadosContaDebito(DocumentoPagamento documentoPagamento)
        {
            IIdentificacaoDaContaCorrente ic = documentoPagamento.ContaSacado;
            // The boleto body sends accountType and personType as numbers. A checking account is
            // forced to 0, and other types send their enum value.
            var singleObj = new JsonObject()
            {
                {"issuer", (ic.NumeroDaAgencia + ic.DigitoVerificadorDaAgencia).MaxLength(4)},
                {"number", ic.NumeroDaConta + ic.DigitoVerificadorDaConta },
                {"accountType", ic.TipoConta == TipoContaBancariaEnum.ContaCorrente ? 0 : ic.TipoConta.To<int>() },
                {"personType", documentoPagamento.Sacado.TipoDeInscricao.To<int>() }
            };
            return singleObj;
        }

        /// <summary>
        /// Account type text for Pix; unlisted types count as CORRENTE.
        /// </summary>
        private string ConverterTipoConta(TipoContaBancariaEnum tipoConta)
        {
            switch (tipoConta)
            {
                case TipoContaBancariaEnum.ContaCorrente:
                    return "CORRENTE";
                case TipoContaBancariaEnum.ContaPagamento:
                    return "PAGAMENTO";
                case TipoContaBancariaEnum.ContaPoupanca:
                    return "POUPANCA";
                default:
                    return "CORRENTE";
            }
        }

        /// <summary>
        /// Tests the connection by forcing a fresh token with the boleto scope. Success returns a
        /// message containing the token, and failure returns the error text.
        /// </summary>
        protected override object TestarComunicacaoComunicacao()
        {
            // Clearing both the token and its validity makes the next call skip the cache.
            PagamentoOnline.Token = string.Empty;
            PagamentoOnline.ValidadeToken = DateTime.MinValue;
            var erro = ObterEPreencherTokenSeNecessario("pagamentos_consulta pagamentos_inclusao pagamentos_alteracao");
            return string.IsNullOrEmpty(erro) ? "Teste de comunicação realizado com sucesso! Token Gerado:[" + PagamentoOnline.Token + "]" : erro;
        }

        /// <summary>
        /// Returns null when a usable token exists or a new one is stored; otherwise it returns an
        /// error text. It leaves the communicator's base URI on the token endpoint, which is why
        /// PreencherDadosParaComunicacao must run before the next request.
        /// </summary>
        private string ObterEPreencherTokenSeNecessario(string escopo)
        {
            // A token is reused only while it is non-empty and its expiry is still in the future.
            if (string.IsNullOrEmpty(PagamentoOnline.Token) == false && PagamentoOnline.ValidadeToken > DateTime.Now)
                return null;

            // Fetching a token needs the token URI, all three keys, the certificate and the scope,
            // and all of them are set on the shared communicator.
            ComunicadorWebService.WsBaseUri = PagamentoOnline.WsUriToken;

            ComunicadorWebService.ChaveAutenticacao1 = PagamentoOnline.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = PagamentoOnline.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = PagamentoOnline.ChaveAutenticacao3;
            ComunicadorWebService.Certificado = (System.Security.Cryptography.X509Certificates.X509Certificate2)PagamentoOnline.Certificado;
            ComunicadorWebService.Escopo = escopo;

            // The result is a RetornoErroSicoob, a TokenSicoobV30 or some other object, and each
            // case is handled below.
            var TokenSicoob = ComunicadorWebService.ObterToken(null);

            Type tipoRetornoToken = TokenSicoob.GetType();
            // The error text is the HTTP code followed by the trimmed error_description, then the
            // trimmed error, then httpMessage, whichever comes first that is not null.
            if (tipoRetornoToken == typeof(RetornoErroSicoob))
            {
                var token = (RetornoErroSicoob)TokenSicoob;
                return token.httpCode + " - " + (token.error_description?.Trim() ?? token.error?.Trim() ?? token.httpMessage);
            }

            // Any other result type is returned as text through ToString and counts as an error.
            if (tipoRetornoToken != typeof(TokenSicoobV30))
                return TokenSicoob.ToString();

            var tokenV30 = (TokenSicoobV30)TokenSicoob;
            // The stored token is the type and the value joined by a space, which is how the
            // communicator receives it.
            PagamentoOnline.Token = tokenV30.token_type + " " + tokenV30.access_token;
            // The expiry is local time plus expires_in seconds; for example, 300 gives five
            // minutes from now, compared against DateTime.Now at the next check.
            PagamentoOnline.ValidadeToken = DateTime.Now.AddSeconds(tokenV30.expires_in);
            return null;
        }

        /// <summary>
        /// Results are written directly onto the documents, so the registration reply is
        /// PagamentoOnline itself and the argument is ignored.
        /// </summary>
        protected override IPagamentoOnline ConverterRespostaRegistro(object respostaDoWebService) => PagamentoOnline;

        /// <summary>
        /// This API has no credentialing step, so the call always throws.
        /// </summary>
        protected internal override object Credenciamento() => throw new Exception("API não possui credecimento!");

        /// <summary>
        /// Looks up the ispb from the part of the bank code before the first '-'; for example,
        /// "001-9" is looked up as "001". A null bank code gives null.
        /// </summary>
        private string ObterBancoIspb(IIdentificacaoDaContaCorrente contaBancaria)
        {
            var ispb = BancoIspb.ObterPor(contaBancaria.CodigoDoBanco?.Split('-')[0])?.CodigoIspb;
            return ispb;
        }
    }
}

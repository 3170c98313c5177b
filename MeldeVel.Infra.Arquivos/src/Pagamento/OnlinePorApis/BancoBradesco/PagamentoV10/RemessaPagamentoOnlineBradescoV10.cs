/*
 * Registers and queries payments on Bradesco's online APIs for three kinds of document: barcode
 * collections (arrecadação), boletos and TEDs. It writes status, amounts, dates, raw JSON and
 * errors back onto each DocumentoPagamento. ProcessarNoWebService first makes sure an access token
 * is cached on PagamentoOnline, then copies credentials into the shared ComunicadorWebService and
 * walks the documents kind by kind, building a JSON body or query parameters, calling
 * ExecutarRequisicao and mapping the HTTP status to a typed success or error object. Boletos go
 * through a validation call first, and the control number it returns is carried into the payment
 * body. A 401 clears the token, renews it and reruns the flow for that one document, at most once,
 * guarded by repetindoAposRenovacaoToken.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoBradesco.PagamentoV10.Retorno;
using MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoBradesco.PagamentoV10.Retorno.RegistrosBoleto;
using MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoBradesco.PagamentoV10.Retorno.RegistrosBoletoArrecadacao;
using MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoBradesco.PagamentoV10.Retorno.RegistrosTed;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using RestSharp;
using RestSharp.Deserializers;
using SimpleJson;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoBradesco.PagamentoV10
{
    /// <summary>
    /// The communicator's fields and the retry flag are instance state that every request in a run
    /// reads and overwrites, so the order in which methods fill them matters throughout the class.
    /// </summary>
    public class RemessaPagamentoOnlineBradescoV10 : BasePagamentoOnline, IVisualizacaoDeJsonPagamento
    {
        /// <summary>
        /// Length of a cleaned CPF; the TED inscription helpers treat any other length as a CNPJ
        /// and slice it at CNPJ positions.
        /// </summary>
        private const int TamanhoCpf = 11;
        /// <summary>
        /// Values sent as formaPagamento in the boleto body, chosen by ObterFormaPagamento: 2 for a
        /// debit from a current account, 3 for a debit from savings.
        /// </summary>
        private const int DebitoContaCorrente = 2;
        private const int DebitoContaPoupanca = 3;
        /// <summary>
        /// Width the boleto and validator bodies require for the barcode; a shorter cleaned code is
        /// left-padded with zeros, so a 47-digit line gains 7 leading zeros, and a longer one is
        /// sent unchanged.
        /// </summary>
        private const int TamanhoDoCampoCodigoDeBarras = 54;
        /// <summary>
        /// True only while a document is being resent after a 401 and token renewal; the response
        /// handlers check it so a second 401 is recorded as an error instead of starting another
        /// renewal.
        /// </summary>
        private bool repetindoAposRenovacaoToken;

        /// <summary>
        /// Creates the V10 communicator and API descriptor that every request of this instance
        /// uses.
        /// </summary>
        public RemessaPagamentoOnlineBradescoV10()
        {
            ComunicadorWebService = new PagamentoOnlineBradescoComunicadorV10();
            PagamentoOnlineApi = new PagamentoOnlineBradescoV10();
        }

        /// <summary>
        /// Builds the JSON bodies a registration run would send, without sending anything, in the
        /// same kind order RegistrarRequisicao uses: collections, then boletos, then TEDs.
        /// </summary>
        public object ObterCorpoParaVisualizacao(List<DocumentoPagamento> documentos)
        {
            // Only registration has a body to show; queries use GET with parameters, so any other
            // process raises the shared visualization error.
            if (ProcessoWebService != EnumTipoProcessoWebService.RegistroPagamento)
                throw VisualizacaoDeJson.ErroDeProcessoSemVisualizacao(ProcessoWebService, PagamentoOnline.CodigoApi);

            // ObterCorpoTributos and ObterCorpoBoleto assign a new ProtocoloPagamentoOnline to
            // each document as they build its body, so previewing changes those documents' ids.
            // ObterCorpoBoleto also reads AutenticacaoPagamento, which only the validator call
            // fills.
            return VisualizacaoDeJson.CorpoUnicoOuLista(
                ObterDocumentosDoTipo(documentos, EnumTipoPagamentoOnline.PagamentoArrecadacao).Select(ObterCorpoTributos)
                    .Concat(ObterDocumentosDoTipo(documentos, EnumTipoPagamentoOnline.PagamentoBoleto)
                        .Select(ObterCorpoBoleto))
                    .Concat(ObterDocumentosDoTipo(documentos, EnumTipoPagamentoOnline.PagamentoTed)
                        .Select(ObterCorpoTed)));
        }

        /// <summary>
        /// Returns a lazy filter, so the documents are matched by TipoPagamento only when the
        /// caller enumerates the result.
        /// </summary>
        private static IEnumerable<DocumentoPagamento> ObterDocumentosDoTipo(List<DocumentoPagamento> documentos,
            EnumTipoPagamentoOnline tipoPagamento)
        {
            return documentos.Where(documento => documento.TipoPagamento == tipoPagamento);
        }


        ///<summary>
        /// Faz o processamento requisitado
        ///</summary>
        protected internal override object ProcessarNoWebService()
        {
            // The same list is updated in place and returned; ConverterRespostaRegistro later
            // hands back PagamentoOnline, which holds these updated documents.
            var docsPagamento = PagamentoOnline.DocumentosPagamento;

            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.RegistroPagamento:
                    // The token is checked before PreencherDadosParaComunicacao runs. A token
                    // request repoints the communicator at WsUriToken, and only the later fill
                    // sets the registration URI and copies the new token.
                    if (ValidarToken(docsPagamento))
                        RegistrarRequisicao(docsPagamento);

                    // The list is returned even when the token failed; in that case every document
                    // carries the token error and no request was sent.
                    return docsPagamento;

                case EnumTipoProcessoWebService.ConsultarPagamento:
                    // Queries follow the same token check but refill the communicator per document
                    // inside each ConsultarLote method.
                    if (ValidarToken(docsPagamento))
                        ConsultarRequisicao(docsPagamento);
                    return docsPagamento;

                default:
                    // Any process other than registration or query fails the whole run with an
                    // exception that names the process and bank code.
                    throw new Exception("Processo [" + ProcessoWebService.GetDescription() + "] não implementado para o banco [" + PagamentoOnlineApi.BancoCodigo + "]!");
            }
        }

        /// <summary>
        /// Returns true when a usable token is cached or was just obtained. On failure it adds the
        /// error text to every document and returns false, which stops the run before any payment
        /// request.
        /// </summary>
        private bool ValidarToken(List<DocumentoPagamento> documentos)
        {
            // Only the first document's type is checked, and every supported type leads to the
            // same token request, so one check covers the whole list.
            string erroToken = ObterErroToken(documentos.FirstOrDefault());

            var possuiErroToken = !string.IsNullOrEmpty(erroToken);

            // Errors go onto PagamentoOnline.DocumentosPagamento, which is the same list
            // ProcessarNoWebService passed in.
            if (possuiErroToken)
                PagamentoOnline.DocumentosPagamento.ForEach(d => d.ErrosPagamento.Add(erroToken));

            return !possuiErroToken;
        }

        /// <summary>
        /// Sends every collection, then every boleto, then every TED, one request per document. The
        /// 401 retry also calls this with a one-item list, where only the sender matching that
        /// document's type finds anything to send.
        /// </summary>
        private void RegistrarRequisicao(List<DocumentoPagamento> docsPagamento)
        {
            // Called without parameters, so ParametrosApi becomes an empty list and any query
            // parameters left from an earlier call are dropped.
            PreencherDadosParaComunicacao();
            EnviarLoteTributos(docsPagamento);
            EnviarLoteBoleto(docsPagamento);
            EnviarLoteTed(docsPagamento);
        }

        /// <summary>
        /// Queries collections, boletos and TEDs in that order. It does not refill the communicator
        /// itself, because each per-document step fills it with that document's parameters.
        /// </summary>
        private void ConsultarRequisicao(List<DocumentoPagamento> docsConsulta)
        {
            ConsultarLoteTributos(docsConsulta);
            ConsultarLoteBoleto(docsConsulta);
            ConsultarLoteTed(docsConsulta);
        }

        /// <summary>
        /// Issues one GET per collection document, looking it up by the idTransacao generated when
        /// it was registered.
        /// </summary>
        private void ConsultarLoteTributos(List<DocumentoPagamento> docsConsulta)
        {
            var tiposDocumento = new List<EnumTipoPagamentoOnline>
            {
                EnumTipoPagamentoOnline.PagamentoArrecadacao
            };

            var documentos = docsConsulta
                .Where(c => tiposDocumento.Contains(c.TipoPagamento))
                .ToList();

            if (!documentos.Any())
                return;

            foreach (var documentoPagamento in documentos)
            {
                // Parameters are rebuilt for each document, and PreencherDadosParaComunicacao
                // replaces the previous set before the request.
                var parametrosApi = PreencherParametrosDeComunicacaoTributos(documentoPagamento);

                PreencherDadosParaComunicacao(parametrosApi);
                ConsultarPagamento<RetornoSucessoConsultaTributosBradescoV10>(documentoPagamento);
            }
        }

        private void ConsultarLoteBoleto(List<DocumentoPagamento> docsConsulta)
        {
            var tiposDocumento = new List<EnumTipoPagamentoOnline>
            {
                EnumTipoPagamentoOnline.PagamentoBoleto
            };

            var documentos = docsConsulta
                .Where(c => tiposDocumento.Contains(c.TipoPagamento))
                .ToList();

            if (!documentos.Any())
                return;

            foreach (var documentoPagamento in documentos)
            {
                // Boletos are looked up by the payer's bank, agency and account plus the
                // transactionId created at registration.
                var parametrosApi = PreencherParametrosDeComunicacaoBoleto(documentoPagamento);

                PreencherDadosParaComunicacao(parametrosApi);
                ConsultarPagamento<RetornoSucessoConsultaBoletoBradescoV10>(documentoPagamento);
            }
        }

        private void ConsultarLoteTed(List<DocumentoPagamento> docsConsulta)
        {
            var tiposDocumento = new List<EnumTipoPagamentoOnline>
            {
                EnumTipoPagamentoOnline.PagamentoTed
            };

            var documentos = docsConsulta
                .Where(c => tiposDocumento.Contains(c.TipoPagamento))
                .ToList();

            if (!documentos.Any())
                return;

            foreach (var documentoPagamento in documentos)
            {
                // TEDs are looked up by the identifier returned at registration and the payment
                // date.
                var parametrosApi = ObterParametrosDeComunicacaoTed(documentoPagamento);

                PreencherDadosParaComunicacao(parametrosApi);
                ConsultarPagamento<RetornoSucessoConsultaTedBradescoV10>(documentoPagamento);
            }
        }


        /// <summary>
        /// Query parameters for one collection; tipoConsulta and segmentoConsulta are fixed values
        /// sent as given.
        /// </summary>
        private List<IParametroApi> PreencherParametrosDeComunicacaoTributos(DocumentoPagamento documentoPagamento)
        {
            return new List<IParametroApi>
            {
                new ParametroApi {Nome = "tipoConsulta", Valor = "3"},
                new ParametroApi {Nome = "segmentoConsulta", Valor = "99"},
                new ParametroApi {Nome = "dataInicial", Valor = $"{documentoPagamento.DataPagamento}"},
                new ParametroApi {Nome = "dataFinal", Valor = $"{documentoPagamento.DataPagamento}"},
                new ParametroApi {Nome = "idTransacao", Valor = documentoPagamento.ProtocoloPagamentoOnline},
            };
        }

        /// <summary>
        /// Query parameters for one boleto, with layout version fixed at "001".
        /// </summary>
        private List<IParametroApi> PreencherParametrosDeComunicacaoBoleto(DocumentoPagamento documentoPagamento)
        {
            return new List<IParametroApi>
            {
                new ParametroApi {Nome = "versaoLayout", Valor = "001"},
                new ParametroApi {Nome = "numeroBanco", Valor = documentoPagamento.ContaSacado.CodigoDoBanco},
                new ParametroApi {Nome = "numeroAgencia", Valor = documentoPagamento.ContaSacado.NumeroDaAgencia},
                new ParametroApi {Nome = "numeroConta", Valor = documentoPagamento.ContaSacado.NumeroDaConta},
                new ParametroApi {Nome = "transactionId", Valor = documentoPagamento.ProtocoloPagamentoOnline}
            };
        }


        /// <summary>
        /// Query parameters for one TED.
        /// </summary>
        private List<IParametroApi> ObterParametrosDeComunicacaoTed(DocumentoPagamento documentoPagamento)
        {
            return new List<IParametroApi>
            {
                new ParametroApi {Nome = "numeroDocumento", Valor = documentoPagamento.ProtocoloPagamentoOnline},
                new ParametroApi
                {
                    Nome = "dataOperacao",
                    Valor = documentoPagamento.DataPagamento.ConverteDataParaString("dd.MM.yyyy")
                },
            };
        }

        /// <summary>
        /// Registers each collection document with its own POST; the body step also stamps a new
        /// transaction id on the document.
        /// </summary>
        private void EnviarLoteTributos(List<DocumentoPagamento> docsPagamento)
        {
            var tiposDocumento = new List<EnumTipoPagamentoOnline>
            {
                EnumTipoPagamentoOnline.PagamentoArrecadacao
            };

            var documentos = docsPagamento
                .Where(c => tiposDocumento.Contains(c.TipoPagamento))
                .ToList();

            if (!documentos.Any())
                return;

            foreach (var documentoPagamento in documentos)
            {
                var objCorpo = ObterCorpoTributos(documentoPagamento);
                ProcessarEnvioPagamento<RetornoSucessoRegistroTributosBradescoV10>(documentoPagamento, objCorpo);
            }
        }

        /// <summary>
        /// Registers each boleto in two steps, validation then payment, and skips the payment when
        /// validation rejected the document.
        /// </summary>
        private void EnviarLoteBoleto(List<DocumentoPagamento> docsPagamento)
        {
            var tiposDocumento = new List<EnumTipoPagamentoOnline>
            {
                EnumTipoPagamentoOnline.PagamentoBoleto
            };

            var documentos = docsPagamento
                .Where(c => tiposDocumento.Contains(c.TipoPagamento))
                .ToList();

            if (!documentos.Any())
                return;

            foreach (var documentoPagamento in documentos)
            {
                // Captured before validation because a 401 during validation resends this boleto
                // through RegistrarRequisicao, which gives the document a new id; a changed id
                // shows the payment was already sent.
                var protocoloAntesDaValidacao = documentoPagamento.ProtocoloPagamentoOnline;
                // Stores the validator's control number in AutenticacaoPagamento, or marks the
                // document Rejeitado through PreencherDadosErro.
                ProcessarValidadorPagamento(documentoPagamento);
                if(documentoPagamento.SituacaoPagamento == SituacaoDaOcorrenciaEnum.Rejeitado)
                    continue;
                // A token renewal during validation already resent this boleto under a new id.
                if (documentoPagamento.ProtocoloPagamentoOnline != protocoloAntesDaValidacao)
                    continue;
                // The boleto body sends AutenticacaoPagamento as numeroCtrlCip, so validation must
                // run first for the value to be present.
                var objCorpo = ObterCorpoBoleto(documentoPagamento);
                ProcessarEnvioPagamento<RetornoSucessoRegistroBoletoBradescoV10>(documentoPagamento, objCorpo);
            }
        }

        /// <summary>
        /// POSTs the barcode and payer account to the title-validation endpoint. Its response goes
        /// through the same registration handler, including the 401 retry, and its result is typed
        /// as the validator response.
        /// </summary>
        private void ProcessarValidadorPagamento(DocumentoPagamento documentoPagamento)
        {
            var objCorpo = ObterCorpoValidador(documentoPagamento);
            var complementoUrl = "boleto/pagamento-cobranca/v1/cobranca-valida-titulo-pagamento/validaTituloPagamento";
            // This call also overwrites JsonEnviadoNaApi and JsonRetornoApi; the payment call that
            // follows overwrites them again.
            EnviarPagamento<RetornoSucessoValidadorBoletoBradescoV10>(objCorpo, documentoPagamento, complementoUrl);
            
        }

        /// <summary>
        /// Registers each TED with its own POST; unlike the other kinds, no id is generated here,
        /// and the bank's transfer identifier is stored on success.
        /// </summary>
        private void EnviarLoteTed(List<DocumentoPagamento> docsPagamento)
        {
            var tiposDocumento = new List<EnumTipoPagamentoOnline>
            {
                EnumTipoPagamentoOnline.PagamentoTed
            };

            var documentos = docsPagamento
                .Where(c => tiposDocumento.Contains(c.TipoPagamento))
                .ToList();

            if (!documentos.Any())
                return;

            foreach (var documentoPagamento in documentos)
            {
                var objCorpo = ObterCorpoTed(documentoPagamento);
                ProcessarEnvioPagamento<RetornoSucessoRegistroTedBradescoV10>(documentoPagamento, objCorpo);
            }
        }

        /// <summary>
        /// Picks the registration path for the document's type and POSTs the body, expecting T on
        /// success.
        /// </summary>
        private void ProcessarEnvioPagamento<T>(DocumentoPagamento documentoPagamento, JsonObject objCorpo)
        {
            var complementoUrl = ObterComplementoUrl(documentoPagamento);
            EnviarPagamento<T>(objCorpo, documentoPagamento, complementoUrl);
        }

        /// <summary>
        /// Returns null when a usable token exists or was obtained, the token error text when
        /// renewal failed, and a fixed message for an unsupported payment type.
        /// </summary>
        private string ObterErroToken(DocumentoPagamento docsPagamento)
        {
            switch (docsPagamento.TipoPagamento)
            {
                case EnumTipoPagamentoOnline.PagamentoArrecadacao:
                case EnumTipoPagamentoOnline.PagamentoBoleto:
                case EnumTipoPagamentoOnline.PagamentoTed:
                    // All three supported kinds share one token, so the type only decides whether
                    // a token is requested at all.
                    return ObterEPreencherTokenSeNecessario();

                default:
                    return "Processo [" + ProcessoWebService.GetDescription() +
                           "] não implementado para oo Tipo De Pagamento " +
                           docsPagamento.TipoPagamento.GetDescription() + "]!";
            }
        }

        #region Processamento no Bradesco

        /// <summary>
        /// GETs the query path for the document with no body and fills status, message and amount
        /// from the typed response.
        /// </summary>
        private void ConsultarPagamento<T>(DocumentoPagamento documentoPagamento)
        {
            var complementoUrl = ObterComplementoUrl(documentoPagamento, true);
            var retorno = ((IProcessoOnlineComunicador)ComunicadorWebService).ExecutarRequisicao(Method.GET, null, complementoUrl);
            // Keeps the raw response text on the document, or an empty string when the
            // communicator returned null.
            documentoPagamento.JsonRetornoApi = ((IRestResponse)retorno)?.Content ?? string.Empty;

            var respostaDoWebService = ConverteRetornoEmResposta<T>(retorno);
            PreencherDadosDaRespostaConsulta(documentoPagamento, respostaDoWebService);
        }

        /// <summary>
        /// POSTs the body to the given path and records both the JSON sent and the raw response
        /// before interpreting the result.
        /// </summary>
        private void EnviarPagamento<T>(object objCorpo, DocumentoPagamento documentoPagamento, string complementoUr)
        {
            var retorno = ((IProcessoOnlineComunicador)ComunicadorWebService).ExecutarRequisicao(Method.POST, objCorpo, complementoUr);

            var retornoRest = ((IRestResponse)retorno)?.Content ?? string.Empty;
            documentoPagamento.JsonRetornoApi = retornoRest;
            // The request body is kept as serialized text so the exact payload can be inspected
            // later.
            documentoPagamento.JsonEnviadoNaApi = objCorpo.ToString();

            var respostaDoWebService = ConverteRetornoEmResposta<T>(retorno);
            PreencherDadosDaRespostaRegistro(documentoPagamento, respostaDoWebService);
        }

        /// <summary>
        /// Returns the path relative to the communicator's base URI for a document type. Collection
        /// queries embed the payer account: agency 1234, account 56789, savings gives
        /// ".../v1/1234/56789/2".
        /// </summary>
        private string ObterComplementoUrl(DocumentoPagamento documentoPagamento, bool ehConsulta = false)
        {
            int tipoConta;
            switch (documentoPagamento.TipoPagamento)
            {
                case EnumTipoPagamentoOnline.PagamentoArrecadacao:
                    // Computed for both branches but used only in the query path.
                    tipoConta = ObterTipoConta(documentoPagamento.ContaSacado.TipoConta);
                    return ehConsulta
                        ? $"pagamento/arrecadacao-via-codbarras/v1/{documentoPagamento.ContaSacado.NumeroDaAgencia}/{documentoPagamento.ContaSacado.NumeroDaConta}/{tipoConta}"
                        : $"pagamento/arrecadacao-via-codbarras/v1/pagamentoContaConsumo";

                case EnumTipoPagamentoOnline.PagamentoBoleto:
                    return ehConsulta
                        ? $"boleto/pagamento-cobranca/v1/cobranca-pagamento-consulta/consulta-pagamento-especifico"
                        : $"boleto/pagamento-cobranca/v1/cobranca-efetivacao/solicitacao/executar";

                case EnumTipoPagamentoOnline.PagamentoTed:
                    return ehConsulta
                        ? $"transferencia/ted/v1/consulta"
                        : $"transferencia/ted/v1/efetiva";
            }

            // Any other type gets an empty path, so the request goes to the base URI itself.
            return "";
        }

        /// <summary>
        /// Turns a REST response into either a T, for 200 or 201, or a RetornoErroBradescoV10.
        /// Error objects always leave with at least one message, so PreencherDadosErro has text to
        /// record.
        /// </summary>
        private object ConverteRetornoEmResposta<T>(object retorno)
        {
            var resposta = (IRestResponse)retorno;
            // The status enum is read as its numeric value so HTTP codes can be matched directly.
            var statusCode = resposta.StatusCode.To<int>();

            switch (statusCode)
            {
                case 200:
                case 201:
                    // Only here is the response read as the caller's success type; every other
                    // status yields an error object.
                    return new JsonDeserializer().Deserialize<T>(resposta);

                case 400:
                case 401:
                case 403:
                case 404:
                case 422:
                    // An empty error body still gives an error object, so the 401 flag and the
                    // message fallback below can be applied.
                    var retornoErro = string.IsNullOrEmpty(resposta.Content)
                        ? new RetornoErroBradescoV10()
                        : new JsonDeserializer().Deserialize<RetornoErroBradescoV10>(resposta);

                    // Only 401 marks a token error; the registration and query handlers use the
                    // flag to renew the token and retry once.
                    retornoErro.ErroToken = statusCode == 401;
                    // Messages the bank itself sent take priority over the raw-text fallback.
                    if (retornoErro.mensagens.Count > 0)
                        return retornoErro;
                    // With no structured messages, the transport's ErrorMessage is used for an
                    // empty body; otherwise the raw body goes through RemoveCharacter with its
                    // braces and quote characters.
                    var mensagem = string.IsNullOrEmpty(resposta.Content)
                        ? resposta?.ErrorMessage ?? string.Empty
                        : resposta.Content.RemoveCharacter("{}\"", " ");
                    retornoErro.mensagens.Add(new Mensagen()
                    {
                        mensagem = mensagem
                    });

                    return retornoErro;
            }
            // Any status outside the listed ones, including server errors, becomes an error with
            // the raw body as its message and no token flag, so it is always recorded as a
            // rejection.
            var retornoNaoTratado = new RetornoErroBradescoV10();
            retornoNaoTratado.mensagens.Add(new Mensagen()
            {
                mensagem = resposta?.Content?.RemoveCharacter("{}\"", " ") ?? string.Empty
            });
            return retornoNaoTratado;
        }

        /// <summary>
        /// Copies a registration or validation response onto the document by its runtime type; an
        /// error response either triggers one token renewal and resend or marks the document
        /// rejected.
        /// </summary>
        private void PreencherDadosDaRespostaRegistro(DocumentoPagamento documentoPagamento, object resposta)
        {
            switch (resposta)
            {
                case RetornoSucessoRegistroTributosBradescoV10 sucessoRegistroTributos:
                    PreencherDadosSucessoTributos(documentoPagamento, sucessoRegistroTributos);
                    break;

                case RetornoSucessoRegistroBoletoBradescoV10 sucessoRegistroBoleto:
                    PreencherDadosSucessoBoleto(documentoPagamento, sucessoRegistroBoleto);
                    break;

                // Validator success only stores the control number; the boleto's status is set by
                // the payment response that follows.
                case RetornoSucessoValidadorBoletoBradescoV10 sucessoValidarBoleto:
                    PreencherDadosSucessoValidador(documentoPagamento, sucessoValidarBoleto);
                    break;

                case RetornoSucessoRegistroTedBradescoV10 sucessoRegistroTed:
                    PreencherDadosSucessoTed(documentoPagamento, sucessoRegistroTed);
                    break;

                case RetornoErroBradescoV10 erroRetorno:
                    // On a 401, the token is renewed once and the single document is sent again.
                    // A retry that gets 401 again is recorded as an error.
                    if (erroRetorno.ErroToken && !repetindoAposRenovacaoToken)
                    {
                        erroRetorno.ErroToken = false;
                        // Clearing the token makes the cache check in
                        // ObterEPreencherTokenSeNecessario fail, so ObterErroToken requests a new
                        // token.
                        PagamentoOnline.Token = string.Empty;
                        var erroToken = ObterErroToken(documentoPagamento);
                        if (!string.IsNullOrEmpty(erroToken))
                        {
                            // When renewal fails, the document gets only this message and keeps
                            // its current status; no resend is attempted.
                            documentoPagamento.ErrosPagamento.Add("Erro: [" + erroToken + "] ao registrar o workspace da empresa [" + documentoPagamento.Cendente.Nome + "]");
                        }
                        else
                        {
                            // RegistrarRequisicao refills the communicator with the new token and
                            // registration URI before resending, so documents later in the outer
                            // loop also use the renewed token.
                            var listaDocsPagamento = new List<DocumentoPagamento> { documentoPagamento };
                            repetindoAposRenovacaoToken = true;
                            try
                            {
                                RegistrarRequisicao(listaDocsPagamento);
                            }
                            finally
                            {
                                // Reset in finally so an exception in the resend cannot leave
                                // later 401 responses unable to renew.
                                repetindoAposRenovacaoToken = false;
                            }
                        }
                    }
                    else
                        PreencherDadosErro(documentoPagamento, erroRetorno);
                    break;
            }
        }

        /// <summary>
        /// Same dispatch as PreencherDadosDaRespostaRegistro for query responses; on a first 401 it
        /// renews the token and reruns ConsultarRequisicao for this document alone.
        /// </summary>
        private void PreencherDadosDaRespostaConsulta(DocumentoPagamento documentoPagamento, object resposta)
        {
            switch (resposta)
            {
                case RetornoSucessoConsultaTributosBradescoV10 sucessoConsultaTributos:
                    PreencherDadosSucessoConsultaTributos(documentoPagamento, sucessoConsultaTributos);
                    break;

                case RetornoSucessoConsultaBoletoBradescoV10 sucessoConsultaBoleto:
                    PreencherDadosSucessoConsultaBoleto(documentoPagamento, sucessoConsultaBoleto);
                    break;

                case RetornoSucessoConsultaTedBradescoV10 sucessoConsultaTed:
                    PreencherDadosSucessoConsultaTed(documentoPagamento, sucessoConsultaTed);
                    break;

                case RetornoErroBradescoV10 erroRetorno:
                    // A 401 received during the retried query reaches the else branch and marks
                    // the document rejected.
                    if (erroRetorno.ErroToken && !repetindoAposRenovacaoToken)
                    {
                        erroRetorno.ErroToken = false;
                        PagamentoOnline.Token = string.Empty;
                        var erroToken = ObterErroToken(documentoPagamento);
                        if (!string.IsNullOrEmpty(erroToken))
                        {
                            documentoPagamento.ErrosPagamento.Add("Erro: [" + erroToken + "] ao registrar o workspace da empresa [" + documentoPagamento.Cendente.Nome + "]");
                        }
                        else
                        {
                            var listaDocsPagamento = new List<DocumentoPagamento> { documentoPagamento };
                            repetindoAposRenovacaoToken = true;
                            try
                            {
                                ConsultarRequisicao(listaDocsPagamento);
                            }
                            finally
                            {
                                repetindoAposRenovacaoToken = false;
                            }
                        }
                    }
                    else
                        PreencherDadosErro(documentoPagamento, erroRetorno);
                    return;
            }
        }

        /// <summary>
        /// Maps a collection registration response. retorno made only of zeros or empty, such as
        /// "000", gives Agendado; anything else, such as "001", gives Liquidado.
        /// </summary>
        private void PreencherDadosSucessoTributos(DocumentoPagamento documentoPagamento,
            RetornoSucessoRegistroTributosBradescoV10 sucesso)
        {
            documentoPagamento.SituacaoPagamento = string.IsNullOrEmpty(sucesso.retorno.Trim('0')) ? SituacaoDaOcorrenciaEnum.Agendado : SituacaoDaOcorrenciaEnum.Liquidado;
            documentoPagamento.MensagemPagamento = sucesso.descricaoCliente;
            documentoPagamento.ValorPago = sucesso.valorPago;
            // An empty dataPagamento keeps the date already on the document; any other value is
            // converted with To<DateTime>.
            documentoPagamento.DataPagamento = string.IsNullOrEmpty(sucesso.dataPagamento) ? documentoPagamento.DataPagamento : sucesso.dataPagamento.To<DateTime>();
        }

        /// <summary>
        /// A successful boleto payment is always recorded as Agendado, with the bank's protocol
        /// number replacing the validator's control number in AutenticacaoPagamento.
        /// </summary>
        private void PreencherDadosSucessoBoleto(DocumentoPagamento documentoPagamento,
            RetornoSucessoRegistroBoletoBradescoV10 sucesso)
        {
            documentoPagamento.SituacaoPagamento = SituacaoDaOcorrenciaEnum.Agendado;
            documentoPagamento.AutenticacaoPagamento = sucesso.nroProtocolo;
            documentoPagamento.ValorPago = sucesso.valorCobrado;
            // dataQuitacao is read as year, month and day digits, such as "yyyyMMdd".
            documentoPagamento.DataPagamento = sucesso.dataQuitacao.ConverteStringParaData("yyyyMMdd");
        }

        private void PreencherDadosSucessoTed(DocumentoPagamento documentoPagamento,
            RetornoSucessoRegistroTedBradescoV10 sucesso)
        {
            // A null or empty codigoDeErro gives Agendado; any code, even zeros, gives Liquidado,
            // because this check does not trim zeros the way the TED query check does.
            documentoPagamento.SituacaoPagamento = string.IsNullOrEmpty(sucesso.codigoDeErro) ? SituacaoDaOcorrenciaEnum.Agendado : SituacaoDaOcorrenciaEnum.Liquidado;
            documentoPagamento.MensagemPagamento = sucesso.mensagem;
            // Overwrites the protocol with the bank's transfer identifier, which ConsultarLoteTed
            // later sends as numeroDocumento.
            documentoPagamento.ProtocoloPagamentoOnline = sucesso.codigoIdentificadorDaTransferencia;
            documentoPagamento.ValorPago = sucesso.valorDaTransferencia;
            documentoPagamento.DataPagamento = sucesso.dataMovimento.ConverteStringParaData("yyyyMMdd");
        }

        /// <summary>
        /// Only the first output record is used, and its numeric situacaoConta is mapped through
        /// ObterStatusRetorno.
        /// </summary>
        private void PreencherDadosSucessoConsultaTributos(DocumentoPagamento documentoPagamento,
            RetornoSucessoConsultaTributosBradescoV10 sucesso)
        {
            var regSaida = sucesso.regSaida.FirstOrDefault();
            documentoPagamento.SituacaoPagamento = ObterStatusRetorno(regSaida.situacaoConta.ToString());
            documentoPagamento.MensagemPagamento = regSaida.descricaoCliente;
            documentoPagamento.ValorPago = regSaida.valorDebito;
            documentoPagamento.DataPagamento = regSaida.dataPagamento.To<DateTime>();
        }

        /// <summary>
        /// The boleto query updates status, message and amount but leaves DataPagamento as it was.
        /// </summary>
        private void PreencherDadosSucessoConsultaBoleto(DocumentoPagamento documentoPagamento,
            RetornoSucessoConsultaBoletoBradescoV10 sucesso)
        {
            documentoPagamento.SituacaoPagamento = ObterStatusRetorno(sucesso.situacaoPagamento.ToString());
            documentoPagamento.MensagemPagamento = sucesso.mensagem;
            documentoPagamento.ValorPago = sucesso.valorPagamento;
        }

        /// <summary>
        /// Keeps only the control number; EnviarLoteBoleto then sends it as numeroCtrlCip.
        /// </summary>
        private void PreencherDadosSucessoValidador(DocumentoPagamento documentoPagamento,
            RetornoSucessoValidadorBoletoBradescoV10 sucesso)
        {
            documentoPagamento.AutenticacaoPagamento = sucesso.numeroCtrlCip;
        }

        private void PreencherDadosSucessoConsultaTed(DocumentoPagamento documentoPagamento,
            RetornoSucessoConsultaTedBradescoV10 sucesso)
        {
            // codigoErro is trimmed of zeros before the check, so "00" counts as no error and
            // gives Agendado.
            documentoPagamento.SituacaoPagamento = string.IsNullOrEmpty(sucesso.codigoErro.Trim('0')) ? SituacaoDaOcorrenciaEnum.Agendado : SituacaoDaOcorrenciaEnum.Liquidado;
            documentoPagamento.ValorPago = sucesso.valorDaTransferencia;
            documentoPagamento.MensagemPagamento = sucesso.mensagem;
        }

        /// <summary>
        /// Marks the document Rejeitado and appends one error line, preferring the first structured
        /// entry in errors over the message fields.
        /// </summary>
        private void PreencherDadosErro(DocumentoPagamento documentoPagamento, RetornoErroBradescoV10 retornoRejeicao)
        {
            documentoPagamento.SituacaoPagamento = SituacaoDaOcorrenciaEnum.Rejeitado;

            string descricao;
            string codigo;
            if (retornoRejeicao.errors.Any())
            {
                var errors = retornoRejeicao.errors.FirstOrDefault();
                // Formatted as "code, title - detail".
                documentoPagamento.ErrosPagamento.Add(errors.code + ", " + errors.title + " - " + errors.detail);
            }
            else
            {
                // Falls back from the first message to moreInformation and then to "title -
                // detail"; the last form is a concatenation and never null.
                descricao = retornoRejeicao.mensagens.FirstOrDefault()?.mensagem ??
                                          retornoRejeicao.moreInformation ??
                                          retornoRejeicao.title + " - " + retornoRejeicao.detail;

                // The code follows the same priority: message code "12" with text "Saldo
                // insuficiente" is recorded as "12 - Saldo insuficiente".
                codigo = retornoRejeicao.mensagens?.FirstOrDefault()?.codigo ?? retornoRejeicao.httpCode ?? retornoRejeicao.status;
                // Line breaks inside the bank's text are removed so each error stays on one line.
                documentoPagamento.ErrosPagamento.Add(codigo + " - " + descricao.Replace("\r\n", ""));
            }

        }

        /// <summary>
        /// Maps the bank's single-character status to a local situation: 1, 2, 7 and 8 are
        /// Agendado; 4, 6 and 9 are Liquidado; 5 and 0 are Rejeitado.
        /// </summary>
        private SituacaoDaOcorrenciaEnum ObterStatusRetorno(string statusPagamento)
        {
            switch (statusPagamento.ToUpper())
            {
                case "1":
                case "2":
                case "7":
                case "8":
                    return SituacaoDaOcorrenciaEnum.Agendado;

                case "4":
                case "6":
                case "9":
                    return SituacaoDaOcorrenciaEnum.Liquidado;

                case "5":
                case "0":
                    return SituacaoDaOcorrenciaEnum.Rejeitado;

                // Unknown codes are treated as still scheduled instead of failing the query.
                default:
                    return SituacaoDaOcorrenciaEnum.Agendado;
            }
        }

        /// <summary>
        /// Points the communicator at the registration/query URI with the current token, keys,
        /// certificate and environment. It must run after any token request, which leaves the
        /// communicator pointed at WsUriToken.
        /// </summary>
        private void PreencherDadosParaComunicacao(List<IParametroApi> parametrosApi = null)
        {
            ComunicadorWebService.Token = PagamentoOnline.Token;
            ComunicadorWebService.WsBaseUri = PagamentoOnline.WsUriRegistro;
            ComunicadorWebService.ChaveAutenticacao1 = PagamentoOnline.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = PagamentoOnline.ChaveAutenticacao2;
            ComunicadorWebService.Certificado = (System.Security.Cryptography.X509Certificates.X509Certificate2)PagamentoOnline.Certificado;
            ComunicadorWebService.TipoDeAmbiente = PagamentoOnline.TipoDeAmbiente;
            // A null argument clears the parameters, so a POST does not carry query parameters
            // from an earlier document.
            ComunicadorWebService.ParametrosApi = parametrosApi ?? new List<IParametroApi>();
        }

        /// <summary>
        /// Builds the collection payment body and, as a side effect, stamps the document with a
        /// fresh idTransacao that later queries use.
        /// </summary>
        private JsonObject ObterCorpoTributos(DocumentoPagamento documentoPagamento)
        {
            documentoPagamento.ProtocoloPagamentoOnline = ObterIdTransacao();
            var jsonObject = new JsonObject
            {
                {"agencia", documentoPagamento.ContaSacado.NumeroDaAgencia},
                {"digitoAgencia", documentoPagamento.ContaSacado.DigitoVerificadorDaAgencia},
                {"codigoBarras", documentoPagamento.CodigoDeBarras.RemovaSimbolos().RemovaEspacos()},
                {"conta", documentoPagamento.ContaSacado.NumeroDaConta},
                {"digitoConta", documentoPagamento.ContaSacado.DigitoVerificadorDaConta},
                {"dataDebito", documentoPagamento.DataPagamento.ToString("yyyy-MM-dd")},
                {"descricaoCliente", documentoPagamento?.MensagemPagamento ?? string.Empty},
                {"tipoRegistro", 1},
                {"tipoConta", ObterTipoConta(documentoPagamento.ContaSacado.TipoConta)},
                {"idTransacao", documentoPagamento.ProtocoloPagamentoOnline},
                {"valorPrincipal", documentoPagamento.ValorPagamento.FormatarValorEmFormatoCulturaEnUsComDecimais(2)},
            };
            return jsonObject;
        }

        /// <summary>
        /// Builds the boleto payment body and stamps a fresh transactionId on the document; the
        /// movement date and time come from the local clock when the body is built.
        /// </summary>
        private JsonObject ObterCorpoBoleto(DocumentoPagamento documentoPagamento)
        {
            documentoPagamento.ProtocoloPagamentoOnline = ObterIdTransacao();
            var jsonObject = new JsonObject
            {
                {"codigoAgencia", documentoPagamento.ContaSacado.NumeroDaAgencia},
                {"formaCaptura", 1},
                {"codigoBarras", documentoPagamento.CodigoDeBarras.RemovaSimbolos().RemovaEspacos().PadLeft(TamanhoDoCampoCodigoDeBarras, '0')},
                {"dataVencimento", documentoPagamento.DataVencimento.ToString("yyyyMMdd")},
                {"valorTitulo", documentoPagamento.ValorPrincipal.FormatarValorEmFormatoCulturaEnUsComDecimais(2)},
                {"dataMovimento", int.Parse(DateTime.Now.ToString("yyyyMMdd"))},
                {"dataPagamento", int.Parse(documentoPagamento.DataPagamento.ToString("yyyyMMdd"))},
                {"horaTransacao",  int.Parse(DateTime.Now.ToString("HHmmss"))},
                {"formaPagamento", ObterFormaPagamento(documentoPagamento)},
                {"bancoDebito", documentoPagamento.ContaSacado.CodigoDoBanco},
                {"agenciaDebito", documentoPagamento.ContaSacado.NumeroDaAgencia},
                {"digitoAgencia", documentoPagamento.ContaSacado.DigitoVerificadorDaAgencia},
                {"contaDebito", documentoPagamento.ContaSacado.NumeroDaConta},
                {"digitoConta", documentoPagamento.ContaSacado.DigitoVerificadorDaConta},
                {"indicadorFuncao", 1 },
                {"numeroCtrlCip", documentoPagamento.AutenticacaoPagamento ?? string.Empty},
                {"transactionId", documentoPagamento.ProtocoloPagamentoOnline},
                {"cnpjCpfPtdor", documentoPagamento.Cendente.CnpjCpf},
                {"filialCnpjPtdor", 0m},
                {"ctrlCnpjPtdor", 0m}
            };
            return jsonObject;
        }

        /// <summary>
        /// Validator body: the same padded barcode plus the payer's bank, agency and account.
        /// </summary>
        private JsonObject ObterCorpoValidador(DocumentoPagamento documentoPagamento)
        {
            var jsonObject = new JsonObject
            {
                {"tipoEntrada", 1},
                {"dadosEntrada", documentoPagamento.CodigoDeBarras.RemovaSimbolos().RemovaEspacos().PadLeft(TamanhoDoCampoCodigoDeBarras, '0') },
                {"bancoTitulo", documentoPagamento.ContaSacado.CodigoDoBanco},
                {"agenciaDeb", documentoPagamento.ContaSacado.NumeroDaAgencia},
                {"contaDeb", documentoPagamento.ContaSacado.NumeroDaConta}
            };
            return jsonObject;
        }

        /// <summary>
        /// Builds the TED body from payer (ContaSacado, Sacado) and payee (ContaCedente, Cendente)
        /// data; unlike the other bodies it does not change ProtocoloPagamentoOnline.
        /// </summary>
        private JsonObject ObterCorpoTed(DocumentoPagamento documentoPagamento)
        {
            var jsonObject = new JsonObject
            {
                {"identificadorDoTipoDeTransferencia", "1"},
                {"agenciaRemetente", documentoPagamento.ContaSacado.NumeroDaAgencia},
                {"bancoDestinatario", documentoPagamento.ContaCedente.CodigoDoBanco},
                {"agenciaDestinatario", documentoPagamento.ContaCedente.NumeroDaAgencia},
                {
                    "contaRemetenteComDigito",
                    documentoPagamento.ContaSacado.NumeroDaConta + documentoPagamento.ContaSacado.DigitoVerificadorDaConta
                },
                {"tipoContaRemetente", ObterTipoDeContaTed(documentoPagamento.ContaSacado.TipoConta)},
                {
                    "tipoDePessoaRemetente",ObterTipoInscricaoTed(documentoPagamento.Sacado.TipoDeInscricao)
                },
                {"nomeClienteRemetente", documentoPagamento.Sacado.Nome},
                {
                    "contaDestinatario",
                    documentoPagamento.ContaCedente.NumeroDaConta + documentoPagamento.ContaCedente.DigitoVerificadorDaConta
                },
                {"tipoDeContaDestinatario", ObterTipoDeContaTed(documentoPagamento.ContaCedente.TipoConta)},
                {
                    "tipodePessoaDestinatario",
                    ObterTipoInscricaoTed(documentoPagamento.Cendente.TipoDeInscricao)
                },
                {"numeroInscricao", ObterNumeroInscricao(documentoPagamento.Cendente.CnpjCpf)},
                {"numeroFilial", ObterNumeroFilial(documentoPagamento.Cendente.CnpjCpf)},
                {"numeroControle", ObterNumeroControle(documentoPagamento.Cendente.CnpjCpf)},
                {"nomeClienteDestinatario", documentoPagamento.Cendente.Nome},
                {"valorDaTransferencia", documentoPagamento.ValorPagamento.FormatarValorEmFormatoCulturaEnUsComDecimais(2)},
                {"finalidadeDaTransferencia", documentoPagamento.FinalidadeDocTed},
                {"codigoIdentificadorDaTransferencia", documentoPagamento.NumeroParcelaNotificacao ?? string.Empty},
                {"dataMovimento", documentoPagamento.DataPagamento.ToString("dd.MM.yyyy")},
                {"tipoDeDoc", ObterTipoDocTransferencia(documentoPagamento)}
            };

            return jsonObject;
        }

        /// <summary>
        /// "D" when payer and payee have the same cleaned CPF/CNPJ, otherwise "E".
        /// </summary>
        private string ObterTipoDocTransferencia(DocumentoPagamento documentoPagamento)
        {
            return documentoPagamento.Sacado.CnpjCpf.RemovaSimbolos().RemovaEspacos().Equals(documentoPagamento.Cendente.CnpjCpf.RemovaSimbolos().RemovaEspacos()) ? "D" : "E";
        }

        /// <summary>
        /// CPF maps to "F"; every other inscription type maps to "J".
        /// </summary>
        private object ObterTipoInscricaoTed(EnumTipoDeInscricaoGenerico tipoDeInscricao)
        {
            switch (tipoDeInscricao)
            {
                case EnumTipoDeInscricaoGenerico.Cpf:
                    return "F";
                default:
                    return "J";
            }
        }

        /// <summary>
        /// Savings maps to "PP"; every other account type maps to "CC".
        /// </summary>
        private object ObterTipoDeContaTed(TipoContaBancariaEnum tipoConta)
        {
            switch (tipoConta)
            {
                case TipoContaBancariaEnum.ContaPoupanca:
                    return "PP";
                default:
                    return "CC";
            }
        }


        /// <summary>
        /// Inscription part: the first 9 digits of a CPF, or the first 8 of a CNPJ; "12345678901"
        /// gives "123456789" and "12345678000195" gives "12345678".
        /// </summary>
        private string ObterNumeroInscricao(string cnpjCpf)
        {
            var cpfCnpj = cnpjCpf.RemovaSimbolos().RemovaEspacos();
            return cpfCnpj.Count() == TamanhoCpf ? cpfCnpj.Substring(0, 9) : cpfCnpj.Substring(0, 8);
        }

        /// <summary>
        /// Branch part: "00000" for a CPF, otherwise digits 9 to 12 of the CNPJ, so
        /// "12345678000195" gives "0001".
        /// </summary>
        private string ObterNumeroFilial(string cnpjCpf)
        {
            var cpfCnpj = cnpjCpf.RemovaSimbolos().RemovaEspacos();
            return cpfCnpj.Count() == TamanhoCpf ? "00000" : cpfCnpj.Substring(8, 4);
        }
        /// <summary>
        /// Control part: the last two digits in both cases, "01" from "12345678901" and "95" from
        /// "12345678000195".
        /// </summary>
        private string ObterNumeroControle(string cnpjCpf)
        {
            var cpfCnpj = cnpjCpf.RemovaSimbolos().RemovaEspacos();
            return cpfCnpj.Count() == TamanhoCpf ? cpfCnpj.Substring(9, 2) : cpfCnpj.Substring(12, 2);
        }

        /// <summary>
        /// Chooses the formaPagamento code: salary and same-holder credits map to current-account
        /// debit, savings credit to savings debit, and title payments follow the payee account's
        /// type.
        /// </summary>
        private int ObterFormaPagamento(DocumentoPagamento documentoPagamento)
        {
            switch (documentoPagamento.FormaDePagamentoBanco)
            {
                case Enums.EnumFormaDePagamentoBancoPadraoConsolidado.CreditoEmContaCorrenteSalario:
                case Enums.EnumFormaDePagamentoBancoPadraoConsolidado.CreditoEmContaCorrenteDeMesmaTitularidade:
                    return DebitoContaCorrente;
                case Enums.EnumFormaDePagamentoBancoPadraoConsolidado.CreditoEmContaPoupança:
                    return DebitoContaPoupanca;
                case Enums.EnumFormaDePagamentoBancoPadraoConsolidado.LiquidacaoTitulosDoProprioBanco:
                case Enums.EnumFormaDePagamentoBancoPadraoConsolidado.PagamentoDeTitulosDeOutrosBancos:
                    return ObterFormaPagamentoApartirDoTipoConta(documentoPagamento.ContaCedente);
                default:
                    // Any other form throws, which stops the boleto batch.
                    throw new InvalidOperationException(string.Format("Forma de pagamento '{0}' não é suportada para débito em conta.", documentoPagamento.FormaDePagamentoBanco));
            }
        }

        /// <summary>
        /// Only current and savings payee accounts are accepted; other account types throw.
        /// </summary>
        private int ObterFormaPagamentoApartirDoTipoConta(IIdentificacaoDaContaCorrente contaCedente)
        {
            switch (contaCedente.TipoConta)
            {
                case TipoContaBancariaEnum.ContaCorrente:
                    return DebitoContaCorrente;
                case TipoContaBancariaEnum.ContaPoupanca:
                    return DebitoContaPoupanca;
                default:
                    throw new InvalidOperationException(string.Format("Tipo de Conta '{0}' não é suportada para débito em conta.", contaCedente.TipoConta));
            }
        }

        /// <summary>
        /// A new GUID's text, passed through RemovaSimbolos and RemovaEspacos, so each call gives a
        /// different id.
        /// </summary>
        private string ObterIdTransacao()
        {
            return Guid.NewGuid().ToString().RemovaSimbolos().RemovaEspacos();
        }

        

        /// <summary>
        /// Account-type code for collections: 1 for current, 2 for savings, 5 for any other type.
        /// It is used both in the body and in the query path.
        /// </summary>
        private int ObterTipoConta(TipoContaBancariaEnum tipoConta)
        {
            switch (tipoConta)
            {
                case TipoContaBancariaEnum.ContaPoupanca:
                    return 2;
                case TipoContaBancariaEnum.ContaCorrente:
                    return 1;
            }
            return 5;
        }

        #endregion

        /// <summary>
        /// Requests a token, or reuses a valid cached one, and reports either success with the
        /// token text or the error text.
        /// </summary>
        protected override object TestarComunicacaoComunicacao()
        {
            var token = ObterEPreencherTokenSeNecessario();
            return string.IsNullOrEmpty(token)
                ? "Teste de comunicação realizado com sucesso! Token Gerado:[" + PagamentoOnline.Token + "]"
                : token;
        }

        /// <summary>
        /// Returns null when a token is usable, renewing it if needed; otherwise returns the error
        /// text. As a side effect it leaves the communicator pointed at WsUriToken.
        /// </summary>
        private string ObterEPreencherTokenSeNecessario()
        {
            // A cached token is reused only while it is non-empty and its expiry is still in the
            // future.
            if (!string.IsNullOrEmpty(PagamentoOnline.Token) && PagamentoOnline.ValidadeToken > DateTime.Now)
                return null;

            ComunicadorWebService.WsBaseUri = PagamentoOnline.WsUriToken;
            ComunicadorWebService.ChaveAutenticacao1 = PagamentoOnline.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = PagamentoOnline.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = PagamentoOnline.ChaveAutenticacao3;
            ComunicadorWebService.Certificado = (System.Security.Cryptography.X509Certificates.X509Certificate2)PagamentoOnline.Certificado;
            // The token request is made with an empty scope and the third authentication key,
            // which the payment requests do not set.
            ComunicadorWebService.Escopo = string.Empty;
            
            var retorno = ((IProcessoOnlineComunicador)ComunicadorWebService).ObterToken();
            var tipoRetorno = retorno.GetType();

            // An error response becomes "httpCode - description", taking error_description, then
            // error, then httpMessage.
            if (tipoRetorno == typeof(RetornoErroBradescoV10))
            {
                
                var retornoErro = (RetornoErroBradescoV10) retorno;

                return $"{retornoErro.httpCode}" + " - " +$"{(retornoErro.error_description?.Trim() ?? retornoErro.error?.Trim() ?? retornoErro.httpMessage)}";
            }
                
            // Any other unexpected result is returned as its text, which callers treat as a token
            // error.
            if (tipoRetorno != typeof(TokenBradescoV10))
                return retorno.ToString();

            var retornoToken = (TokenBradescoV10) retorno;
            // Stored as "<token_type> <access_token>", ready to be copied into the communicator by
            // PreencherDadosParaComunicacao.
            PagamentoOnline.Token = retornoToken.token_type + " " + retornoToken.access_token;
            // Expiry is local time plus expires_in seconds; 3600 gives one hour from now.
            PagamentoOnline.ValidadeToken = DateTime.Now.AddSeconds(retornoToken.expires_in);
            return null;
        }

        /// <summary>
        /// Returns PagamentoOnline unchanged because the processing methods already wrote every
        /// result onto its documents.
        /// </summary>
        protected override IPagamentoOnline ConverterRespostaRegistro(object respostaDoWebService)
        {
            return PagamentoOnline;
        }

        /// <summary>
        /// Credential setup is not part of this API, so the call always throws.
        /// </summary>
        protected internal override object Credenciamento()
        {
            throw new Exception("API não possui credecimento!");
        }
    }
}

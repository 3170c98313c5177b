/*
 * Registers and queries bank slips through the bank's REST API for each DocumentoCobranca of
 * RegistroOnlineCobranca, writing status, barcode, typeable line and errors back onto the
 * documents in place. Both processes first ensure a cached token, then for each document copy
 * connection settings onto the shared ComunicadorWebService and send one request.
 * ConverteRetornoEmResposta turns the raw RestSharp reply into a success or error object, and the
 * PreencherDados methods apply it to the document. A 401 clears the cached token, fetches a new
 * one and repeats the request once, with registroRepetido guarding against a second retry. The
 * registration body is a flat JSON object assembled field by field from the document, the payer,
 * the guarantor and the fee settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoABC.BolePixV10;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoABC.BolePixV10.Retornos;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using Newtonsoft.Json;
using RestSharp;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoABC.BolePixV10
{
    /// <summary>
    /// Token, expiry and connection data live on RegistroOnlineCobranca and are reused across
    /// documents, so one token fetch normally serves the whole batch.
    /// </summary>
    public class RemessaRegistroBolePixBancoABCBrasilApiV10 : BaseRegistroOnlineCobranca
    {
        /// <summary>
        /// Name of an entry in ParametrosApi whose value, when present, replaces the cedente
        /// account number in numContaHeader.
        /// </summary>
        private const string ParametroContaHeader = "NUMCONTAHEADER";
        /// <summary>
        /// Codes sent in tipoPessoa and tipoPessoaSacador: the CPF enum value maps to "1" and every
        /// other inscription type maps to "2".
        /// </summary>
        private const string Cpf = "1";
        private const string Cnpj = "2";
        /// <summary>
        /// Set only while a request is being repeated after a 401, so a second 401 during that
        /// retry falls to the error branch instead of retrying without end; it is shared by
        /// registration and query.
        /// </summary>
        private bool registroRepetido;

        /// <summary>
        /// The communicator performs the HTTP calls and is later reconfigured by the token and
        /// per-document setup methods.
        /// </summary>
        public RemessaRegistroBolePixBancoABCBrasilApiV10()
        {
            ComunicadorWebService = new RegistroOnlineBolePixBancoABCBrasilComunicadorV10();
            RegistroOnlineCobrancaApi = new RegistroOnlineBolePixBancoABCBrasilApiV10();
        }

        /// <summary>
        /// The documents are updated in place, and the same list is returned for both processes;
        /// any other process type throws.
        /// </summary>
        protected internal override object ProcessarNoWebService()
        {
            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.RegistroBoleto:
                    // Runs before any document is sent; when no token can be obtained every
                    // document gets the same error and no request is made.
                    string erroToken = ObterEPreencherTokenSeNecessario();
                    if (!string.IsNullOrEmpty(erroToken))
                    {
                        // se der erro de token, provavelmente é algo de cedente, então todos os docs ficarão errados
                        RegistroOnlineCobranca.DocumentosDeCobranca.ForEach(d => d.ErrosRegistro.Add(erroToken));
                        return RegistroOnlineCobranca.DocumentosDeCobranca;
                    }
                    // The order inside the loop matters: the body is built first, and then
                    // PreencherDadosParaComunicacao points the communicator back at the
                    // registration URI, which the token step had switched to the token URI.
                    var documentosParaRegistrar = RegistroOnlineCobranca.DocumentosDeCobranca;
                    foreach (var documentoCobranca in documentosParaRegistrar)
                    {
                        object objCorpo = ObterJsonCorpoApi(documentoCobranca);
                        // The exact JSON sent is kept on the document next to JsonRetornoApi, so a
                        // rejection can be compared with its request.
                        documentoCobranca.JsonEnviadoNaApi = objCorpo.ToString();
                        PreencherDadosParaComunicacao(documentoCobranca);
                        RegistrarBoleto(objCorpo, documentoCobranca);
                    }
                    return documentosParaRegistrar;

                case EnumTipoProcessoWebService.ConsultarBoleto:
                    // Querying needs the same valid token as registration, and a failure marks
                    // every document without sending anything.
                    string erroTokenConsulta = ObterEPreencherTokenSeNecessario();
                    if (!string.IsNullOrEmpty(erroTokenConsulta))
                    {
                        // se der erro de token, provavelmente é algo de cedente, então todos os docs ficarão errados
                        RegistroOnlineCobranca.DocumentosDeCobranca.ForEach(d => d.ErrosRegistro.Add(erroTokenConsulta));
                        return RegistroOnlineCobranca.DocumentosDeCobranca;
                    }
                    var documentosParaConsultar = RegistroOnlineCobranca.DocumentosDeCobranca;
                    // No body is built here; each query is addressed only by the document's
                    // ChaveBoletoApi.
                    foreach (var documentoCobranca in documentosParaConsultar)
                    {
                        PreencherDadosParaComunicacao(documentoCobranca);
                        ConsultarBoleto(documentoCobranca);
                    }
                    return documentosParaConsultar;

                default:
                    throw new Exception(
                        $"Erro: [{ProcessoWebService.GetDescription()}] não implementada para esse banco!");
            }
        }

        /// <summary>
        /// Sends one POST to /BoletoSimplificado, stores the raw reply text on the document and
        /// hands the reply on for interpretation, which may in turn repeat this call after a 401.
        /// </summary>
        private void RegistrarBoleto(object objCorpo, DocumentoCobranca documentoCobranca)
        {
            var resposta = ((IProcessoOnlineComunicador)ComunicadorWebService).ExecutarRequisicao(Method.POST, objCorpo, "/BoletoSimplificado");
            string conteudoResposta = ((IRestResponse)resposta)?.Content ?? string.Empty;
            documentoCobranca.JsonRetornoApi = conteudoResposta;
            PreencherDadosDaResposta(documentoCobranca, resposta);
        }

        /// <summary>
        /// The key used in the path is the barcode saved into ChaveBoletoApi by a confirmed
        /// registration, with symbols and spaces stripped before it is appended to "/cip/".
        /// </summary>
        private void ConsultarBoleto(DocumentoCobranca documentoCobranca)
        {
            string endpoint = "/cip/" + documentoCobranca.ChaveBoletoApi.RemovaSimbolos().RemovaEspacos();
            // A GET carries no payload, so an empty object is passed where the communicator
            // expects a body.
            var resposta = ((IProcessoOnlineComunicador)ComunicadorWebService).ExecutarRequisicao(Method.GET, new object(), endpoint);
            string conteudoResposta = ((IRestResponse)resposta)?.Content ?? string.Empty;
            documentoCobranca.JsonRetornoApi = conteudoResposta;
            PreencherDadosDaRespostaConsulta(documentoCobranca, resposta);
        }

        /// <summary>
        /// Status codes 200 to 202 are deserialized into the success type of the current process,
        /// 401 becomes an error object flagged as a token error, and every other status becomes a
        /// plain error object.
        /// </summary>
        private object ConverteRetornoEmResposta(object retorno)
        {
            IRestResponse resposta = (RestSharp.IRestResponse)retorno;

            switch ((int)resposta.StatusCode)
            {
                case 200:
                case 201:
                case 202:
                    switch (ProcessoWebService)
                    {
                        case EnumTipoProcessoWebService.RegistroBoleto:
                            return new RestSharp.Deserializers.JsonDeserializer().Deserialize<RetornoSucessoRegistroBancoABCBrasilApiV10>(resposta);
                        case EnumTipoProcessoWebService.ConsultarBoleto:
                            return new RestSharp.Deserializers.JsonDeserializer().Deserialize<RetornoSucessoConsultaBancoABCBrasilApiV10>(resposta);
                        default:
                            throw ExcessaoSeNecessarioParaProcessoNaoConfiguradoParaAlteracao();
                    }
                case 401:
                    return ConverteErro(resposta, true);
                default:
                    return ConverteErro(resposta, false);
            }
        }

        /// <summary>
        /// Builds the error object for the current process; the content is deserialized only when
        /// it is non-empty and contains "{", otherwise an empty error object is used, so a
        /// plain-text or empty reply still yields an object.
        /// </summary>
        private object ConverteErro(RestSharp.IRestResponse resposta, bool ehErroToken)
        {
            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.RegistroBoleto:
                    var retornoRejeicaoRegistro = !string.IsNullOrEmpty(resposta.Content) && resposta.Content.Contains("{")
                        ? JsonConvert.DeserializeObject<RetornoErroRegistroBancoABCBrasilApiV10>(resposta.Content)
                        : new RetornoErroRegistroBancoABCBrasilApiV10();
                    retornoRejeicaoRegistro.ErroToken = ehErroToken;
                    return retornoRejeicaoRegistro;
                case EnumTipoProcessoWebService.ConsultarBoleto:
                    var retornoRejeicaoConsulta = !string.IsNullOrEmpty(resposta.Content) && resposta.Content.Contains("{")
                        ? JsonConvert.DeserializeObject<RetornoErroConsultaBancoABCBrasilApiV10>(resposta.Content)
                        : new RetornoErroConsultaBancoABCBrasilApiV10();
                    retornoRejeicaoConsulta.ErroToken = ehErroToken;
                    // The query error keeps the HTTP status and the raw text because
                    // ObterMensagemDeErroDaConsulta falls back to them when the JSON carries no
                    // messages, e.g. "500 - " followed by the body.
                    retornoRejeicaoConsulta.StatusHttp = (int)resposta.StatusCode;
                    retornoRejeicaoConsulta.ConteudoResposta = resposta.Content;
                    return retornoRejeicaoConsulta;
                default:
                    throw ExcessaoSeNecessarioParaProcessoNaoConfiguradoParaAlteracao();
            }
        }

        /// <summary>
        /// Returns the exception without throwing it, so each caller writes throw and the compiler
        /// accepts the switch branch as ending there.
        /// </summary>
        private Exception ExcessaoSeNecessarioParaProcessoNaoConfiguradoParaAlteracao()
        {
            return new Exception($"Processo [{ProcessoWebService.GetDescription()}] não implementado para alteraçao de cobrança nesse banco/Layout");
        }

        /// <summary>
        /// A 2xx reply can still report a failure through its sucesso flag, and that case is
        /// rejected with the bank's return code and message instead of being confirmed.
        /// </summary>
        private void PreencherDadosDaResposta(DocumentoCobranca documentoCobranca, object retorno)
        {
            var resposta = ConverteRetornoEmResposta(retorno);
            switch (resposta)
            {
                case RetornoSucessoRegistroBancoABCBrasilApiV10 retornoSucesso:
                    if (!retornoSucesso.sucesso)
                    {
                        // The developer message is preferred and the top-level message is used
                        // when it is absent, e.g. code "123" with message "x" gives "123 - x".
                        documentoCobranca.ErrosRegistro.Add(retornoSucesso.desenvolvedor?.codigoRetorno + " - " + (retornoSucesso.desenvolvedor?.mensagem ?? retornoSucesso.mensagem));
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Rejeitado;
                        return;
                    }
                    // On confirmation the barcode fills both CodigoDeBarras and ChaveBoletoApi,
                    // and the latter is what a later query puts in its URL.
                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Confirmado;
                    documentoCobranca.CodigoDeBarras = retornoSucesso.codigoDeBarras;
                    documentoCobranca.ChaveBoletoApi = retornoSucesso.codigoDeBarras;
                    documentoCobranca.LinhaDigitavel = retornoSucesso.linhaDigitavel;
                    break;

                case RetornoErroRegistroBancoABCBrasilApiV10 retornoRejeicao:
                    // A 401 reply is taken as an expired or refused token: the cached token is
                    // discarded and fetched again, the communicator refreshed and the slip sent
                    // once more.
                    if (retornoRejeicao.ErroToken)
                    {
                        // Clearing the token and setting the expiry to DateTime.MinValue forces
                        // ObterEPreencherTokenSeNecessario to fetch a new token instead of
                        // returning early.
                        this.RegistroOnlineCobranca.Token = string.Empty;
                        this.RegistroOnlineCobranca.ValidadeToken = DateTime.MinValue;
                        var erroToken = ObterEPreencherTokenSeNecessario();
                        // The retry happens only when the new token was obtained and this call is
                        // not already a retry.
                        if (string.IsNullOrEmpty(erroToken) && !registroRepetido)
                        {
                            // The new token must be copied onto the communicator, which also moves
                            // its base URI back from the token endpoint to the registration
                            // endpoint.
                            PreencherDadosParaComunicacao(documentoCobranca);
                            registroRepetido = true;
                            try
                            {
                                // The body is built again, so values taken from the clock, such as
                                // dataEmissao, may differ from the first attempt.
                                RegistrarBoleto(ObterJsonCorpoApi(documentoCobranca), documentoCobranca);
                            }
                            finally
                            {
                                // Resetting the flag in finally keeps it from staying true when
                                // the retry throws, which would block retries for later documents.
                                registroRepetido = false;
                            }
                        }
                        else
                        {
                            // When the token cannot be renewed or is refused again the document is
                            // marked NaoAlterar instead of Rejeitado, so a credential problem is
                            // not recorded as a refusal of the slip.
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                            // When renewal succeeded but this call was already the retry,
                            // erroToken is null and the message becomes "401 - " plus the bank's
                            // message.
                            documentoCobranca.ErrosRegistro.Add(erroToken ?? ("401 - " + retornoRejeicao.mensagem));
                        }
                    }
                    else
                    {
                        // Any non-401 failure rejects the slip with the developer return code and
                        // the top-level message.
                        string erroRegistro = retornoRejeicao.desenvolvedor?.codigoRetorno + " - " + retornoRejeicao.mensagem;
                        documentoCobranca.ErrosRegistro.Add(erroRegistro);
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Rejeitado;
                    }
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// Interprets a query reply in the same pattern as registration, but failures leave the
        /// slip as NaoAlterar rather than Rejeitado.
        /// </summary>
        private void PreencherDadosDaRespostaConsulta(DocumentoCobranca documentoCobranca, object retorno)
        {
            var resposta = ConverteRetornoEmResposta(retorno);
            switch (resposta)
            {
                case RetornoSucessoConsultaBancoABCBrasilApiV10 retornoSucesso:
                    // A 2xx reply whose status flag is false lists the bank's errors and leaves
                    // the registration status unchanged.
                    if (!retornoSucesso.status)
                    {
                        documentoCobranca.ErrosRegistro.Add(ObterMensagemDeFalhaDaConsulta(retornoSucesso));
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                        return;
                    }

                    // When the reply has no boletoPagamento the document is left untouched, with
                    // no status and no error.
                    var boletoPagamento = retornoSucesso.data?.boletoPagamento;
                    if (boletoPagamento == null)
                        return;

                    // The situation code is mapped by ObterStatusRetornoBoleto, and any code it
                    // does not list yields NaoAlterar.
                    documentoCobranca.StatusRegistro = ObterStatusRetornoBoleto(boletoPagamento.situacaoTituloPagamento);
                    if (documentoCobranca.StatusRegistro == StatusDeBoletoEnum.Cancelado)
                    {
                        documentoCobranca.ErrosRegistro.Add($"Boleto: {boletoPagamento.situacaoTituloPagamento}");
                    }
                    documentoCobranca.LinhaDigitavel = boletoPagamento.numeroLinhaDigitavel;
                    // The occurrence is filled as a payment with code "00" and the slip's face
                    // value whatever status was mapped above, carrying the document's own
                    // identifiers so it can be matched later.
                    documentoCobranca.OcorrenciaCobranca.Banco = RegistroOnlineCobranca.BancoCodigo;
                    documentoCobranca.OcorrenciaCobranca.Pagamento = true;
                    // The situation timestamp is written as text in day/month/year form.
                    documentoCobranca.OcorrenciaCobranca.DataOcorrencia = boletoPagamento.dataHoraSituacaoTitulo.ConverteDataParaString("dd/MM/yyyy");
                    documentoCobranca.OcorrenciaCobranca.OcorrenciaCodigo = "00";
                    documentoCobranca.OcorrenciaCobranca.ValorCredito = boletoPagamento.valorTitulo;
                    documentoCobranca.OcorrenciaCobranca.ModalidadeId = (int)documentoCobranca.ModalidadeDeBoleto;
                    documentoCobranca.OcorrenciaCobranca.NossoNumero = documentoCobranca.NossoNumero;
                    documentoCobranca.OcorrenciaCobranca.NumeroControle = documentoCobranca.NumeroControle;
                    documentoCobranca.OcorrenciaCobranca.NumeroDocumento = documentoCobranca.NumeroDocumento;
                    documentoCobranca.OcorrenciaCobranca.HistoricoDiario = "CR Boleto API " + documentoCobranca.NossoNumero;
                    break;

                case RetornoErroConsultaBancoABCBrasilApiV10 retornoRejeicao:
                    // A 401 is handled as in the registration: a new token and one more query.
                    if (retornoRejeicao.ErroToken)
                    {
                        // The query handles a token error the same way: the cached token is
                        // cleared and a fresh one is fetched, and the query is repeated once.
                        this.RegistroOnlineCobranca.Token = string.Empty;
                        this.RegistroOnlineCobranca.ValidadeToken = DateTime.MinValue;
                        var erroToken = ObterEPreencherTokenSeNecessario();
                        if (string.IsNullOrEmpty(erroToken) && !registroRepetido)
                        {
                            PreencherDadosParaComunicacao(documentoCobranca);
                            registroRepetido = true;
                            try
                            {
                                // The query is repeated with the same ChaveBoletoApi, now sent
                                // with the renewed token.
                                ConsultarBoleto(documentoCobranca);
                            }
                            finally
                            {
                                registroRepetido = false;
                            }
                        }
                        else
                        {
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                            documentoCobranca.ErrosRegistro.Add(erroToken ?? ObterMensagemDeErroDaConsulta(retornoRejeicao));
                        }
                    }
                    else
                    {
                        // Non-token errors do not change the slip's registration state, only
                        // record the message.
                        documentoCobranca.ErrosRegistro.Add(ObterMensagemDeErroDaConsulta(retornoRejeicao));
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                    }
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// Joins each error as "code - message" with " | ", e.g. codes A and B give "A - m1 | B -
        /// m2"; a null or empty list gives an empty string.
        /// </summary>
        private string ObterMensagemDeFalhaDaConsulta(RetornoSucessoConsultaBancoABCBrasilApiV10 falha)
        {
            var erros = (falha.errors ?? new List<ErroConsultaBancoABCBrasilApiV10>())
                .Select(e => $"{e.code} - {e.message}")
                .ToList();

            return !erros.Any() ? string.Empty : string.Join(" | ", erros);
        }

        /// <summary>
        /// The codigoPagamento and protocolo entries are joined with " | " when any exist, and only
        /// when both are empty does the message fall back to the HTTP status and raw content.
        /// </summary>
        private string ObterMensagemDeErroDaConsulta(RetornoErroConsultaBancoABCBrasilApiV10 retornoRejeicao)
        {
            var erros = new List<string>();
            if (retornoRejeicao.codigoPagamento != null)
                erros.AddRange(retornoRejeicao.codigoPagamento);
            if (retornoRejeicao.protocolo != null)
                erros.AddRange(retornoRejeicao.protocolo);

            if (erros.Any())
                return string.Join(" | ", erros);

            string conteudoResposta = retornoRejeicao?.ConteudoResposta ?? string.Empty;
            return $"{retornoRejeicao.StatusHttp} - {conteudoResposta}";
        }

        /// <summary>
        /// Maps the bank's two-digit situation text to a registration status: "01" and "07" give
        /// Baixado, "12" gives Confirmado, the listed set gives Rejeitado, and anything else,
        /// including null, gives NaoAlterar.
        /// </summary>
        private StatusDeBoletoEnum ObterStatusRetornoBoleto(string situacaoTituloPagamento)
        {
            switch (situacaoTituloPagamento)
            {
                case "01":
                case "07":
                    return StatusDeBoletoEnum.Baixado;

                case "12":
                    return StatusDeBoletoEnum.Confirmado;

                case "02":
                case "03":
                case "04":
                case "05":
                case "06":
                case "09":
                case "10":
                case "11":
                    return StatusDeBoletoEnum.Rejeitado;

                default:
                    return StatusDeBoletoEnum.NaoAlterar;
            }
        }

        /// <summary>
        /// Clears the cached token first so the test really calls the token endpoint, and then
        /// reports either a success message with the new token or the error text.
        /// </summary>
        protected override object TestarComunicacaoComunicacao()
        {
            this.RegistroOnlineCobranca.Token = string.Empty;
            this.RegistroOnlineCobranca.ValidadeToken = DateTime.MinValue;
            var erroToken = ObterEPreencherTokenSeNecessario();
            return string.IsNullOrEmpty(erroToken)
                ? "Teste de comunicação realizado com sucesso! Token Gerado:[" + this.RegistroOnlineCobranca.Token + "]"
                : erroToken;
        }

        /// <summary>
        /// Points the communicator at the registration URI and copies the current token and
        /// credentials; it must run after every token fetch because that fetch switches the base
        /// URI to the token endpoint.
        /// </summary>
        private void PreencherDadosParaComunicacao(DocumentoCobranca documentoCobranca)
        {
            ComunicadorWebService.Token = RegistroOnlineCobranca.Token;
            ComunicadorWebService.WsBaseUri = RegistroOnlineCobranca.WsUriRegistro;
            ComunicadorWebService.ChaveAutenticacao1 = RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = RegistroOnlineCobranca.ChaveAutenticacao2;
            ComunicadorWebService.TipoDeAmbiente = RegistroOnlineCobranca.TipoDeAmbiente;
            // A null parameter list is replaced by an empty one, so code reading ParametrosApi
            // does not receive null.
            ComunicadorWebService.ParametrosApi = RegistroOnlineCobranca.ParametrosApi ?? new List<IParametroApi>();
        }

        /// <summary>
        /// Returns null when a usable token exists or one was obtained, and otherwise returns the
        /// error text; callers test the result with string.IsNullOrEmpty.
        /// </summary>
        private string ObterEPreencherTokenSeNecessario()
        {
            // The cached token is reused only while it is non-empty and its expiry is still later
            // than the local clock.
            if (!string.IsNullOrEmpty(this.RegistroOnlineCobranca.Token) &&
                this.RegistroOnlineCobranca.ValidadeToken > DateTime.Now)
                return null;

            // The communicator is switched to the token URI here and stays there until
            // PreencherDadosParaComunicacao switches it back.
            ComunicadorWebService.WsBaseUri = RegistroOnlineCobranca.WsUriToken;
            ComunicadorWebService.ChaveAutenticacao1 = RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = RegistroOnlineCobranca.ChaveAutenticacao2;
            ComunicadorWebService.TipoDeAmbiente = RegistroOnlineCobranca.TipoDeAmbiente;
            ComunicadorWebService.ParametrosApi = RegistroOnlineCobranca.ParametrosApi ?? new List<IParametroApi>();
            var token = ((IProcessoOnlineComunicador)ComunicadorWebService).ObterToken(null);
            var tipoToken = token.GetType();
            // Any result other than the expected token type is treated as an error, and its
            // ToString text is returned as the message.
            if (tipoToken != typeof(TokenBancoABCBrasilApiV10)) return token.ToString();

            var t = (TokenBancoABCBrasilApiV10)token;
            // The stored token is the token type and access token joined by one space, ready to be
            // sent as an authorization value.
            this.RegistroOnlineCobranca.Token = t.token_type + " " + t.access_token;
            // Expiry is counted from the local clock, e.g. expires_in of 3600 makes the token
            // valid for one hour from now.
            this.RegistroOnlineCobranca.ValidadeToken = DateTime.Now.AddSeconds(t.expires_in);
            return null;
        }

        /// <summary>
        /// The order of the calls sets the order of the keys in the JSON object; each helper only
        /// adds keys, and the guarantor helper may add none.
        /// </summary>
        private object ObterJsonCorpoApi(DocumentoCobranca documentoCobranca)
        {
            var objCorpo = new SimpleJson.JsonObject();
            PreencherDadosBasicosDoTitulo(objCorpo, documentoCobranca);
            PreencherDadosDoPagador(objCorpo, documentoCobranca);
            PreencherDadosDoSacadorAvalista(objCorpo, documentoCobranca);
            PreencherMensagens(objCorpo, documentoCobranca);
            PreencherDescontos(objCorpo, documentoCobranca);
            PreencherMultaEMora(objCorpo, documentoCobranca);
            PreencherAgendaDeCartorio(objCorpo, documentoCobranca);
            PreencherPagamentoParcialEValorDivergente(objCorpo, documentoCobranca);
            return objCorpo;
        }

        private void PreencherDadosBasicosDoTitulo(SimpleJson.JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            objCorpo.Add("codCliente", documentoCobranca.CodigoConvenio);
            // Uses the NUMCONTAHEADER parameter when configured, otherwise the cedente's account
            // number.
            objCorpo.Add("numContaHeader", ObterContaHeader(documentoCobranca));
            objCorpo.Add("numCarteira", documentoCobranca.Carteira);
            objCorpo.Add("nossoNumero", documentoCobranca.NossoNumero);
            objCorpo.Add("codBanco", documentoCobranca.ContaCorrenteCedente.CodigoDoBanco);
            // These two bank fields and the abatement are always sent empty or zero, and the
            // document species is always "02".
            objCorpo.Add("codModalBancos", "");
            objCorpo.Add("nossoNumeroBancos", "");
            objCorpo.Add("codEspecieDoc", "02");
            // Money values are rounded to two decimals before being sent.
            objCorpo.Add("vlrNominal", Math.Round(documentoCobranca.ValorDocumento, 2));
            objCorpo.Add("vlrAbatimento", 0M);
            // The issue date is the day the body is built, not a date stored on the document.
            objCorpo.Add("dataEmissao", DateTime.Now.ToString("dd/MM/yyyy"));
            objCorpo.Add("dataVencimento", documentoCobranca.DataVencimento.ToString("dd/MM/yyyy"));
            objCorpo.Add("seuNumero", documentoCobranca.NumeroDocumento);
            objCorpo.Add("aceite", "NAO");
            // A null control number becomes an empty string before the 25-character MaxLength is
            // applied.
            objCorpo.Add("campoLivre", (documentoCobranca.NumeroControle ?? "").MaxLength(25));
        }

        /// <summary>
        /// The parameter list may be null or lack the entry, and both cases fall back to the
        /// account number; a configured value is trimmed.
        /// </summary>
        private string ObterContaHeader(DocumentoCobranca documentoCobranca)
        {
            string contaParametro = this.RegistroOnlineCobranca.ParametrosApi?
                .FirstOrDefault(p => p.Nome == ParametroContaHeader)?.Valor;

            return string.IsNullOrEmpty(contaParametro)
                ? documentoCobranca.ContaCorrenteCedente.NumeroDaConta
                : contaParametro.Trim();
        }

        /// <summary>
        /// Payer text fields are passed through MaxLength with the sizes shown, and CPF/CNPJ and
        /// CEP have symbols removed.
        /// </summary>
        private void PreencherDadosDoPagador(SimpleJson.JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            var pagador = documentoCobranca.Sacado;

            objCorpo.Add("cnpjCPF", pagador.CnpjCpf.RemovaSimbolos());
            // Any inscription type other than CPF is sent as the CNPJ code.
            objCorpo.Add("tipoPessoa", pagador.TipoDeInscricao == EnumTipoDeInscricaoGenerico.Cpf ? Cpf : Cnpj);
            objCorpo.Add("nome", pagador.Nome.MaxLength(40));
            objCorpo.Add("endereco", pagador.Endereco.MaxLength(40));
            objCorpo.Add("bairro", pagador.BairroDoFavorecido.MaxLength(20));
            objCorpo.Add("cidade", pagador.Cidade.MaxLength(20));
            objCorpo.Add("uf", pagador.Uf);
            objCorpo.Add("cep", pagador.Cep.RemovaSimbolos());
            objCorpo.Add("email", (pagador.EnderecoDeEmail ?? "").MaxLength(50));

            var telefoneLimpo = (pagador.Telefone ?? "").RemovaSimbolos().Replace(" ", "");
            // Only the last nine digits (eight for a ten-digit landline) are the number and anything
            // before them is the area code: "11987654321" gives ddd "11" and telefone "987654321";
            // nine digits or fewer give an empty ddd.
            int tamanhoNumero = telefoneLimpo.Length == 10 ? 8 : 9;
            // A twelve-digit value such as "551133334444" keeps its last nine digits as the number
            // and leaves "551" as ddd, which then goes through MaxLength(2) below.
            string ddd = telefoneLimpo.Length > tamanhoNumero ? telefoneLimpo.Substring(0, telefoneLimpo.Length - tamanhoNumero) : "";
            string telefone = telefoneLimpo.Length > tamanhoNumero
                ? telefoneLimpo.Substring(telefoneLimpo.Length - tamanhoNumero)
                : telefoneLimpo;

            objCorpo.Add("ddd", ddd.MaxLength(2));
            objCorpo.Add("telefone", telefone.MaxLength(9));
        }

        /// <summary>
        /// The guarantor block is omitted entirely when there is no guarantor or its CPF/CNPJ is
        /// blank, so none of its keys appear in the body.
        /// </summary>
        private void PreencherDadosDoSacadorAvalista(SimpleJson.JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            var sacadorAvalista = documentoCobranca.SacadorAvalista;
            if (sacadorAvalista == null || string.IsNullOrWhiteSpace(sacadorAvalista.CnpjCpf))
                return;

            objCorpo.Add("tipoPessoaSacador", sacadorAvalista.TipoDeInscricao == EnumTipoDeInscricaoGenerico.Cpf ? Cpf : Cnpj);
            objCorpo.Add("cnpjCPFSacador", sacadorAvalista.CnpjCpf.RemovaSimbolos());
            objCorpo.Add("nomeSacador", (sacadorAvalista.Nome ?? "").MaxLength(40));
            objCorpo.Add("enderecoSacador", (sacadorAvalista.Endereco ?? "").MaxLength(40));
            objCorpo.Add("bairroSacador", (sacadorAvalista.BairroDoFavorecido ?? "").MaxLength(40));
            objCorpo.Add("cepSacador", (sacadorAvalista.Cep ?? "").RemovaSimbolos());
            objCorpo.Add("cidadeSacador", (sacadorAvalista.Cidade ?? "").MaxLength(20));
            objCorpo.Add("ufSacador", sacadorAvalista.Uf ?? "");
        }

        /// <summary>
        /// Only the three document instructions are sent, each passed through MaxLength(78), and
        /// the fourth and fifth messages are always empty.
        /// </summary>
        private void PreencherMensagens(SimpleJson.JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            objCorpo.Add("mensagem1", (documentoCobranca.Instrucao1 ?? "").MaxLength(78));
            objCorpo.Add("mensagem2", (documentoCobranca.Instrucao2 ?? "").MaxLength(78));
            objCorpo.Add("mensagem3", (documentoCobranca.Instrucao3 ?? "").MaxLength(78));
            objCorpo.Add("mensagem4", "");
            objCorpo.Add("mensagem5", "");
        }

        private void PreencherDescontos(SimpleJson.JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            // A discount needs both a positive value and a limit date set above DateTime.MinValue;
            // otherwise slot one is sent as code "0" with zero value and empty date.
            bool temDesconto = documentoCobranca.ValorDesconto > 0 && documentoCobranca.DataLimiteDesconto > DateTime.MinValue;

            objCorpo.Add("codDesconto1", temDesconto ? "1" : "0");
            objCorpo.Add("vlrDesconto1", temDesconto ? Math.Round(documentoCobranca.ValorDesconto, 2) : 0M);
            objCorpo.Add("txDesconto1", 0M);
            objCorpo.Add("dataDesconto1", temDesconto ? documentoCobranca.DataLimiteDesconto.ToString("dd/MM/yyyy") : "");

            // The second and third discount slots are always sent empty.
            objCorpo.Add("codDesconto2", "0");
            objCorpo.Add("vlrDesconto2", 0M);
            objCorpo.Add("txDesconto2", 0M);
            objCorpo.Add("dataDesconto2", "");

            objCorpo.Add("codDesconto3", "0");
            objCorpo.Add("vlrDesconto3", 0M);
            objCorpo.Add("txDesconto3", 0M);
            objCorpo.Add("dataDesconto3", "");
        }

        /// <summary>
        /// Fine and daily interest each choose a code from whether a percentage or a fixed value is
        /// configured, and their start dates come from the due date.
        /// </summary>
        private void PreencherMultaEMora(SimpleJson.JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            bool temMulta = documentoCobranca.MultaEmPercentual
                ? documentoCobranca.PercentualMultaAtraso > 0
                : documentoCobranca.ValorMultaAtraso > 0;

            // "2" is sent for a percentage fine, "1" for a fixed-value fine and "0" when the
            // chosen amount is not positive.
            objCorpo.Add("codMulta", temMulta ? (documentoCobranca.MultaEmPercentual ? "2" : "1") : "0");

            // The start date is the due date plus the configured days, at least one, e.g. due
            // 10/05 with 0 days gives 11/05 and with 3 days gives 13/05.
            objCorpo.Add("dataMulta", temMulta
                ? documentoCobranca.DataVencimento.AddDays(Math.Max(documentoCobranca.AplicarMultaAposDiaDoVencimento, 1)).ToString("dd/MM/yyyy")
                : "");
            // Rate and value go out according to the mode even without a fine, so the unused one
            // is zero and the used one may also be zero.
            objCorpo.Add("txMulta", documentoCobranca.MultaEmPercentual ? Math.Round(documentoCobranca.PercentualMultaAtraso, 2) : 0M);
            objCorpo.Add("vlrMulta", !documentoCobranca.MultaEmPercentual ? Math.Round(documentoCobranca.ValorMultaAtraso, 2) : 0M);

            bool temJuros = documentoCobranca.JurosEmPercentul
                ? documentoCobranca.PercentualJurosDiaAtraso > 0
                : documentoCobranca.ValorJurosDiaAtraso > 0;
            // Interest follows the fine's pattern with "2" for percentage and "1" for value, but
            // absence is sent as "3" instead of "0".
            objCorpo.Add("codMora", temJuros ? (documentoCobranca.JurosEmPercentul ? "2" : "1") : "3");
            objCorpo.Add("dataMora", temJuros
                ? documentoCobranca.DataVencimento.AddDays(Math.Max(documentoCobranca.AplicarJurosAposDiaDoVencimento, 1)).ToString("dd/MM/yyyy")
                : "");
            objCorpo.Add("txMora", documentoCobranca.JurosEmPercentul ? Math.Round(documentoCobranca.PercentualJurosDiaAtraso, 2) : 0M);
            objCorpo.Add("vlrMora", !documentoCobranca.JurosEmPercentul ? Math.Round(documentoCobranca.ValorJurosDiaAtraso, 2) : 0M);
        }

        /// <summary>
        /// Notary scheduling is never offered, so possuiAgenda is always "NAO".
        /// </summary>
        private void PreencherAgendaDeCartorio(SimpleJson.JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            objCorpo.Add("possuiAgenda", "NAO");
        }

        /// <summary>
        /// Partial payments are disabled with zero quantity and zero limits, and the
        /// divergent-amount type is fixed at "3".
        /// </summary>
        private void PreencherPagamentoParcialEValorDivergente(SimpleJson.JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            objCorpo.Add("indPagtoParcial", "N");
            objCorpo.Add("qtdPagtosParciais", 0);
            objCorpo.Add("tipoVlrPercMinimo", "2");
            objCorpo.Add("vlrPercMinimo", 0M);
            objCorpo.Add("tipoVlrPercMaximo", "2");
            objCorpo.Add("vlrPercMaximo", 0M);
            objCorpo.Add("tipoAutRecDivergente", "3");
        }

        /// <summary>
        /// The documents were already updated in place during processing, so the shared
        /// RegistroOnlineCobranca is returned as it stands.
        /// </summary>
        protected override IRegistroOnlineCobranca ConverterRespostaRegistro(object resposta)
        {
            return this.RegistroOnlineCobranca;
        }

        /// <summary>
        /// This API offers no accreditation step, so the call always throws.
        /// </summary>
        protected internal override object Credenciamento()
        {
            throw new Exception("API não possui credenciamento!");
        }
    }
}

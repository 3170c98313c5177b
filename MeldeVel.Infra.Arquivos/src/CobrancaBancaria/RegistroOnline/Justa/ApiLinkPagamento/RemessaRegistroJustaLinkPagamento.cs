/*
 * Drives a payment-link REST API through three processes, chosen by ProcessoWebService: enrolling
 * the establishment, creating a credit-card checkout link for each charge document, and querying
 * an existing link to detect payment. ProcessarNoWebService first makes sure a bearer token
 * exists; the token is fetched from the token URI and cached with an expiry on
 * RegistroOnlineCobranca. Before each request, the registration URI, token, keys and API
 * parameters are copied onto the shared communicator. A JSON body is then built from the document
 * and from named API parameters, sent, and the IRestResponse is classified by HTTP status into a
 * typed success or error object. The outcome is written onto the documents in place: status,
 * errors, link, checkout id, sent and received JSON, and on payment a filled settlement
 * occurrence.
 */
using Newtonsoft.Json;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.Justa.ApiLinkPagamento.Retornos;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using RestSharp;
using RestSharp.Deserializers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.Justa.ApiLinkPagamento
{
    /// <summary>
    /// Settings travel through the shared RegistroOnlineCobranca and communicator objects rather
    /// than through parameters, so the order of the helper calls below matters.
    /// </summary>
    public class RemessaRegistroJustaLinkPagamento : BaseRegistroOnlineCobranca
    {
        /// <summary>
        /// Multiplier that turns ValorDocumento into the integer totalValue sent at link creation,
        /// e.g. 150.75 becomes 15075.
        /// </summary>
        private const Int32 NumeroCem = 100;
        /// <summary>
        /// API parameter name read twice, once for the enrollment constitutionDate and once for the
        /// owner's birthdate.
        /// </summary>
        private const string ParametroDataCriacao = "DATA DE CRIACAO DA EMPRESA";
        /// <summary>
        /// API parameter name read for the owner's phone at enrollment and for the customer's phone
        /// at link creation; both places require it.
        /// </summary>
        private const string ParametroTelefone = "TELEFONE";
        /// <summary>
        /// Guard that limits the 401 token renewal in PreencherDadosDaRespostaConsulta to one
        /// repeated query per document. It is true only while the repeated call runs and is cleared
        /// in a finally block, so the next document can renew again.
        /// </summary>
        private bool consultaRepetidaAposToken;

        /// <summary>
        /// The communicator created here serves every request of this instance. Its URI and
        /// credentials are overwritten before each call, so at any moment it holds the settings of
        /// the last request prepared.
        /// </summary>
        public RemessaRegistroJustaLinkPagamento()
        {
            ComunicadorWebService = new RegistroOnlineJustaComunicadorLinkPagamento();

            RegistroOnlineCobrancaApi = new RegistroOnlineJustaApiLinkPagamento();
        }

        /// <summary>
        /// The web service response is ignored and the same RegistroOnlineCobranca is returned,
        /// because each response has already been written onto its documents while it was
        /// processed.
        /// </summary>
        protected override IRegistroOnlineCobranca ConverterRespostaRegistro(dynamic respostaDoWebService)
        {
            return RegistroOnlineCobranca;
        }

        /// <summary>
        /// Clearing the token and its validity forces ObterEPreencherTokenSeNecessario to request a
        /// fresh token instead of reusing a cached one, so the test always reaches the token
        /// endpoint. The result is either the success text carrying the new token or the error text
        /// from the token call.
        /// </summary>
        protected override dynamic TestarComunicacaoComunicacao()
        {
            RegistroOnlineCobranca.Token = string.Empty;
            RegistroOnlineCobranca.ValidadeToken = DateTime.MinValue;
            var erroToken = ObterEPreencherTokenSeNecessario();

            return string.IsNullOrEmpty(erroToken) ? "Teste de comunicação realizado com sucesso! Token Gerado:[" + RegistroOnlineCobranca.Token + "]" : erroToken;
        }

        /// <summary>
        /// The token is requested before the process is checked, so enrollment also triggers a
        /// token request. Only link creation and link query stop on a token error.
        /// </summary>
        protected internal override dynamic ProcessarNoWebService()
        {
            var erroToken = ObterEPreencherTokenSeNecessario();

            // Enrollment ignores erroToken and uses only the first document's cedente data. The
            // if/else-if chain below does not match this process, so it ends at the final return
            // of DocumentosDeCobranca.
            if (ProcessoWebService == EnumTipoProcessoWebService.CredenciarEstabelecimento)
            {
                var documentoCobranca = RegistroOnlineCobranca.DocumentosDeCobranca.FirstOrDefault();
                object objCorpo = ObterJsonCorpoCredenciar(documentoCobranca);
                // Runs after the body is built and before sending, because
                // ObterEPreencherTokenSeNecessario may have pointed the communicator at the token
                // URI; this call restores the registration URI and the current token.
                PreencherDadosParaComunicacao();
                CredenciarEstabelecimento(objCorpo, documentoCobranca);
            }

            if (ProcessoWebService == EnumTipoProcessoWebService.RegistroLink)
            {
                // A token failure writes the same error text onto every document and sends
                // nothing; StatusRegistro is left untouched.
                if (!string.IsNullOrEmpty(erroToken))
                {
                    RegistroOnlineCobranca.DocumentosDeCobranca.ForEach(d => d.ErrosRegistro.Add(erroToken));
                    return RegistroOnlineCobranca.DocumentosDeCobranca;
                }

                foreach (var documentoCobranca in RegistroOnlineCobranca.DocumentosDeCobranca)
                {
                    var objCorpo = ObterJsonCorpoApi(documentoCobranca);
                    // The sent body is stored as text before the call, so it stays on the document
                    // even when the request or its response fails.
                    documentoCobranca.JsonEnviadoNaApi = objCorpo?.ToString();
                    PreencherDadosParaComunicacao();
                    // An exception thrown while building a body leaves this loop, so the remaining
                    // documents are not sent.
                    RegistrarBoleto(objCorpo, documentoCobranca);
                }
                return RegistroOnlineCobranca.DocumentosDeCobranca;
            }
            else if (ProcessoWebService == EnumTipoProcessoWebService.ConsultarLink)
            {
                if (!string.IsNullOrEmpty(erroToken))
                {
                    RegistroOnlineCobranca.DocumentosDeCobranca.ForEach(d => d.ErrosRegistro.Add(erroToken));
                    return RegistroOnlineCobranca.DocumentosDeCobranca;
                }

                // Each document is queried by its stored TxIdPix, which holds the checkout id
                // saved when the link was created.
                foreach (var documentoCobranca in RegistroOnlineCobranca.DocumentosDeCobranca)
                {
                    // Re-applied on every pass because a failed 401 renewal on the previous
                    // document leaves the communicator pointed at the token URI.
                    PreencherDadosParaComunicacao();
                    ConsultarBoletoLink(documentoCobranca);
                }
                return RegistroOnlineCobranca.DocumentosDeCobranca;
            }
            return DocumentosDeCobranca;
        }

        /// <summary>
        /// Unlike the token request, this copies the token and ChaveAutenticacao3 and uses
        /// WsUriRegistro as the base URI.
        /// </summary>
        private void PreencherDadosParaComunicacao()
        {
            ComunicadorWebService.Token = RegistroOnlineCobranca.Token;
            ComunicadorWebService.WsBaseUri = RegistroOnlineCobranca.WsUriRegistro;
            ComunicadorWebService.ChaveAutenticacao1 = RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = RegistroOnlineCobranca.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = RegistroOnlineCobranca.ChaveAutenticacao3;
            ComunicadorWebService.ParametrosApi = RegistroOnlineCobranca.ParametrosApi;
        }

        private void RegistrarBoleto(dynamic objCorpo, DocumentoCobranca documentoCobranca)
        {
            const string caminhoDaApi = "api/checkout/";

            // A null response is recorded below as an empty JsonRetornoApi. The raw response
            // object, not the stored text, is what gets classified.
            var resposta = ComunicadorWebService.ExecutarRequisicao(Method.POST, objCorpo, caminhoDaApi);

            var content = resposta?.Content ?? string.Empty;

            documentoCobranca.JsonRetornoApi = content;

            PreencherDadosDaResposta(documentoCobranca, resposta);
        }

        private void ConsultarBoletoLink(DocumentoCobranca documentoCobranca)
        {
            var txId = documentoCobranca.TxIdPix;
            // Appends the checkout id to the path, e.g. TxIdPix "abc123" gives
            // "api/checkout/abc123". An empty TxIdPix leaves just "api/checkout/".
            var caminhoDaApi = "api/checkout/" + txId;

            // The GET sends an empty object as its body.
            dynamic resposta = ComunicadorWebService.ExecutarRequisicao(Method.GET, new object(), caminhoDaApi);

            var content = resposta?.Content ?? string.Empty;

            documentoCobranca.JsonRetornoApi = content;

            PreencherDadosDaRespostaConsulta(documentoCobranca, resposta);
        }

        /// <summary>
        /// Enrollment POST. PreencherDadosDaRespostaCredenciar then either stores the establishment
        /// credentials in ChaveAutenticacao3 or throws.
        /// </summary>
        private void CredenciarEstabelecimento(dynamic objCorpo, DocumentoCobranca documentoCobranca)
        {
            const string caminhoDaApi = "api/establishment";

            var resposta = ComunicadorWebService.ExecutarRequisicao(Method.POST, objCorpo, caminhoDaApi);
            PreencherDadosDaRespostaCredenciar(resposta, documentoCobranca);
        }

        private void PreencherDadosDaResposta(DocumentoCobranca documentoCobranca, dynamic retorno)
        {
            // Link creation passes no flag, so a 200/201 is deserialized as a JSON array of
            // RetornoSucessoJustaLinkPagamento.
            var resposta = ConverteRetornoEmResposta(retorno);


            if (resposta is List<RetornoSucessoJustaLinkPagamento> retornoSucesso)
            {
                documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Confirmado;
                // Only the first array element is read. Its checkout id becomes TxIdPix, which
                // later queries use in their path.
                documentoCobranca.LinkUrlPix = retornoSucesso.FirstOrDefault().shortLink;
                documentoCobranca.TxIdPix = retornoSucesso.FirstOrDefault().checkoutId;
            }

            else if (resposta is RetornoErroJustaLinkPagamento retornoErro) // Retorno de erro no Json
            {
                // Any non-success status, including 401, rejects the document with "codigo -
                // mensagem", e.g. "400 - ...". Link creation has no token renewal.
                documentoCobranca.ErrosRegistro.Add(retornoErro.codigo + " - " + retornoErro.mensagem);
                documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Rejeitado;
            }
        }

        private void PreencherDadosDaRespostaCredenciar(dynamic retorno, DocumentoCobranca documentoCobranca)
        {
            // On success, credentials are looked up with the integrator id and establishment id
            // from the response. An error whose message contains the provider's already-registered
            // text is treated as success, and the lookup uses the document's CNPJ/CPF instead. Any
            // other error throws and ends the enrollment.
            var resposta = ConverteRetornoEmResposta(retorno, ehCredenciar: true);


            if (resposta is RetornoSucessoCredenciarJustaOnBoarding retornoSucesso)
            {
                ConsultarTokenEstabelecimento(retornoSucesso);
            }

            else if (resposta is RetornoErroJustaLinkPagamento retornoErro)
            {
                var mensagem = retornoErro.mensagem ?? "";
                if (mensagem.Contains("Este estabelecimento já foi cadastrado!"))
                {
                    ConsultarTokenEstabelecimento(null, documentoCobranca);
                }
                else
                    throw new Exception("Erro: [" + retornoErro.codigo + " - " + mensagem + "] ao credenciar o estabelecimento");
            }
        }

        private void ConsultarTokenEstabelecimento(RetornoSucessoCredenciarJustaOnBoarding retorno, DocumentoCobranca documentoCobranca = null)
        {
            // On the already-registered path, retorno is null and the fixed integrator id literal
            // is used, the same one sent as integratorId in the enrollment body.
            var integratorId = retorno == null ? "<INTEGRATOR_ID>" : retorno?.integratorId;
            // The id returned by enrollment takes precedence. The cedente's CNPJ/CPF, stripped of
            // symbols, is used only when that id is null.
            var documento = retorno?.id ?? documentoCobranca?.Cedente?.CnpjCpf?.RemovaSimbolos();
            var caminhoDaApi = "api/establishment/" + integratorId + "/" + documento + "/credentials";

            // Credential lookup is a GET with a null body.
            var resposta = ComunicadorWebService.ExecutarRequisicao(Method.GET, null, caminhoDaApi);

            PreencherDadosDaRespostaConsultaTokenEstabelecimento(resposta);
        }

        /// <summary>
        /// Stores the outcome in ChaveAutenticacao3 as "token - status", or as "reasonError -
        /// status" when no token came back. PreencherDadosParaComunicacao later copies that key
        /// onto the communicator. An error response throws with the same message text as a failed
        /// enrollment.
        /// </summary>
        private void PreencherDadosDaRespostaConsultaTokenEstabelecimento(dynamic retorno)
        {
            var resposta = ConverteRetornoEmResposta(retorno, ehTokenEstabelecimento: true);


            if (resposta is TokenEstabelecimentoJustaOnBoarding retornoSucesso)
            {
                if (string.IsNullOrEmpty(retornoSucesso.token))
                    RegistroOnlineCobranca.ChaveAutenticacao3 = retornoSucesso.reasonError + " - " + retornoSucesso.status;
                else
                    RegistroOnlineCobranca.ChaveAutenticacao3 = retornoSucesso.token + " - " + retornoSucesso.status;
            }
            else if (resposta is RetornoErroJustaLinkPagamento retornoErro) // Retorno de erro no Json
                throw new Exception("Erro: [" + retornoErro.codigo + " - " + retornoErro.mensagem + "] ao credenciar o estabelecimento");
        }

        private void PreencherDadosDaRespostaConsulta(DocumentoCobranca documentoCobranca, dynamic retorno)
        {
            // The consulta flag makes a 200/201 deserialize as a single
            // RetornoSucessoConsultaJustaLinkPagamento rather than a list.
            var resposta = ConverteRetornoEmResposta(retorno, ehConsulta: true);


            if (resposta is RetornoSucessoConsultaJustaLinkPagamento retornoSucesso)
            {
                // Confirmado (PENDING, PROCESSING) and NaoAlterar need no further data; only the
                // cases checked below add to the document.
                documentoCobranca.StatusRegistro = ObterStatusRetorno(retornoSucesso);
                // Cancelled, expired and blocked links keep the provider's raw status in the error
                // list, e.g. "Link de Pagamento com Status: [EXPIRED]".
                if (documentoCobranca.StatusRegistro == StatusDeBoletoEnum.Cancelado || documentoCobranca.StatusRegistro == StatusDeBoletoEnum.Rejeitado)
                    documentoCobranca.ErrosRegistro.Add("Link de Pagamento com Status: [" + retornoSucesso.status + "]");

                // Settlement: the occurrence is filled from the first payment only.
                if (documentoCobranca.StatusRegistro == StatusDeBoletoEnum.Baixado)
                {
                    // The date part is taken by removing dots, turning 'T' into a space and
                    // keeping the text before the first space. A value shaped
                    // "yyyy-MM-ddTHH:mm:ss.fff" therefore yields "yyyy-MM-dd", which is parsed
                    // below and rewritten as dd/MM/yyyy.
                    var dataPagamento = retornoSucesso.payments?.FirstOrDefault()?.completionDateTime.Replace(".", "").Replace("T", " ").Split(' ')[0];
                    // The credit date is computed exactly like the payment date from the same
                    // completionDateTime, so the two always match.
                    var dataCredito = retornoSucesso.payments?.FirstOrDefault()?.completionDateTime.Replace(".", "").Replace("T", " ").Split(' ')[0];
                    decimal valorPago = retornoSucesso.payments.FirstOrDefault().payedValue;
                    decimal totalValue = retornoSucesso.totalValue;
                    // The gap between the link total and the amount paid becomes either discount
                    // or interest. For totalValue 15000 and payedValue 14000, discount is 1000 and
                    // interest 0. For payedValue 15500, interest is 500 and discount 0. Equal
                    // values give 0 for both.
                    decimal valorDesconto = totalValue > valorPago ? totalValue - valorPago : 0;
                    decimal valorJurosPago = totalValue < valorPago ? valorPago - totalValue : 0;
                    // Every settlement built here uses occurrence code "00" and sets Pagamento to
                    // true further down.
                    documentoCobranca.OcorrenciaCobranca.OcorrenciaCodigo = "00";
                    documentoCobranca.OcorrenciaCobranca.ValorCredito = valorPago;
                    documentoCobranca.OcorrenciaCobranca.LinkUrlPix = retornoSucesso.url ?? "";
                    documentoCobranca.OcorrenciaCobranca.TxIdPix = retornoSucesso.checkoutId ?? "";
                    documentoCobranca.OcorrenciaCobranca.DataCredito = ExtensoesDeString.ConverteStringParaData(dataPagamento, "yyyy-MM-dd").ConverteDataParaString("dd/MM/yyyy");
                    documentoCobranca.OcorrenciaCobranca.DataOcorrencia = ExtensoesDeString.ConverteStringParaData(dataCredito, "yyyy-MM-dd").ConverteDataParaString("dd/MM/yyyy");
                    documentoCobranca.OcorrenciaCobranca.NumeroDocumento = documentoCobranca.NumeroDocumento;
                    documentoCobranca.OcorrenciaCobranca.ValorJurosPago = valorJurosPago;
                    documentoCobranca.OcorrenciaCobranca.ValorDesconto = valorDesconto;
                    documentoCobranca.OcorrenciaCobranca.ModalidadeId = (int)documentoCobranca.ModalidadeDeBoleto;
                    documentoCobranca.OcorrenciaCobranca.NossoNumero = documentoCobranca.NossoNumero;
                    documentoCobranca.OcorrenciaCobranca.NumeroControle = documentoCobranca.NumeroControle;
                    documentoCobranca.OcorrenciaCobranca.Banco = RegistroOnlineCobranca.BancoCodigo;
                    // The link and checkout id from the query only fill fields that are empty;
                    // values saved at creation are kept, and HistoricoDiario is built from the
                    // resulting pair.
                    if (string.IsNullOrEmpty(documentoCobranca.LinkUrlPix)) documentoCobranca.LinkUrlPix = retornoSucesso.url;
                    if (string.IsNullOrEmpty(documentoCobranca.TxIdPix)) documentoCobranca.TxIdPix = retornoSucesso.checkoutId;
                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Baixado;
                    documentoCobranca.OcorrenciaCobranca.Pagamento = true;
                    documentoCobranca.OcorrenciaCobranca.HistoricoDiario = "Liquidação do Link de Pagamento " + documentoCobranca.TxIdPix + " - " + documentoCobranca.LinkUrlPix;
                }

            }

            else if (resposta is RetornoErroJustaLinkPagamento retornoErro) // Retorno de erro no Json
            {
                // A 401 on a status query renews the token and repeats the same query once; if renewal
                // fails the document keeps its status and records the authentication error.
                if (retornoErro.ErroToken && !consultaRepetidaAposToken)
                {
                    // Clearing the cached token forces a new request even if its validity has not
                    // run out, since the server has already refused it.
                    RegistroOnlineCobranca.Token = string.Empty;
                    RegistroOnlineCobranca.ValidadeToken = DateTime.MinValue;
                    var erroAutenticacao = ObterEPreencherTokenSeNecessario();
                    if (string.IsNullOrEmpty(erroAutenticacao))
                    {
                        // The renewal left the communicator on the token URI; this restores the
                        // registration URI and the new token before the query is repeated.
                        PreencherDadosParaComunicacao();
                        consultaRepetidaAposToken = true;
                        // The repeated query runs the whole response handling again. With the flag
                        // set, a second 401 falls to the error branches below instead of renewing
                        // once more.
                        try { ConsultarBoletoLink(documentoCobranca); }
                        finally { consultaRepetidaAposToken = false; }
                    }
                    else
                    {
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                        documentoCobranca.ErrosRegistro.Add(erroAutenticacao);
                    }
                }
                else if (retornoErro.Erros.Any())
                {
                    // Each entry of Erros is recorded separately as "Codigo - Mensagem". The
                    // status becomes NaoAlterar, so query errors never reject or cancel a
                    // document.
                    retornoErro.Erros.ForEach(erro =>
                    {
                        string error;
                        error = erro.Codigo + " - " + erro.Mensagem;
                        documentoCobranca.ErrosRegistro.Add(error);
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                    });
                }
                else
                {
                    // Without an error list, the top-level codigo and mensagem are used; codigo
                    // always holds the numeric HTTP status set by ConverteRetornoEmResposta.
                    var error = retornoErro.codigo + " - " + retornoErro.mensagem;
                    documentoCobranca.ErrosRegistro.Add(error);
                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                }
            }
        }

        /// <summary>
        /// Translates the provider's status text. Any other value, including null, which a string
        /// switch sends to default, gives NaoAlterar.
        /// </summary>
        private StatusDeBoletoEnum ObterStatusRetorno(RetornoSucessoConsultaJustaLinkPagamento sucesso)
        {
            switch (sucesso.status)
            {
                case "PAYED":
                    return StatusDeBoletoEnum.Baixado;
                case "PENDING":
                case "PROCESSING":
                    return StatusDeBoletoEnum.Confirmado;
                case "CANCELED":
                case "EXPIRED":
                    return StatusDeBoletoEnum.Cancelado;
                case "BLOCKED":
                    return StatusDeBoletoEnum.Rejeitado;
                default:
                    return StatusDeBoletoEnum.NaoAlterar;
            }
        }

        /// <summary>
        /// The dynamic argument must be an IRestResponse. For 200/201 the flags choose the target
        /// type and are checked in the order consulta, credenciar, token; when none is set, the
        /// link-creation list is used. Callers pass at most one flag. Every error path returns a
        /// RetornoErroJustaLinkPagamento whose codigo is overwritten with the numeric status, e.g.
        /// "404".
        /// </summary>
        private dynamic ConverteRetornoEmResposta(dynamic retorno, bool ehConsulta = false, bool ehCredenciar = false, bool ehTokenEstabelecimento = false)
        {
            IRestResponse restResponse = retorno;
            switch ((int)restResponse.StatusCode)
            {
                case 200:
                case 201:
                    if (ehConsulta)
                        return new JsonDeserializer().Deserialize<RetornoSucessoConsultaJustaLinkPagamento>(restResponse);

                    if (ehCredenciar)
                        return new JsonDeserializer().Deserialize<RetornoSucessoCredenciarJustaOnBoarding>(restResponse);

                    if (ehTokenEstabelecimento)
                        return new JsonDeserializer().Deserialize<TokenEstabelecimentoJustaOnBoarding>(restResponse);

                    return new JsonDeserializer().Deserialize<List<RetornoSucessoJustaLinkPagamento>>(restResponse);

                case 400:
                case 403:
                case 404:
                    var retornoErro400 = new RetornoErroJustaLinkPagamento();

                    // An empty body takes the transport's ErrorMessage as mensagem instead of
                    // being parsed.
                    if (!string.IsNullOrEmpty(restResponse.Content))
                    {
                        retornoErro400 = new JsonDeserializer().Deserialize<RetornoErroJustaLinkPagamento>(restResponse);
                    }
                    else
                    {
                        retornoErro400.mensagem = restResponse.ErrorMessage;
                    }

                    retornoErro400.codigo = ((int)restResponse.StatusCode).ToString();

                    return retornoErro400;

                case 401:
                    var retornoError401 = new RetornoErroJustaLinkPagamento();

                    if (!string.IsNullOrEmpty(restResponse.Content))
                    {
                        retornoError401 = new JsonDeserializer().Deserialize<RetornoErroJustaLinkPagamento>(restResponse);
                    }
                    else
                    {
                        retornoError401.mensagem = restResponse.ErrorMessage;
                    }

                    // Only 401 sets ErroToken, which the query path uses to renew the token and
                    // retry once.
                    retornoError401.ErroToken = true;

                    retornoError401.codigo = ((int)restResponse.StatusCode).ToString();

                    return retornoError401;

                // Every status not listed lands here, including 0 when RestSharp received no
                // response; codigo then becomes "0".
                default:

                    var retornoError = new RetornoErroJustaLinkPagamento();

                    if (!string.IsNullOrEmpty(restResponse.Content))
                    {
                        // An HTML body is not parsed. The raw HTML is thrown as the exception
                        // message, so this case aborts the whole process instead of being recorded
                        // on a document.
                        if (restResponse.Content.Contains("<html>")) // Erro de comunicação retorna no formatado html
                        {
                            throw new Exception(restResponse.Content);
                        }

                        retornoError = new JsonDeserializer().Deserialize<RetornoErroJustaLinkPagamento>(restResponse);
                    }
                    else
                    {
                        retornoError.mensagem = restResponse.ErrorMessage;
                    }

                    retornoError.codigo = ((int)restResponse.StatusCode).ToString();

                    return retornoError;
            }
        }

        /// <summary>
        /// Builds the enrollment body from the document's cedente and required API parameters. Each
        /// helper throws when its parameter is missing or empty, so the first missing one aborts
        /// with its name and the process in the message. The keys are added in a fixed order,
        /// ending with integratorId.
        /// </summary>
        public dynamic ObterJsonCorpoCredenciar(DocumentoCobranca documentoCobranca)
        {
            var tipoEstabelecimento = RegistroOnlineCobranca.ParametrosApi?.FirstOrDefault(p => p.Nome == "TIPO DE ESTABELECIMENTO")?.Valor;
            if (string.IsNullOrEmpty(tipoEstabelecimento)) throw new Exception(string.Format("O parametro Api [{0}] não pode ser nulo ou em branco no {1}", "TIPO DE ESTABELECIMENTO", ProcessoWebService));

            var objCorpo = new SimpleJson.JsonObject()
            {
                { "tradeName", documentoCobranca.Cedente?.Nome?.RemoverAcentos() },
                { "aliasName", tipoEstabelecimento },
                { "corporateName", documentoCobranca.Cedente?.Nome?.RemoverAcentos() },
                { "legalDocument", documentoCobranca.Cedente?.CnpjCpf?.RemovaSimbolos() },
            };

            PreencherCnae(objCorpo);
            // type receives the cedente's TipoDeInscricao as its enum name text.
            objCorpo.Add("type", documentoCobranca.Cedente?.TipoDeInscricao.ToString());
            PreencherDataCriacaoEmpresa(objCorpo);
            PreencherEnderecoCredenciar(objCorpo, documentoCobranca);
            PreencherOwner(objCorpo, documentoCobranca);
            PreencherContaBancaria(objCorpo, documentoCobranca);
            // The same integrator id literal is used by ConsultarTokenEstabelecimento on the
            // already-registered path.
            objCorpo.Add("integratorId", "<INTEGRATOR_ID>");

            return objCorpo;
        }

        /// <summary>
        /// The CNAE API parameter is required for enrollment.
        /// </summary>
        private void PreencherCnae(SimpleJson.JsonObject objCorpo)
        {
            var cnae = RegistroOnlineCobranca.ParametrosApi?.FirstOrDefault(p => p.Nome == "CNAE")?.Valor;
            if (string.IsNullOrEmpty(cnae)) throw new Exception(string.Format("O parametro Api [{0}] não pode ser nulo ou em branco no {1}", "CNAE", ProcessoWebService));

            objCorpo.Add("cnae", cnae);
        }

        /// <summary>
        /// The date text is sent exactly as configured in the parameter, with no parsing or
        /// reformatting.
        /// </summary>
        private void PreencherDataCriacaoEmpresa(SimpleJson.JsonObject objCorpo)
        {
            var dataCriacaoEmpresa = RegistroOnlineCobranca.ParametrosApi?.FirstOrDefault(p => p.Nome == ParametroDataCriacao)?.Valor;
            if (string.IsNullOrEmpty(dataCriacaoEmpresa)) throw new Exception(string.Format("O parametro Api [{0}] não pode ser nulo ou em branco no {1}", ParametroDataCriacao, ProcessoWebService));

            objCorpo.Add("constitutionDate", dataCriacaoEmpresa);
        }

        /// <summary>
        /// Cedente address: text fields go through MaxLength with 50 or 30, the city also has its
        /// accents removed, and the CEP has its symbols removed.
        /// </summary>
        private void PreencherEnderecoCredenciar(SimpleJson.JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            var address = new SimpleJson.JsonObject()
            {
                { "street", documentoCobranca.Cedente?.Endereco?.MaxLength(50) },
                { "number", documentoCobranca.Cedente?.NumeroDoEndereco},
                { "postalCode", documentoCobranca.Cedente?.Cep?.RemovaSimbolos()},
                { "district", documentoCobranca.Cedente?.BairroDoFavorecido?.MaxLength(30) },
                { "cityName", documentoCobranca.Cedente?.Cidade?.RemoverAcentos().MaxLength(30) },
                { "stateName", documentoCobranca.Cedente?.Uf},
                { "complement", documentoCobranca.Cedente?.ComplementoDoEndereco?.MaxLength(50)}
            };

            objCorpo.Add("address", address);
        }

        /// <summary>
        /// All four parameters are checked before the object is built. birthdate reads the same
        /// parameter as constitutionDate. The mobile number feeds both cellphone and whatsapp after
        /// symbols and spaces are removed, and the landline additionally goes through
        /// MaxLength(10).
        /// </summary>
        private void PreencherOwner(SimpleJson.JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            var dataNascimento = RegistroOnlineCobranca.ParametrosApi?.FirstOrDefault(p => p.Nome == ParametroDataCriacao)?.Valor;
            if (string.IsNullOrEmpty(dataNascimento)) throw new Exception(string.Format("O parametro Api [{0}] não pode ser nulo ou em branco no {1}", ParametroDataCriacao, ProcessoWebService));

            var rg = RegistroOnlineCobranca.ParametrosApi?.FirstOrDefault(p => p.Nome == "RG")?.Valor;
            if (string.IsNullOrEmpty(rg)) throw new Exception(string.Format("O parametro Api [{0}] não pode ser nulo ou em branco no {1}", "RG", ProcessoWebService));

            var telefoneCelular = RegistroOnlineCobranca.ParametrosApi?.FirstOrDefault(p => p.Nome == "TELEFONE CELULAR")?.Valor;
            if (string.IsNullOrEmpty(telefoneCelular)) throw new Exception(string.Format("O parametro Api [{0}] não pode ser nulo ou em branco no {1}", "TELEFONE CELULAR", ProcessoWebService));

            var telefoneFixo = RegistroOnlineCobranca.ParametrosApi?.FirstOrDefault(p => p.Nome == ParametroTelefone)?.Valor;
            if (string.IsNullOrEmpty(telefoneFixo)) throw new Exception(string.Format("O parametro Api [{0}] não pode ser nulo ou em branco no {1}", ParametroTelefone, ProcessoWebService));

            var owner = new SimpleJson.JsonObject()
            {
                { "name", documentoCobranca.Cedente?.Nome?.RemoverAcentos()},
                { "legalDocument", documentoCobranca.Cedente?.CnpjCpf?.RemovaSimbolos()},
                { "email", documentoCobranca.Cedente?.EnderecoDeEmail},
                { "cellphone", telefoneCelular.RemovaSimbolos().RemovaEspacos()},
                { "phone", telefoneFixo.RemovaSimbolos().RemovaEspacos().MaxLength(10)},
                { "birthdate", dataNascimento},
                { "rg", rg.RemovaSimbolos()},
                { "whatsapp", telefoneCelular.RemovaSimbolos().RemovaEspacos()}
            };

            objCorpo.Add("owner", owner);
        }

        /// <summary>
        /// The bank code parameter is required. An empty account number or digit becomes "0", so
        /// number "12345" with digit "6" gives "12345-6", and with no digit gives "12345-0".
        /// </summary>
        private void PreencherContaBancaria(SimpleJson.JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            var codigoBanco = RegistroOnlineCobranca.ParametrosApi?.FirstOrDefault(p => p.Nome == "CODIGO DO BANCO")?.Valor;
            if (string.IsNullOrEmpty(codigoBanco)) throw new Exception(string.Format("O parametro Api [{0}] não pode ser nulo ou em branco no {1} do link", "CODIGO DO BANCO", ProcessoWebService));

            var tipoConta = documentoCobranca.ContaCorrenteCedente.TipoConta == TipoContaBancariaEnum.ContaPoupanca ? "SAVING" : "CHECKING";
            var contaCorrente = !string.IsNullOrEmpty(documentoCobranca.ContaCorrenteCedente?.NumeroDaConta?.RemovaSimbolos()) ? documentoCobranca.ContaCorrenteCedente?.NumeroDaConta?.RemovaSimbolos() : 0.ToString();
            var digitoContaCorrente = !string.IsNullOrEmpty(documentoCobranca.ContaCorrenteCedente?.DigitoVerificadorDaConta?.RemovaSimbolos()) ? documentoCobranca.ContaCorrenteCedente?.DigitoVerificadorDaConta?.RemovaSimbolos() : 0.ToString();
            var number = contaCorrente + "-" + digitoContaCorrente;

            var accountBank = new SimpleJson.JsonObject()
            {
                { "legalDocument", documentoCobranca.Cedente?.CnpjCpf?.RemovaSimbolos()},
                { "bankCode", codigoBanco},
                { "type", tipoConta},
                { "agency", documentoCobranca.ContaCorrenteCedente?.NumeroDaAgencia?.RemovaSimbolos().Substring(0, 4)},
                { "ownerName", documentoCobranca.Cedente?.Nome?.RemoverAcentos()},
                { "number", number},
            };

            objCorpo.Add("accountBank", accountBank);
        }

        /// <summary>
        /// totalValue is ValorDocumento times 100 converted with To&lt;int&gt;, e.g. 150.75 becomes
        /// 15075. Both order and reference take NumeroDocumento without spaces, and message takes
        /// the first message description or an empty string.
        /// </summary>
        private dynamic ObterJsonCorpoApi(DocumentoCobranca documentoCobranca)
        {
            var dataVencimento = documentoCobranca.DataVencimento.ConverteDataParaString("yyyy-MM-dd");
            var valorDocumento = documentoCobranca.ValorDocumento * NumeroCem;

            var objCorpo = new SimpleJson.JsonObject()
            {
                { "expirationDate", dataVencimento },
                { "totalValue", valorDocumento.To<int>() },
                { "message", documentoCobranca.Mensagens?.FirstOrDefault()?.Descricao ?? ""},
                { "order", documentoCobranca.NumeroDocumento.RemovaEspacos() },
                { "reference", documentoCobranca.NumeroDocumento.RemovaEspacos() },
                { "installments", documentoCobranca.ParcelamentoCartao },
                { "softDescriptor", documentoCobranca.Cedente.Nome }
            };

            PreencherProdutos(objCorpo);
            PreencherCustomer(objCorpo, documentoCobranca);
            PreencherUrlDeRedirecionamento(objCorpo);
            // The checkout offers only credit card as payment method.
            objCorpo.Add("paymentMethods", new List<string> { "CREDIT_CARD" });
            PreencherLogoUrlEmpresa(objCorpo);


            return objCorpo;
        }

        /// <summary>
        /// Sends a single product whose name defaults to "LinkDePagamento" when the parameter is
        /// absent. value and amount are sent as empty strings, and the key is "Products" with a
        /// capital P.
        /// </summary>
        private void PreencherProdutos(SimpleJson.JsonObject objCorpo)
        {
            var productName = RegistroOnlineCobranca.ParametrosApi?.FirstOrDefault(p => p.Nome == "NOME DO PRODUTO")?.Valor ?? "LinkDePagamento";

            var products = new List<SimpleJson.JsonObject> { new SimpleJson.JsonObject { { "name", productName }, { "value", "" }, { "amount", "" } } };
            objCorpo.Add("Products", products);
        }

        private void PreencherCustomer(SimpleJson.JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            // The phone parameter is checked before the payer name, so it is required even when
            // customer is sent as null.
            var telefoneFixo = RegistroOnlineCobranca.ParametrosApi?.FirstOrDefault(p => p.Nome == ParametroTelefone)?.Valor;
            if (string.IsNullOrEmpty(telefoneFixo)) throw new Exception(string.Format("O parametro Api [{0}] não pode ser nulo ou em branco no {1}", ParametroTelefone, ProcessoWebService));

            // A payer with an empty name yields customer null. Otherwise customer is a one-element
            // array whose phone comes from the TELEFONE parameter, not from the payer.
            if (string.IsNullOrEmpty(documentoCobranca.Sacado.Nome))
            {
                objCorpo.Add("customer", null);
                return;
            }

            var address = new SimpleJson.JsonObject
            {
                { "type", "COMERCIAL" },
                { "street", documentoCobranca.Sacado?.Endereco.MaxLength(50) },
                { "number", documentoCobranca.Sacado?.NumeroDoEndereco},
                { "complement", documentoCobranca.Sacado?.ComplementoDoEndereco.MaxLength(50) },
                { "district", documentoCobranca.Sacado?.BairroDoFavorecido.MaxLength(30) },
                { "zipCode", documentoCobranca.Sacado?.Cep.RemovaSimbolos() },
                { "city", documentoCobranca.Sacado?.Cidade.RemoverAcentos().MaxLength(30) },
                { "state", documentoCobranca.Sacado?.Uf },
                { "country", "Brasil" },
            };

            var customer = new List<SimpleJson.JsonObject>() {
                new SimpleJson.JsonObject
                {
                    { "name", documentoCobranca.Sacado?.Nome.RemovaSimbolos().MaxLength(255) },
                    { "phone", telefoneFixo.RemovaSimbolos().RemovaEspacos().MaxLength(10) },
                    { "email", documentoCobranca.Sacado?.EnderecoDeEmail.MaxLength(100) },
                    { "legalDocument", documentoCobranca.Sacado?.CnpjCpf.RemovaSimbolos() },
                    { "address", address }

                }
            };

            objCorpo.Add("customer", customer);
        }

        /// <summary>
        /// The redirect URL parameter is required; without it the link body is not built.
        /// </summary>
        private void PreencherUrlDeRedirecionamento(SimpleJson.JsonObject objCorpo)
        {
            var urlRedirecionamento = RegistroOnlineCobranca.ParametrosApi?.FirstOrDefault(p => p.Nome == "URL DE REDIRECIONAMENTO")?.Valor;
            if (string.IsNullOrEmpty(urlRedirecionamento)) throw new Exception(string.Format("O parametro Api [{0}] não pode ser nulo ou em branco no {1} do link", "URL DE REDIRECIONAMENTO", ProcessoWebService));

            objCorpo.Add("redirectUrl", urlRedirecionamento);
        }

        private void PreencherLogoUrlEmpresa(SimpleJson.JsonObject objCorpo)
        {
            // The logo URL is optional and is sent as an empty string when not configured.
            var logoUrlEmpresa = RegistroOnlineCobranca.ParametrosApi?.FirstOrDefault(p => p.Nome == "URL LOGO")?.Valor ?? string.Empty;

            objCorpo.Add("logoUrl", logoUrlEmpresa);
        }


        /// <summary>
        /// Returns null when a cached token exists and its validity is still in the future;
        /// otherwise it requests a new token. When ObterToken returns anything other than
        /// TokenJustaLinkPagamento, its ToString is returned as the error text. The communicator is
        /// left pointed at the token URI, which is why callers run PreencherDadosParaComunicacao
        /// afterwards.
        /// </summary>
        private string ObterEPreencherTokenSeNecessario()
        {
            if (!string.IsNullOrEmpty(RegistroOnlineCobranca.Token) && RegistroOnlineCobranca.ValidadeToken > DateTime.Now)
                return null;

            ComunicadorWebService.WsBaseUri = RegistroOnlineCobranca.WsUriToken;
            ComunicadorWebService.ChaveAutenticacao1 = RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = RegistroOnlineCobranca.ChaveAutenticacao2;
            ComunicadorWebService.ParametrosApi = RegistroOnlineCobranca.ParametrosApi;

            var token = ComunicadorWebService.ObterToken();

            Type type = token.GetType();

            // Compares exact types, so only an object whose runtime type is
            // TokenJustaLinkPagamento counts as success.
            if (type != typeof(TokenJustaLinkPagamento))
            {
                return token.ToString();
            }

            TokenJustaLinkPagamento tokenBaseJsonJusta = (TokenJustaLinkPagamento)token;

            RegistroOnlineCobranca.Token = tokenBaseJsonJusta.access_token;
            // Validity is counted from now, e.g. expires_in 3600 makes the token valid for one
            // hour. No margin is subtracted, so a token close to expiry is still reused.
            RegistroOnlineCobranca.ValidadeToken = DateTime.Now.AddSeconds(tokenBaseJsonJusta.expires_in);

            return null;
        }

        /// <summary>
        /// Always throws. Establishment enrollment for this API runs through ProcessarNoWebService
        /// with CredenciarEstabelecimento instead.
        /// </summary>
        protected internal override dynamic Credenciamento()
        {
            throw new Exception("API não possuir credecimento!");
        }
    }
}

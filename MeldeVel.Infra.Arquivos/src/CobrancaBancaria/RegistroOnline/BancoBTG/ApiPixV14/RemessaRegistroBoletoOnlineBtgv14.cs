/*
 * Registers and queries BTG Pix instant collections for a batch of charge documents, and runs the
 * OAuth credentialing flow. ProcessarNoWebService first makes sure a token exists. It then builds
 * a JSON body for each document and posts it, or issues a GET, against a path built from the CNPJ.
 * ConverteRetornoEmResposta turns the REST reply into a success or error object by HTTP status,
 * and the fill methods copy that object into the document. Token and data calls share one
 * communicator, so its base URI must be reset before each data request. Token, validity and
 * refresh token are kept on RegistroOnlineCobranca.
 */
using RestSharp;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Web;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBTG.ApiPixV14.Retornos;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using Newtonsoft.Json;
using SimpleJson;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBTG.ApiPixV14
{
    public class RemessaRegistroBoletoOnlineBtgv14 : BaseRegistroOnlineCobranca
    {
        /// <summary>
        /// Name of the property that ConverteRetornoEmResposta fills by reflection with the cleaned
        /// reply text, when the deserialized type declares one.
        /// </summary>
        private const string PropriedadeJsonRetornoConsulta = "JsonRetorno";

        /// <summary>
        /// Installs the BTG Pix V14 communicator and API objects in the base class; every request
        /// in this class goes through ComunicadorWebService.
        /// </summary>
        public RemessaRegistroBoletoOnlineBtgv14()
        {
            ComunicadorWebService = new RegistroBoletoOnlineBTGComunicadorPìxV14();
            RegistroOnlineCobrancaApi = new RegistroBoletoOnlineBTGPìxV14();
        }

        protected override object TestarComunicacaoComunicacao()
        {
            // Setting validity to MinValue makes the reuse check in
            // ObterEPreencherTokenSeNecessario fail, so the test always requests a fresh token
            // even when a valid one is cached.
            RegistroOnlineCobranca.ValidadeToken = DateTime.MinValue;

            var erroToken = ObterEPreencherTokenSeNecessario();

            // A null result means the token call succeeded; otherwise the communicator's error
            // text is returned as the test result.
            return string.IsNullOrEmpty(erroToken) ? "Teste de comunicação realizado com sucesso!" : erroToken;
        }

        protected internal override object ProcessarNoWebService()
        {
            // Both branches fetch the token once for the whole batch; on failure the same error is
            // added to every document and nothing is sent.
            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.RegistroPixCobranca:
                    var erroToken = ObterEPreencherTokenSeNecessario();
                    if (!string.IsNullOrEmpty(erroToken))
                    {
                        RegistroOnlineCobranca.DocumentosDeCobranca.ForEach(d => d.ErrosRegistro.Add(erroToken));
                        return RegistroOnlineCobranca.DocumentosDeCobranca;
                    }

                    foreach (var documentoCobranca in RegistroOnlineCobranca.DocumentosDeCobranca)
                    {
                        // The body is kept as text on the document, so the exact request can be
                        // compared with JsonRetornoApi afterwards.
                        var objCorpo = ObterJsonCorpoApi(documentoCobranca);
                        documentoCobranca.JsonEnviadoNaApi = objCorpo?.ToString();
                        // Called for each document because the token step leaves the token URI on
                        // the communicator; this restores the registration URI and current token
                        // before posting.
                        PreencherDadosParaComunicacao();
                        RegistrarPix(objCorpo, documentoCobranca);
                    }
                    return RegistroOnlineCobranca.DocumentosDeCobranca;
                case EnumTipoProcessoWebService.ConsultarPixCobranca:
                    var erroTokenConsulta = ObterEPreencherTokenSeNecessario();
                    if (!string.IsNullOrEmpty(erroTokenConsulta))
                    {
                        RegistroOnlineCobranca.DocumentosDeCobranca.ForEach(d => d.ErrosRegistro.Add(erroTokenConsulta));
                        return RegistroOnlineCobranca.DocumentosDeCobranca;
                    }
                    foreach (var documentoCobranca in RegistroOnlineCobranca.DocumentosDeCobranca)
                    {
                        PreencherDadosParaComunicacao();
                        // Each document is looked up by its NossoNumero, which is the locationId
                        // it was registered with.
                        ConsultarPix(documentoCobranca);
                    }
                    return RegistroOnlineCobranca.DocumentosDeCobranca;
                default:
                    // Any other process type is unsupported here and raises an exception carrying
                    // the type's description.
                    throw new Exception("Erro: [" + ProcessoWebService.GetDescription() + "] não implementada para esse banco!");
            }
        }

        /// <summary>
        /// Copies the registration URI, token, keys, certificate and environment onto the shared
        /// communicator; it must run after any token request, which leaves the token URI in place.
        /// </summary>
        private void PreencherDadosParaComunicacao()
        {
            ComunicadorWebService.Token = RegistroOnlineCobranca.Token;
            ComunicadorWebService.WsBaseUri = RegistroOnlineCobranca.WsUriRegistro;
            ComunicadorWebService.ChaveAutenticacao1 = RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = RegistroOnlineCobranca.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = RegistroOnlineCobranca.ChaveAutenticacao3;
            ComunicadorWebService.Certificado = (X509Certificate2)RegistroOnlineCobranca.Certificado;
            ComunicadorWebService.TipoDeAmbiente = RegistroOnlineCobranca.TipoDeAmbiente;
        }

        /// <summary>
        /// Obtem o cnpj da empresa
        /// </summary>
        private string ObterEmpresaCpnj(DocumentoCobranca documentoCobranca)
        {
            // Trimmed and passed through RemovaSimbolos before being used as the first path
            // segment.
            var cnpj = documentoCobranca.Cedente.CnpjCpf.Trim().RemovaSimbolos();
            // In the test environment the path always uses a fixed test CNPJ, whatever the
            // company's document.
            if (RegistroOnlineCobranca.TipoDeAmbiente == EnumTipoAmbienteProcessoApi.Teste) return ObterCnpjParaTeste().RemovaSimbolos();
            // A null value becomes an empty string before it reaches the path concatenation.
            return cnpj ?? "";
        }

        private string ObterCnpjParaTeste()
        {
            return "30.306.294/0001-45";
        }

        /// <summary>
        /// Efetua o registro de um pix
        /// </summary>
        private void RegistrarPix(object objCorpo, DocumentoCobranca documentoCobranca)
        {
            var cnpjEmpresa = ObterEmpresaCpnj(documentoCobranca);
            // The path is relative to the WsBaseUri set by PreencherDadosParaComunicacao; for
            // example, a CNPJ of 11222333000144 gives
            // /11222333000144/pix-cash-in/instant-collections.
            var pathEmpresa = "/" + cnpjEmpresa + "/pix-cash-in/instant-collections";
            var resposta = ((IProcessoOnlineComunicador)ComunicadorWebService).ExecutarRequisicao(Method.POST, objCorpo, pathEmpresa);
            // Unwraps a reply sent as a quoted JSON string: the outer quotes are trimmed, literal
            // \n sequences and newlines are removed, then every backslash is dropped, so
            // "{\"txId\":\"a\"}" becomes {"txId":"a"}.
            var content = ((IRestResponse)resposta).Content.TrimStart('"').TrimEnd('"').Replace("\\n", "").Replace("\n", "").Replace("\\", "");
            documentoCobranca.JsonRetornoApi = content;
            // The raw response, not the cleaned text, is passed on; ConverteRetornoEmResposta
            // applies its own cleanup.
            PreencherDadosDaResposta(documentoCobranca, resposta);
        }   

        /// <summary>
        /// Efetua uma consulta a um pix registrado
        /// </summary>
        private void ConsultarPix(DocumentoCobranca documentoCobranca)
        {
            var cnpjEmpresa = ObterEmpresaCpnj(documentoCobranca);
            // Queries by locationId, which ObterJsonCorpoApi fills with NossoNumero at
            // registration, so both calls address the same charge.
            var parametroLocationId = $"?locationId={documentoCobranca.NossoNumero}";
            var pathEmpresa = "/" + cnpjEmpresa + "/pix-cash-in/instant-collections" + parametroLocationId;
            // A GET carries no body, so an empty object is passed in its place.
            var resposta = ((IProcessoOnlineComunicador)ComunicadorWebService).ExecutarRequisicao(Method.GET, new object(), pathEmpresa);
            var content = ((IRestResponse)resposta).Content.TrimStart('"').TrimEnd('"').Replace("\\n", "").Replace("\n", "").Replace("\\", "");
            documentoCobranca.JsonRetornoApi = content;
            PreencherDadosDaRespostaConsulta(documentoCobranca, resposta);
        }

        /// <summary>
        /// On success this copies txId, the EMV QR payload and the location URL and marks the
        /// document Confirmado; an error reply adds one code-and-message line and sets NaoAlterar.
        /// </summary>
        private void PreencherDadosDaResposta(DocumentoCobranca documentoCobranca, object retorno)
        {
            var respostaConvertida = ConverteRetornoEmResposta(retorno);
            switch (respostaConvertida)
            {
                case RetornoSucessoRegistroBTGPìxV14 resposta:
                    documentoCobranca.TxIdPix = resposta.txId;
                    documentoCobranca.QrCodePix = resposta.emv;
                    documentoCobranca.LinkUrlPix = resposta.location.url;
                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Confirmado;
                    break;
                case RetornoErroBTGPìxV14 erroResposta:
                    {
                        // The first field error's message is preferred over the top-level message;
                        // for example, code 400 with errors [{message: pixKey invalid}] records
                        // "400 - pixKey invalid".
                        var mensagem = erroResposta.errors != null && erroResposta.errors.Any() ? erroResposta.errors.FirstOrDefault()?.message : erroResposta.message;
                        documentoCobranca.ErrosRegistro.Add(erroResposta.code + " - " + mensagem);
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                        break;
                    }
            }
        }

        /// <summary>
        /// Maps the HTTP status to a typed reply: 200 and 201 deserialize to the registration
        /// success type, or to the query type when ehConsulta is set; 400/403, 401 and every other
        /// code produce RetornoErroBTGPìxV14.
        /// </summary>
        private object ConverteRetornoEmResposta(object retorno, bool ehConsulta = false)
        {
            var restfulRetorno = (IRestResponse)retorno;
            switch ((int)restfulRetorno.StatusCode)
            {
                case 200:
                case 201:
                    // This cleanup keeps real newline characters, which Json.NET accepts as
                    // whitespace between tokens.
                    var content = restfulRetorno.Content.TrimStart('"').TrimEnd('"').Replace("\\n", "").Replace("\\", "");
                    object item;
                    if (ehConsulta)
                        item = JsonConvert.DeserializeObject<RetornoSucessoConsultaBTGPìxV14>(content);
                    else
                        item = JsonConvert.DeserializeObject<RetornoSucessoRegistroBTGPìxV14>(content);
                    // Only a type that declares a JsonRetorno property receives the text;
                    // otherwise GetProperty returns null and the null-conditional skips the
                    // assignment.
                    var propriedade = item.GetType().GetProperty(PropriedadeJsonRetornoConsulta);
                    propriedade?.SetValue(item, content);
                    return item;
                case 400:
                case 403:
                    var respostaErro400 = new RetornoErroBTGPìxV14();
                    // A body containing { is treated as JSON error details; otherwise only the
                    // transport error message or the status description is available.
                    if (!string.IsNullOrEmpty(restfulRetorno.Content) && restfulRetorno.Content.Contains("{"))
                    {
                        var conteudo = restfulRetorno.Content.TrimStart('"').TrimEnd('"').Replace("\\n", "").Replace("\\", "");
                        respostaErro400 = JsonConvert.DeserializeObject<RetornoErroBTGPìxV14>(conteudo);
                    }
                    else
                    {
                        respostaErro400.message = restfulRetorno.ErrorMessage ?? restfulRetorno.StatusDescription;
                    }
                    // Set after deserializing, so the numeric HTTP status, for example "403",
                    // replaces any code the body carried.
                    respostaErro400.code = ((int)restfulRetorno.StatusCode).ToString();
                    return respostaErro400;
                case 401:
                    var respostaErro401 = new RetornoErroBTGPìxV14();
                    if (!string.IsNullOrEmpty(restfulRetorno.Content) && restfulRetorno.Content.Contains("{"))
                    {
                        var conteudo = restfulRetorno.Content.TrimStart('"').TrimEnd('"').Replace("\\n", "").Replace("\\", "");
                        respostaErro401 = JsonConvert.DeserializeObject<RetornoErroBTGPìxV14>(conteudo);
                    }
                    else
                    {
                        respostaErro401.message = restfulRetorno.ErrorMessage;
                    }
                    // Only the 401 branch sets ErroToken, which marks the reply as a token
                    // rejection.
                    respostaErro401.ErroToken = true;
                    respostaErro401.code = ((int)restfulRetorno.StatusCode).ToString();
                    return respostaErro401;
                default:
                    var respostaErro = new RetornoErroBTGPìxV14();
                    if (!string.IsNullOrEmpty(restfulRetorno.Content) && restfulRetorno.Content.Contains("{"))
                    {
                        var conteudo = restfulRetorno.Content.TrimStart('"').TrimEnd('"').Replace("\\n", "").Replace("\\", "");
                        respostaErro = JsonConvert.DeserializeObject<RetornoErroBTGPìxV14>(conteudo);
                    }
                    else
                    {
                        // For a non-JSON body, the cleaned body text itself becomes the message.
                        var mensagem = restfulRetorno.Content.TrimStart('"').TrimEnd('"').Replace("\\n", "").Replace("\\", "");
                        respostaErro.message = mensagem ?? restfulRetorno.ErrorMessage;
                    }

                    respostaErro.code = ((int)restfulRetorno.StatusCode).ToString();
                    return respostaErro;
            }
        }

        /// <summary>
        /// Reads only the first item of a query reply, maps its status, and on PAID builds the
        /// payment occurrence; errors are recorded the same way as for registration.
        /// </summary>
        private void PreencherDadosDaRespostaConsulta(DocumentoCobranca documentoCobranca, object retorno)
        {
            var respostaConvertida = ConverteRetornoEmResposta(retorno, true);
            switch (respostaConvertida)
            {
                case RetornoSucessoConsultaBTGPìxV14 resposta:
                    {
                        var itemPesquisado = resposta.data.FirstOrDefault();
                        // An empty result leaves the document untouched: its status does not
                        // change and no error is added.
                        if (itemPesquisado == null) return;
                        // The status is overwritten even with NaoAlterar, before the payment block
                        // checks it.
                        documentoCobranca.StatusRegistro = ObterStatusRetornoBoleto(itemPesquisado.status);

                        if (documentoCobranca.StatusRegistro == StatusDeBoletoEnum.Baixado)
                        {
                            // A missing paidInfo makes the whole expression null, so it falls back
                            // to today's date; the same dd/MM/yyyy text fills both the credit and
                            // occurrence dates.
                            var paymentDate = itemPesquisado?.paidInfo?.paymentDate.ToString("dd/MM/yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy");
                            // The occurrence copies the bank code, the identifiers, the Pix data
                            // saved at registration and the amounts, and is flagged as a payment.
                            documentoCobranca.OcorrenciaCobranca.Banco = RegistroOnlineCobranca.BancoCodigo;
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Baixado;
                            documentoCobranca.OcorrenciaCobranca.Pagamento = true;
                            documentoCobranca.OcorrenciaCobranca.DataCredito = paymentDate;
                            documentoCobranca.OcorrenciaCobranca.DataOcorrencia = paymentDate;
                            documentoCobranca.OcorrenciaCobranca.OcorrenciaCodigo = "00";
                            // amount.value is a string converted with the invariant culture, so a
                            // "150.00" reply reads as 150 whatever the machine's culture is.
                            documentoCobranca.OcorrenciaCobranca.ValorPago = Convert.ToDecimal(itemPesquisado.amount.value, CultureInfo.InvariantCulture);
                            documentoCobranca.OcorrenciaCobranca.ModalidadeId = (int)documentoCobranca.ModalidadeDeBoleto;
                            documentoCobranca.OcorrenciaCobranca.NossoNumero = documentoCobranca.NossoNumero;
                            documentoCobranca.OcorrenciaCobranca.NumeroControle = documentoCobranca.NumeroControle;
                            documentoCobranca.OcorrenciaCobranca.LinkUrlPix = documentoCobranca.LinkUrlPix;
                            documentoCobranca.OcorrenciaCobranca.QrCodePix = documentoCobranca.QrCodePix;
                            documentoCobranca.OcorrenciaCobranca.TxIdPix = documentoCobranca.TxIdPix;
                            // The credited value equals the paid value; both come from
                            // amount.value, not from paidInfo.paidAmount.
                            documentoCobranca.OcorrenciaCobranca.ValorCredito = Convert.ToDecimal(itemPesquisado.amount.value, CultureInfo.InvariantCulture);
                            documentoCobranca.OcorrenciaCobranca.NumeroDocumento = documentoCobranca.NumeroDocumento;
                            documentoCobranca.OcorrenciaCobranca.HistoricoDiario = "Liquidação Cobrança " + documentoCobranca.NossoNumero;
                        }

                        if (documentoCobranca.StatusRegistro == StatusDeBoletoEnum.Confirmado)
                        {
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Confirmado;
                        }
                        break;
                    }
                case RetornoErroBTGPìxV14 erroResposta:
                    {
                        var mensagem = erroResposta.errors != null && erroResposta.errors.Any() ? erroResposta.errors.FirstOrDefault()?.message : erroResposta.message;
                        documentoCobranca.ErrosRegistro.Add(erroResposta.code + " - " + mensagem);
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                        break;
                    }
            }
        }

        /// <summary>
        /// Obtém um status de boleto válido para a aplicação, de acordo com o acionamento de status 
        /// no retorno do status na API BTG
        /// </summary>
        public StatusDeBoletoEnum ObterStatusRetornoBoleto(string status)
        {
            // Matching is exact and case-sensitive: ACTIVE gives Confirmado, PAID gives Baixado,
            // and any other value, including null or lowercase active, gives NaoAlterar.
            switch (status)
            {
                case "ACTIVE":
                    {
                        return StatusDeBoletoEnum.Confirmado;
                    }
                case "PAID":
                    {
                        return StatusDeBoletoEnum.Baixado;
                    }
                default:
                    {
                        return StatusDeBoletoEnum.NaoAlterar;
                    }
            }
        }

        /// <summary>
        /// Obtem a versão em formato json a ser enviada para a API
        /// </summary>
        private object ObterJsonCorpoApi(DocumentoCobranca documentoCobranca)
        {
            // Body fields: payer, expiresIn derived from the due date, amount, locationId set to
            // NossoNumero, pixKey, and an optional displayText.
            JsonObject objCorpo = new JsonObject();
            PreencherPagador(documentoCobranca, objCorpo);
            objCorpo.Add("expiresIn", documentoCobranca.DataVencimento.ConverteDataEmSegundosUtcZona(DateTimeKind.Utc));
            objCorpo.Add("amount", ObterValorPix(documentoCobranca));
            objCorpo.Add("locationId", documentoCobranca.NossoNumero);
            objCorpo.Add("pixKey", documentoCobranca.ChavePix);
            // displayText is sent as a one-element list cut to 100 characters by MaxLength, and
            // left out when Demonstrativo is null or empty.
            if (!string.IsNullOrEmpty(documentoCobranca.Demonstrativo)) objCorpo.Add("displayText", new List<string>() { documentoCobranca.Demonstrativo.MaxLength(100) });

            return objCorpo;
        }

        private object ObterValorPix(DocumentoCobranca documentoCobranca)
        {
            // With allowCustomerChangeValue set to false, the payer cannot change the formatted
            // document value.
            var result = new JsonObject()
            {
                ["original"] = FormatarValor(documentoCobranca.ValorDocumento),
                ["allowCustomerChangeValue"] = false
            };
            return result;
        }

        private void PreencherPagador(DocumentoCobranca documentoCobranca, JsonObject objCorpo)
        {
            // A null Sacado, document or name leaves that field null in the JSON; the name has
            // symbols and accents removed and is capped at 40 characters.
            JsonObject payer = new JsonObject()
            {
                ["taxId"] = documentoCobranca.Sacado?.CnpjCpf?.RemovaSimbolos().RemovaEspacos(),
                ["name"] = documentoCobranca.Sacado?.Nome?.RemovaSimbolos()?.RemoverAcentos().MaxLength(40)
            };
            objCorpo.Add("payer", payer);
        }

        private static string FormatarValor(decimal valor, int casasDecimais = 2)
        {
            // F2 with en-US always uses a dot separator and no grouping: 1234.5 becomes "1234.50"
            // whatever the machine's culture is.
            return valor.ToString(string.Format("F{0}", casasDecimais), CultureInfo.CreateSpecificCulture("en-US"));
        }

        /// <summary>
        /// Returns null when a cached token is still valid or a new one was obtained; otherwise it
        /// returns the communicator's reply as error text.
        /// </summary>
        private string ObterEPreencherTokenSeNecessario()
        {
            // Reuse needs both a non-empty token and a validity later than now; clearing either
            // one forces a new request.
            if (!string.IsNullOrEmpty(RegistroOnlineCobranca.Token) && RegistroOnlineCobranca.ValidadeToken > DateTime.Now) return null;
            // Points the shared communicator at the token URI; PreencherDadosParaComunicacao
            // switches it back before data calls.
            ComunicadorWebService.WsBaseUri = RegistroOnlineCobranca.WsUriToken;
            ComunicadorWebService.Token = RegistroOnlineCobranca.Token;
            ComunicadorWebService.ChaveAutenticacao1 = RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = RegistroOnlineCobranca.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = RegistroOnlineCobranca.ChaveAutenticacao3;
            ComunicadorWebService.Certificado = (X509Certificate2)RegistroOnlineCobranca.Certificado;
            ComunicadorWebService.TipoDeAmbiente = RegistroOnlineCobranca.TipoDeAmbiente;
            var retornoRequisicaoToken = ((IProcessoOnlineComunicador)ComunicadorWebService).ObterToken(null);
            var retornoRequisicaoTokenType = retornoRequisicaoToken.GetType();

            // Any reply whose type is not exactly TokenBTGPix is treated as an error, and its
            // ToString becomes the message.
            if (retornoRequisicaoTokenType == typeof(TokenBTGPix))
            {
                var item = (TokenBTGPix)retornoRequisicaoToken;
                RegistroOnlineCobranca.Token = item.access_token;
                // Validity is local time plus expires_in seconds; for example, 3600 makes the
                // token reusable for one hour.
                RegistroOnlineCobranca.ValidadeToken = DateTime.Now.AddSeconds(item.expires_in);
                // The refresh token replaces ChaveAutenticacao3, the value handed to the
                // communicator on the next token request.
                RegistroOnlineCobranca.ChaveAutenticacao3 = item.refresh_token;
                return null;
            }

            return retornoRequisicaoToken.ToString();
        }

        private string FormatarValor(decimal valor, int tamanhoCampo, int casasDecimais = 2)
        {
            var fmtDecimais = $"N{casasDecimais}";
            return valor.ToString(fmtDecimais).RemovaSimbolos().PadLeft(tamanhoCampo, '0');
        }

        /// <summary>
        /// Results are written into the documents during processing, so the shared registration
        /// object is returned unchanged and the argument is ignored.
        /// </summary>
        protected override IRegistroOnlineCobranca ConverterRespostaRegistro(object respostaDoWebService)
        {
            return RegistroOnlineCobranca;
        }

        /// <summary>
        /// ChaveAutenticacao3 decides among three outcomes: empty returns the authorize URL to
        /// open; an http or https URL is taken as the redirect carrying the code; any other value
        /// counts as a stored refresh token and blocks credentialing again.
        /// </summary>
        protected internal override object Credenciamento()
        {
            if (!string.IsNullOrEmpty(RegistroOnlineCobranca.ChaveAutenticacao3) && !ehUmaUrlValida(RegistroOnlineCobranca.ChaveAutenticacao3))
                throw new Exception("API já credenciada, para credenciar novamente apague o Code e clique em Credenciar");
            // The authorize URL is the token URI with /token replaced by /authorize, plus the
            // client id from ChaveAutenticacao1, response_type=code, the requested scopes and
            // prompt=consent.
            if (string.IsNullOrEmpty(RegistroOnlineCobranca.ChaveAutenticacao3))
                return RegistroOnlineCobranca.WsUriToken.Replace("/token","/authorize")
                     + "?client_id=" + RegistroOnlineCobranca.ChaveAutenticacao1
                     + "&response_type=code"
                     + "&redirect_uri=https://portal.example/tortaria"
                     + "&scope=openid empresas.btgpactual.com/bank-slips empresas.btgpactual.com/pix-cash-in empresas.btgpactual.com/payments empresas.btgpactual.com/accounts.readonly brn:btg:empresas:banking:collections"
                     + "&prompt=consent";
            ComunicadorWebService.WsBaseUri = RegistroOnlineCobranca.WsUriToken;
            ComunicadorWebService.ChaveAutenticacao1 = RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = RegistroOnlineCobranca.ChaveAutenticacao2;
            // The token request receives the code taken from the pasted redirect URL, not the URL
            // itself.
            ComunicadorWebService.ChaveAutenticacao3 = ObterCodeDaUrl(RegistroOnlineCobranca.ChaveAutenticacao3);
            ComunicadorWebService.Certificado = (X509Certificate2)RegistroOnlineCobranca.Certificado;
            ComunicadorWebService.TipoDeAmbiente = RegistroOnlineCobranca.TipoDeAmbiente;
            var retornoRequisicaoToken = ((IProcessoOnlineComunicador)ComunicadorWebService).ObterToken(null);
            if (retornoRequisicaoToken is TokenBTGPix resposta)
            {
                // On success, the refresh token replaces the URL in ChaveAutenticacao3, so a
                // second call reaches the already-credentialed check.
                RegistroOnlineCobranca.ChaveAutenticacao3 = resposta.refresh_token;
                RegistroOnlineCobranca.Token = resposta.access_token;
                RegistroOnlineCobranca.ValidadeToken = DateTime.Now.AddSeconds(resposta.expires_in);
                return resposta.access_token;
            }

            // A reply that is not a token stops credentialing with the communicator's text.
            throw new Exception(retornoRequisicaoToken.ToString());
        }

        private bool ehUmaUrlValida(string url)
        {
            // Only absolute http or https URIs count; a plain token string either fails TryCreate
            // or has another scheme.
            if (Uri.TryCreate(url, UriKind.Absolute, out Uri uriResult))
                return (uriResult.Scheme == Uri.UriSchemeHttp || uriResult.Scheme == Uri.UriSchemeHttps);
            return false;
        }

        private string ObterCodeDaUrl(string url)
        {
            // Credenciamento calls this only after ehUmaUrlValida accepts the value; a query of
            // ?code=abc&state=x yields abc, and a missing code yields null.
            var uri = new Uri(url);
            var query = HttpUtility.ParseQueryString(uri.Query);
            var code = query["code"];
            return code;
        }
    }
}

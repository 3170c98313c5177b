/*
 * Registers, queries and cancels recurring Pix charges for a batch of collection documents through
 * a bank REST API, and runs the OAuth consent and token flow that the API needs.
 * ProcessarNoWebService first makes sure a usable access token exists, then copies credentials
 * into the shared ComunicadorWebService and sends one HTTP request per document.
 * ProcessoWebService and RecorrenciaId choose the verb (POST, GET or DELETE) and the URL path.
 * Each response is classified by status code into a success type or RetornoErroBTGPixAutoV14 and
 * written back onto the same DocumentoCobranca, and that list is returned. Token, expiry and
 * refresh token are stored on RegistroOnlineCobranca, so they carry over between calls.
 */
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBTG.ApiPixAutomaticoV14.Retornos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using RestSharp;
using RestSharp.Deserializers;
using SimpleJson;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBTG.ApiPixAutomaticoV14
{
    /// <summary>
    /// Registration flow for recurring Pix authorizations and their scheduled charges. It works on
    /// the RegistroOnlineCobranca and ComunicadorWebService held by the base class.
    /// </summary>
    public class RemessaRegistroBoletoOnlineBTGPixAutoV14 : BaseRegistroOnlineCobranca
    {
        /// <summary>
        /// Pairs this flow with its own communicator and API implementation. Every request below
        /// goes through ComunicadorWebService.
        /// </summary>
        public RemessaRegistroBoletoOnlineBTGPixAutoV14()
        {
            ComunicadorWebService = new RegistroBoletoOnlineBTGComunicadorPixAutoV14();
            RegistroOnlineCobrancaApi = new RegistroBoletoOnlineBTGPixAutoV14();
        }
        protected override object TestarComunicacaoComunicacao()
        {
            // Setting the expiry to DateTime.MinValue makes the expiry check in
            // ObterEPreencherTokenSeNecessario fail. A fresh token request is then always made, so
            // the test really exercises the token endpoint.
            RegistroOnlineCobranca.ValidadeToken = DateTime.MinValue;
            // Returns null on success or the communicator's error text, which becomes the test
            // result shown to the user.
            var erroToken = ObterEPreencherTokenSeNecessario();
            return string.IsNullOrEmpty(erroToken) ? "Teste de comunicação realizado com sucesso!" : erroToken;
        }
        protected internal override object ProcessarNoWebService()
        {
            // Must run before PreencherDadosParaComunicacao. When a token is fetched, this call
            // points WsBaseUri at the token URI, and the later call restores the registration URI.
            var erroToken = ObterEPreencherTokenSeNecessario(); 
            if (!string.IsNullOrEmpty(erroToken))
            {
                // A token failure is copied into the error list of every document, and nothing is
                // sent to the API.
                RegistroOnlineCobranca.DocumentosDeCobranca.ForEach(d => d.ErrosRegistro.Add(erroToken));
                return RegistroOnlineCobranca.DocumentosDeCobranca;
            }
            PreencherDadosParaComunicacao();
            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.RegistroBoleto:
                // Boleto and Pix registration requests both take the recurring Pix path.
                case EnumTipoProcessoWebService.RegistroPixCobranca: return ProcessarRegistroPixAutomatico(RegistroOnlineCobranca.DocumentosDeCobranca);
                case EnumTipoProcessoWebService.ConsultarBoleto:
                case EnumTipoProcessoWebService.ConsultarPixCobranca: return ProcessarConsultaPixAutomatico(RegistroOnlineCobranca.DocumentosDeCobranca);
                // Any process not listed here throws, and no document is updated.
                case EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca: return ProcessarBaixaPixAutomatico(RegistroOnlineCobranca.DocumentosDeCobranca);
                default:
                    throw new Exception($"Erro: [{ProcessoWebService.GetDescription()}] não implementada para esse banco!");
            }
        }
        private object ProcessarRegistroPixAutomatico(List<DocumentoCobranca> docsRegistro)
        {
            foreach (var documentoCobranca in docsRegistro)
            {
                // An empty RecorrenciaId means no authorization exists yet, so one is created.
                // Otherwise the charge is scheduled under the existing authorization.
                // ObterComplementoUrl uses the same test to pick the endpoint, so the two must
                // stay in step.
                if (string.IsNullOrEmpty(documentoCobranca.RecorrenciaId))
                    RegistrarAutorizacao(documentoCobranca);
                else
                    RegistrarAgendamento(documentoCobranca);
            }
            return docsRegistro;
        }
        private void RegistrarAutorizacao(DocumentoCobranca documentoCobranca)
        {
            var jsonCorpo = ObterJsonCorpoApiPixRecorrencia(documentoCobranca);
            var complementoUrl = ObterComplementoUrl(documentoCobranca);
            var retorno = ComunicadorWebService.ExecutarRequisicao(Method.POST, jsonCorpo, complementoUrl);
            // The JSON sent is recorded after the request returns, so it is kept on the document
            // whatever the response was.
            documentoCobranca.JsonEnviadoNaApi = jsonCorpo.ToString();
            // The type argument selects which success shape a 200/201 body is read into. That
            // shape decides which branch of PreencherDadosDaResposta runs.
            PreencherDadosDaResposta<RetornoSucessoRegistroBTGPixAutoV14>(documentoCobranca, retorno);
        }
        private void RegistrarAgendamento(DocumentoCobranca documentoCobranca)
        {
            var jsonCorpo = ObterJsonCorpoApiAgendamento(documentoCobranca);
            var complementoUrl = ObterComplementoUrl(documentoCobranca);
            var retorno = ComunicadorWebService.ExecutarRequisicao(Method.POST, jsonCorpo, complementoUrl);
            documentoCobranca.JsonEnviadoNaApi = jsonCorpo.ToString();
            PreencherDadosDaResposta<RetornoSucessoRegistroAgendamentoBTGPixAutoV14>(documentoCobranca, retorno);
        }

        private object ProcessarConsultaPixAutomatico(List<DocumentoCobranca> docsConsulta)
        {
            foreach (var documentoCobranca in docsConsulta)
            {
                // Throws when RecorrenciaId is empty. The exception leaves the loop, so documents
                // later in the list are not queried.
                ValidarRecorenciaId(documentoCobranca);
                var complementoUrl = ObterComplementoUrl(documentoCobranca);
                var retorno = ComunicadorWebService.ExecutarRequisicao(Method.GET, null, complementoUrl);
                PreencherDadosDaResposta<RetornoSucessoConsultaBTGPixAutoV14>(documentoCobranca, retorno);
            }
            return docsConsulta;
        }

        private object ProcessarBaixaPixAutomatico(List<DocumentoCobranca> docCancelamento)
        {
            foreach (var documentoCobranca in docCancelamento)
            {
                // Throws when RecorrenciaId is empty, and the exception ends the loop for the
                // remaining documents.
                ValidarRecorenciaId(documentoCobranca);
                var complementoUrl = ObterComplementoUrl(documentoCobranca);
                var retorno = ComunicadorWebService.ExecutarRequisicao(Method.DELETE, null, complementoUrl);
                PreencherDadosDaRespostaCancelar(documentoCobranca, retorno);
            }
            return docCancelamento;
        }
        string ObterComplementoUrl(DocumentoCobranca documentoCobranca)
        {
            var cnpj = ObterEmpresaCpnj(documentoCobranca);
            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.RegistroPixCobranca:
                case EnumTipoProcessoWebService.RegistroBoleto:
                    // The empty or filled RecorrenciaId gives two paths: the authorization flow
                    // endpoint, or the scheduling instruction endpoint under that authorization.
                    return string.IsNullOrEmpty(documentoCobranca.RecorrenciaId)
                        ? $"/{cnpj}/banking/collections/automatic-pix/authorization/flow"
                        : $"/{cnpj}/banking/collections/automatic-pix/authorization/{documentoCobranca.RecorrenciaId}/scheduling-instruction";
                case EnumTipoProcessoWebService.ConsultarPixCobranca:
                case EnumTipoProcessoWebService.ConsultarBoleto:
                    // The lookup asks for the authorization identified by RecorrenciaId.
                    return $"/{cnpj}/banking/collections/automatic-pix/authorization/{documentoCobranca.RecorrenciaId}";
                // Cancellation uses the same path as the lookup; the DELETE verb set by the caller
                // tells them apart.
                case EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca:
                    return $"/{cnpj}/banking/collections/automatic-pix/authorization/{documentoCobranca.RecorrenciaId}";
            }
            // Reached only for processes not listed above. ProcessarNoWebService throws for those
            // before this method is called.
            return string.Empty;
        }
        void PreencherDadosDaResposta<T>(DocumentoCobranca documentoCobranca, object retorno)
        {
            var sucesso = ConverteRetornoEmResposta<T>(retorno);
            // The cleaned raw body is stored for every outcome, including rejections.
            documentoCobranca.JsonRetornoApi = ObterContent(retorno);
            switch (sucesso)
            {
                case RetornoSucessoRegistroBTGPixAutoV14 retSucesso:
                    // Storing authorizationId as RecorrenciaId makes later registrations of this
                    // document take the scheduling path, and lets lookups and cancellation build
                    // their URL. Nested parts of the response may be absent, so missing ones leave
                    // the matching Pix field null.
                    documentoCobranca.RecorrenciaId = retSucesso.authorizationId;
                    documentoCobranca.TxIdPix = retSucesso.activation?.txId;
                    documentoCobranca.QrCodePix = retSucesso.qrCodeInfo?.emv;
                    documentoCobranca.LinkUrlPix = retSucesso.location?.locationId;
                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Confirmado;                    
                    break;
                case RetornoSucessoRegistroAgendamentoBTGPixAutoV14 retAgendado:
                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Confirmado;
                    // Keeps the stored RecorrenciaId equal to the authorization the bank reports
                    // for this schedule.
                    if (documentoCobranca.RecorrenciaId != retAgendado.authorizationId)
                        documentoCobranca.RecorrenciaId = retAgendado.authorizationId;
                    break;
                case RetornoSucessoConsultaBTGPixAutoV14 retConsulta:
                    PreencherRetornoSucessoConsulta(retConsulta, documentoCobranca);
                    break;
                case RetornoErroBTGPixAutoV14 retornoRejeicao:
                    PrrencherRetornoRejeicao(documentoCobranca, retornoRejeicao);
                    break;
                default:
                    // Any other result is recorded as text in the document's error list.
                    documentoCobranca.ErrosRegistro.Add(sucesso.ToString());
                    break;
            }
        }
        void PreencherDadosDaRespostaCancelar(DocumentoCobranca documentoCobranca, object retorno)
        {
            // Any 200/201 answer to the DELETE is read into the registration success type.
            // Reaching that branch counts as a confirmed cancellation.
            var sucesso = ConverteRetornoEmResposta<RetornoSucessoRegistroBTGPixAutoV14>(retorno);
            switch (sucesso)
            {
                case RetornoSucessoRegistroBTGPixAutoV14 retSucesso:
                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Cancelado;
                    // ErrosRegistro also carries informational messages. This one stamps the local
                    // time and the process description.
                    documentoCobranca.ErrosRegistro.Add($"Cobrança baixada/cancelada no Banco em [{DateTime.Now:HH:mm:ss}] pelo processo {ProcessoWebService.GetDescription()} Online por API");
                    break;
                case RetornoErroBTGPixAutoV14 retornoRejeicao:
                    PrrencherRetornoRejeicao(documentoCobranca, retornoRejeicao);
                    break;
                default:
                    documentoCobranca.ErrosRegistro.Add(sucesso.ToString());
                    break;
            }
        }

        /// <summary>
        /// Builds a "field - message" line, preferring name over code and brn over message. For
        /// example, name null, code "401", brn null and message "Unauthorized" give "401 -
        /// Unauthorized". Setting NaoAlterar keeps a rejection from changing the document's stored
        /// status.
        /// </summary>
        static void PrrencherRetornoRejeicao(DocumentoCobranca documentoCobranca, RetornoErroBTGPixAutoV14 retornoRejeicao)
        {
            var campo = retornoRejeicao.name ?? retornoRejeicao.code;
            var msg = retornoRejeicao.brn ?? retornoRejeicao.message;
            documentoCobranca.ErrosRegistro.Add(campo?.Replace("\r\n", "") + " - " + msg?.Replace("\r\n", ""));
            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
        }

        object ConverteRetornoEmResposta<T>(object retorno)
        {
            // retorno must be an IRestResponse; any other object makes this cast throw.
            var restSharpResponse = (IRestResponse)retorno;
            var json = ObterContent(retorno);
            switch ((int)restSharpResponse.StatusCode)
            {
                case 200:
                case 201:
                    // 200 and 201 are read into the caller's type T straight from the RestSharp
                    // response.
                    return new JsonDeserializer().Deserialize<T>(restSharpResponse);
                case 400:
                case 401:
                case 403:
                    var err = new RetornoErroBTGPixAutoV14();
                    // A 400/401/403 body that looks like JSON is parsed as the bank's error object
                    // from the cleaned content.
                    if (!string.IsNullOrEmpty(restSharpResponse.Content) && restSharpResponse.Content.Contains("{")) return Newtonsoft.Json.JsonConvert.DeserializeObject<RetornoErroBTGPixAutoV14>(json);
                    // Without a JSON body, a 401 sets ErroToken. The status number becomes the
                    // code, and ErrorMessage (or, failing that, StatusDescription) becomes the
                    // message.
                    err.ErroToken = ((int)restSharpResponse.StatusCode).To<int>() == 401;
                    err.code = ((int)restSharpResponse.StatusCode).ToString();
                    err.message = restSharpResponse.ErrorMessage ?? restSharpResponse.StatusDescription;
                    return err;
                default:
                    // Other status codes, including 0 when no response arrived, become an error
                    // whose message is the body passed through RemoveCharacter; a null body gives
                    // an empty message.
                    return new RetornoErroBTGPixAutoV14 { message = restSharpResponse?.Content?.RemoveCharacter("{}\"", " ") ?? string.Empty };
            }
        }
        void PreencherRetornoSucessoConsulta(RetornoSucessoConsultaBTGPixAutoV14 sucesso, DocumentoCobranca documentoCobranca)
        {
            // A response without data leaves the document untouched.
            if (sucesso.data == null) return;
            // The bank status is mapped first. Only the Baixado case then fills in the settlement;
            // Confirmado keeps its value, and NaoAlterar is left as set here.
            documentoCobranca.StatusRegistro = ObterStatusPixAutomatico(sucesso.data.status);
            switch (documentoCobranca.StatusRegistro)
            {
                case StatusDeBoletoEnum.Confirmado: documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Confirmado; break;
                case StatusDeBoletoEnum.Baixado:
                    // The settlement date is finalDate when present and today otherwise. Both the
                    // credit date and the occurrence date are written in dd/MM/yyyy.
                    var data = sucesso.data?.finalDate != null ? sucesso.data.finalDate.ConverteStringParaData() : DateTime.Today;
                    documentoCobranca.OcorrenciaCobranca.Banco = RegistroOnlineCobranca.BancoCodigo;
                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Baixado;
                    documentoCobranca.OcorrenciaCobranca.Pagamento = true;
                    documentoCobranca.OcorrenciaCobranca.DataCredito = data.ConverteDataParaString("dd/MM/yyyy");
                    documentoCobranca.OcorrenciaCobranca.DataOcorrencia = data.ConverteDataParaString("dd/MM/yyyy");
                    documentoCobranca.OcorrenciaCobranca.OcorrenciaCodigo = "00";
                    // The amount is read with the invariant culture, so text such as "150.75"
                    // gives 150.75 on any machine culture. The same value fills ValorPago and
                    // ValorCredito.
                    documentoCobranca.OcorrenciaCobranca.ValorPago = Convert.ToDecimal(sucesso.data.amount, System.Globalization.CultureInfo.InvariantCulture);
                    documentoCobranca.OcorrenciaCobranca.ModalidadeId = (int)documentoCobranca.ModalidadeDeBoleto;
                    documentoCobranca.OcorrenciaCobranca.NossoNumero = documentoCobranca.NossoNumero;
                    documentoCobranca.OcorrenciaCobranca.NumeroControle = documentoCobranca.NumeroControle;
                    documentoCobranca.OcorrenciaCobranca.LinkUrlPix = documentoCobranca.LinkUrlPix;
                    documentoCobranca.OcorrenciaCobranca.QrCodePix = documentoCobranca.QrCodePix;
                    documentoCobranca.OcorrenciaCobranca.TxIdPix = documentoCobranca.TxIdPix;
                    documentoCobranca.OcorrenciaCobranca.ValorCredito = Convert.ToDecimal(sucesso.data.amount, System.Globalization.CultureInfo.InvariantCulture);
                    documentoCobranca.OcorrenciaCobranca.NumeroDocumento = documentoCobranca.NumeroDocumento;
                    documentoCobranca.OcorrenciaCobranca.HistoricoDiario = "Liquidação Cobrança " + documentoCobranca.NossoNumero;
                    break;
            }
        }
        StatusDeBoletoEnum ObterStatusPixAutomatico(string status)
        {
            // Comparison is case-insensitive: "active" maps to Confirmado and "paid" to Baixado. A
            // null or unknown status gives NaoAlterar.
            switch (status?.ToUpperInvariant())
            {
                case "CREATED":
                case "APPROVED":
                case "ACTIVE": return StatusDeBoletoEnum.Confirmado;
                case "PAID": return StatusDeBoletoEnum.Baixado;
                default: return StatusDeBoletoEnum.NaoAlterar;
            }
        }
        private static string ObterContent(object retorno)
        {
            // Strips surrounding quotes and removes literal \n sequences and all backslashes,
            // turning a JSON body that was sent as an escaped string back into plain JSON.
            return ((IRestResponse)retorno).Content.TrimStart('"').TrimEnd('"').Replace("\\n", "").Replace("\\", "");
        }
        object ObterJsonCorpoApiAgendamento(DocumentoCobranca documentoCobranca)
        {
            // Body of a charge scheduled under an existing authorization: due date, amount, note
            // and the document's txId.
            var jsonCorpo = new JsonObject
            {
                {"scheduledDate", documentoCobranca.DataVencimento },
                {"amount",FormatarValor(documentoCobranca.ValorDocumento) },
                {"additionalInformation",documentoCobranca.Observacao },
                {"txId",documentoCobranca.TxIdPix}
            };
            return jsonCorpo;
        }
        object ObterJsonCorpoApiPixRecorrencia(DocumentoCobranca documentoCobranca)
        {
            // The period comes from the API parameter whose name, after EmMaiusculo, RemovaEspacos
            // and RemoverAcentos, equals the constant. If no parameter matches, period is sent as
            // null.
            var period = RegistroOnlineCobranca.ParametrosApi.FirstOrDefault(p => p.Nome.EmMaiusculo().RemovaEspacos().RemoverAcentos() == "PERIODICIDADEDACOBRANCA")?.Valor;
            var jsonCorpo = new JsonObject
            {
                { "initialDate", documentoCobranca.DataDocumento.ToString("yyyy-MM-dd")},
                { "finalDate", documentoCobranca.DataDocumento.ToString("yyyy-MM-dd")},
                {"amount",FormatarValor(documentoCobranca.ValorDocumento) },
                { "retryPolicy", "ACCEPT_3R_7D"},
                {"period", period},
            };
            // The link, account, request and immediatePix sections are added to the same object
            // after the flat fields.
            PreencherLink(jsonCorpo, documentoCobranca);
            PreencherAccount(jsonCorpo, documentoCobranca);
            PreencherRequest(jsonCorpo, documentoCobranca);
            PreencherImmediatePix(jsonCorpo, documentoCobranca);
            return jsonCorpo;
        }

        void PreencherLink(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            var debitorCorpo = new JsonObject
            {
                {"taxId",documentoCobranca.Sacado?.CnpjCpf?.RemovaSimbolos().RemovaEspacos()},
                {"name", documentoCobranca.Sacado?.Nome?.RemovaSimbolos()?.RemoverAcentos().MaxLength(40)},
                {"personType",ObterTipoDocumento(documentoCobranca.Sacado?.CnpjCpf)}
            };
            var corpo = new JsonObject
            {
                {"contract",documentoCobranca.CodigoConvenio},
                {"debtor",debitorCorpo},
            };
            objCorpo.Add("link", corpo);
        }

        void PreencherAccount(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            var contaCedente = new JsonObject
            {
                {"number" ,documentoCobranca.ContaCorrenteCedente.NumeroDaConta.RemovaSimbolos()},
                {"branch",documentoCobranca.ContaCorrenteCedente.NumeroDaAgencia }
            };
            objCorpo.Add("account", contaCedente);
        }

        void PreencherRequest(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            var contaCedente = new JsonObject
            {
                {"ispbParticipant" ,BancoIspb.ObterPor(documentoCobranca.ContaCorrenteCedente.CodigoDoBanco)?.Codigo ?? "0"},
                {"number" ,documentoCobranca.ContaCorrenteCedente.NumeroDaConta.RemovaSimbolos()},
                {"branch",documentoCobranca.ContaCorrenteCedente.NumeroDaAgencia }
            };
            var cedenteCorpo = new JsonObject
            {
                {"taxId" ,documentoCobranca.Cedente.CnpjCpf.RemovaSimbolos()},
                {"name",documentoCobranca.Cedente.Nome},
                {"personType",ObterTipoDocumento(documentoCobranca.Cedente.CnpjCpf)},
                {"account",contaCedente},
            };

            var requestCorpo = new JsonObject
            {
                {"expirationDate",documentoCobranca.DataVencimento.AddDays(documentoCobranca.DiaLimitePagamento).ToString("yyyy-MM-ddTHH:mm:ss.fffZ") },
                {"recipient",cedenteCorpo}
            };
            objCorpo.Add("request", requestCorpo);
        }

        void PreencherImmediatePix(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            var immediatePix = new JsonObject
            {
                { "allowCustomerChangeValue", false},
                { "expiresIn", documentoCobranca.DataVencimento.ConverteDataEmSegundosUtcZona(DateTimeKind.Utc)},
                { "pixKey", documentoCobranca.ChavePix},
                { "description", documentoCobranca.Observacao},
                { "locationId", documentoCobranca.NossoNumero},
                {"amount",FormatarValor(documentoCobranca.ValorDocumento) },
                {"txId",documentoCobranca.TxIdPix},
            };
            objCorpo.Add("immediatePix", immediatePix);
        }

        /// <summary>
        /// Formats with the fixed-point pattern and en-US culture, so a dot is the decimal
        /// separator and there is no grouping. For example, 1234.5m gives "1234.50" and 10m gives
        /// "10.00".
        /// </summary>
        private static string FormatarValor(decimal valor, int casasDecimais = 2)
        {
            return valor.ToString(string.Format("F{0}", casasDecimais), System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));
        }

        string ObterTipoDocumento(string cpfCnpj)
        {
            var numeroCpfLimpo = cpfCnpj.RemovaSimbolos();
            // After RemovaSimbolos, exactly 11 characters means an individual ("F"); any other
            // length is treated as a company ("J").
            return numeroCpfLimpo.Length == 11 ? "F" : "J";
        }

        string ObterEmpresaCpnj(DocumentoCobranca documentoCobranca)
        {
            // Outside production a fixed CNPJ is used in the path. In production the CNPJ comes
            // from the company (Cedente), with symbols removed.
            return RegistroOnlineCobranca.TipoDeAmbiente == EnumTipoAmbienteProcessoApi.Producao ? documentoCobranca.Cedente.CnpjCpf.Trim().RemovaSimbolos() : "30306294000145";
        }

        void PreencherDadosParaComunicacao()
        {
            // Points the communicator at the registration URI and hands it the current token. Call
            // this after token handling, which may leave WsBaseUri on the token URI.
            ComunicadorWebService.Token = RegistroOnlineCobranca.Token;
            ComunicadorWebService.WsBaseUri = RegistroOnlineCobranca.WsUriRegistro;
            ComunicadorWebService.ChaveAutenticacao1 = RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = RegistroOnlineCobranca.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = RegistroOnlineCobranca.ChaveAutenticacao3;
            ComunicadorWebService.Certificado = (System.Security.Cryptography.X509Certificates.X509Certificate2)RegistroOnlineCobranca.Certificado;
            ComunicadorWebService.TipoDeAmbiente = RegistroOnlineCobranca.TipoDeAmbiente;
        }

        private string ObterEPreencherTokenSeNecessario()
        {
            var validadeToken = RegistroOnlineCobranca.ValidadeToken;
            // The cached token is reused while it is non-empty and its expiry is still in the
            // future. Returning null means no error.
            if (!string.IsNullOrEmpty(RegistroOnlineCobranca.Token) && validadeToken > DateTime.Now) return null;
            // The token request goes to the token URI. PreencherDadosParaComunicacao switches back
            // to the registration URI afterwards.
            ComunicadorWebService.WsBaseUri = RegistroOnlineCobranca.WsUriToken;
            ComunicadorWebService.Token = RegistroOnlineCobranca.Token;
            ComunicadorWebService.ChaveAutenticacao1 = RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = RegistroOnlineCobranca.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = RegistroOnlineCobranca.ChaveAutenticacao3;
            ComunicadorWebService.Certificado = (System.Security.Cryptography.X509Certificates.X509Certificate2)RegistroOnlineCobranca.Certificado;
            ComunicadorWebService.TipoDeAmbiente = RegistroOnlineCobranca.TipoDeAmbiente;
            var retorno = ComunicadorWebService.ObterToken(null);
            var tipo = retorno.GetType();
            // Any result other than a TokenBTGPixAuto is treated as an error, and its text is
            // returned to the caller.
            if (tipo != typeof(TokenBTGPixAuto))
                return retorno.ToString();
            var token = (TokenBTGPixAuto)retorno;
            RegistroOnlineCobranca.Token = token.access_token;
            // The expiry is counted from now; for example, expires_in 3600 makes the token valid
            // for one hour.
            RegistroOnlineCobranca.ValidadeToken = DateTime.Now.AddSeconds(token.expires_in);
            // The refresh token replaces ChaveAutenticacao3, the field Credenciamento also reads.
            RegistroOnlineCobranca.ChaveAutenticacao3 = token.refresh_token;
            return null;
        }

        protected override IRegistroOnlineCobranca ConverterRespostaRegistro(object respostaDoWebService)
        {
            // The processing methods change RegistroOnlineCobranca and its documents in place, so
            // the shared object is returned and the argument is not read.
            return RegistroOnlineCobranca;
        }

        protected internal override object Credenciamento()
        {
            // ChaveAutenticacao3 holds one of three things: nothing, the redirect URL returned
            // after consent, or a refresh token once credentialing has succeeded. A non-empty
            // value that is not an http(s) URL is treated as a stored token and blocks
            // credentialing again.
            if (!string.IsNullOrEmpty(RegistroOnlineCobranca.ChaveAutenticacao3) && !ehUmaUrlValida(RegistroOnlineCobranca.ChaveAutenticacao3)) throw new Exception("API já credenciada, para credenciar novamente apague o Code e clique em Credenciar");


            // With nothing stored, the consent URL is returned instead of a token. It is built by
            // replacing "/token" with "/authorize" in the token URI and adding the client id,
            // redirect and scopes. The redirect URL reached after consent is then expected in
            // ChaveAutenticacao3 for the next call.
            if (string.IsNullOrEmpty(RegistroOnlineCobranca.ChaveAutenticacao3))
                return RegistroOnlineCobranca.WsUriToken.Replace("/token", "/authorize") +
                    "?client_id=" + RegistroOnlineCobranca.ChaveAutenticacao1 + "&" +
                    "response_type=code" + "&" +
                    "redirect_uri=https://portal.example/tortaria" + "&" +
                    "scope=openid empresas.btgpactual.com/bank-slips empresas.btgpactual.com/pix-cash-in empresas.btgpactual.com/payments empresas.btgpactual.com/accounts.readonly brn:btg:empresas:banking:collections" + "&" +
                    "prompt=consent";
            ComunicadorWebService.WsBaseUri = RegistroOnlineCobranca.WsUriToken;
            ComunicadorWebService.ChaveAutenticacao1 = RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = RegistroOnlineCobranca.ChaveAutenticacao2;
            // Only the authorization code taken from the redirect URL is passed on for the token
            // exchange. This point is reached only when the stored value is an absolute http(s)
            // URL.
            ComunicadorWebService.ChaveAutenticacao3 = ObterCodeDaUrl(RegistroOnlineCobranca.ChaveAutenticacao3);
            ComunicadorWebService.Certificado = (System.Security.Cryptography.X509Certificates.X509Certificate2)RegistroOnlineCobranca.Certificado;
            ComunicadorWebService.TipoDeAmbiente = RegistroOnlineCobranca.TipoDeAmbiente;
            var obterToken = ComunicadorWebService.ObterToken(null);
            if (obterToken is TokenBTGPixAuto tokenObtido)
            {
                // Replacing the stored URL with the refresh token makes the check at the top of
                // this method refuse further credentialing.
                RegistroOnlineCobranca.ChaveAutenticacao3 = tokenObtido.refresh_token;
                RegistroOnlineCobranca.Token = tokenObtido.access_token;
                RegistroOnlineCobranca.ValidadeToken = DateTime.Now.AddSeconds(tokenObtido.expires_in);
                return tokenObtido.access_token;
            }
            else
                throw new Exception(obterToken.ToString());
        }
        private bool ehUmaUrlValida(string url)
        {
            Uri uriResult;
            bool ehValida = Uri.TryCreate(url, UriKind.Absolute, out uriResult)
                    && (uriResult.Scheme == Uri.UriSchemeHttp || uriResult.Scheme == Uri.UriSchemeHttps);
            return ehValida;
        }
        void ValidarRecorenciaId(DocumentoCobranca documentoCobranca)
        {
            if (string.IsNullOrEmpty(documentoCobranca.RecorrenciaId))
                throw new Exception($"Erro: Cobrança [{documentoCobranca.NossoNumero}] não possui recorrencia cadastrada para [{ProcessoWebService}]!");
        }
        string ObterCodeDaUrl(string url)
        {
            Uri uri = new Uri(url);
            var queryString = HttpUtility.ParseQueryString(uri.Query);
            // Returns the value of the code query parameter, such as "abc" from
            // "?code=abc&state=x", or null when there is none.
            return queryString["code"];
        }
    }
}

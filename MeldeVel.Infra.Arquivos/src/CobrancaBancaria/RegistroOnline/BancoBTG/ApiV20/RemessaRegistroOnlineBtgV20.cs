/*
 * Registers, queries, reschedules and cancels bank slips through a REST collections API, one
 * document of RegistroOnlineCobranca.DocumentosDeCobranca at a time, and writes the bank's answer
 * back onto each document. ProcessarNoWebService first makes sure an access token exists, then for
 * each document reloads the connection settings into ComunicadorWebService and dispatches on
 * ProcessoWebService. Each operation builds a JSON body, sends it through Executar, which
 * refreshes the token and resends when it gets 401, and hands the response to a mapper that turns
 * it into a success or error model and sets status, errors and codes on the document. Token,
 * expiry and authentication keys live on RegistroOnlineCobranca and are shared by every document
 * in the batch. Credenciamento runs a two-call authorization-code exchange that fills those keys
 * before any processing can succeed.
 */
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBTG.ApiV20.Modelos;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using SimpleJson;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Web;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBTG.ApiV20
{
    /// <summary>
    /// Every request and token call in this class goes through ComunicadorWebService, whose base
    /// URI and credentials are switched between the token endpoint and the collections endpoint, so
    /// each send must be preceded by PreencherDadosParaComunicacao.
    /// </summary>
    public sealed class RemessaRegistroOnlineBtgV20 : BaseRegistroOnlineCobranca
    {
        /// <summary>
        /// Wires the communicator used by every request and token call here, and the API object
        /// held by the base class.
        /// </summary>
        public RemessaRegistroOnlineBtgV20()
        {
            ComunicadorWebService = new RegistroOnlineBtgComunicadorV20();
            RegistroOnlineCobrancaApi = new RegistroOnlineBtgApiV20();
        }

        /// <summary>
        /// Limits 401 responses per document. With 3: the first 401 sets the counter to 1 and
        /// retries, the second sets it to 2 and retries, and the third reaches 3 and is returned.
        /// At most three requests are made for one call.
        /// </summary>
        public const int MaximoTentativasToken = 3;
        /// <summary>
        /// Counts 401 responses for the current document across all its Executar calls, including
        /// both lookups of a query. Reset before each document.
        /// </summary>
        private int _numeroTentativa = 0;

        /// <summary>
        /// Sent as pageSize in both query routes. Only the first item of the returned list is read.
        /// </summary>
        public const int TamanhoPaginaConsulta = 10;
        /// <summary>
        /// Floor for DiaLimitePagamento, so the overdue date is never earlier than the due date.
        /// </summary>
        public const int Zero = 0;

        /// <summary>
        /// Maximum lengths applied with MaxLength to the payer address fields in ObterJsonPagador.
        /// </summary>
        private const int TamanhoMaximoEndereco = 200;
        private const int TamanhoMaximoCep = 8;
        private const int TamanhoMaximoCidade = 100;
        private const int TamanhoMaximoBairro = 100;
        /// <summary>
        /// Added when the payer has no neighborhood. Registration and due-date updates stop before
        /// any request is sent.
        /// </summary>
        private const string MensagemBairroDoPagadorNaoInformado = "Bairro do endereço do pagador não informado. Preencha o bairro no endereço de cobrança do parceiro de negócio (ou no endereço de pagamento do documento) e envie o boleto novamente.";

        /// <summary>
        /// The token is checked once for the whole batch. If it cannot be obtained, every document
        /// gets the same error and none is sent. The same list is returned, with its documents
        /// modified in place.
        /// </summary>
        protected internal override object ProcessarNoWebService()
        {
            var documentos = RegistroOnlineCobranca.DocumentosDeCobranca;
            // Returns null when a valid token is available, otherwise the error text from the
            // token endpoint.
            var erroTokenOuCredenciamento = ObterEPreencherTokenSeNecessario();
            if (!string.IsNullOrWhiteSpace(erroTokenOuCredenciamento))
                return ObterDocumentosComErroToken(erroTokenOuCredenciamento, documentos);

            foreach (var documento in documentos)
            {
                // Gives each document its own retry budget for 401 responses.
                _numeroTentativa = 0;
                // Refilled for every document because a token refresh in Executar repoints the
                // communicator at the token endpoint and may change Token.
                PreencherDadosParaComunicacao();
                ProcessarParaApi(documento);
            }

            return documentos;
        }

        /// <summary>
        /// Appends the same message to every document and returns the list unchanged otherwise.
        /// </summary>
        private List<DocumentoCobranca> ObterDocumentosComErroToken(string erro, List<DocumentoCobranca> documentos)
        {
            documentos.ForEach(x => x.ErrosRegistro.Add(erro));
            return documentos;
        }

        private void ProcessarParaApi(DocumentoCobranca documento)
        {
            // A process type without a case throws. The exception propagates out of
            // ProcessarNoWebService, so later documents in the batch are not processed.
            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.RegistroBoleto:
                    Registrar(documento);
                    break;

                case EnumTipoProcessoWebService.ConsultarBoleto:
                    Consultar(documento);
                    break;

                case EnumTipoProcessoWebService.AlteracaoCobrancaVencimento:
                    AtualizarVencimento(documento);
                    break;

                case EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca:
                    Cancelar(documento);
                    break;

                default:
                    throw new Exception("Erro: [" + ProcessoWebService.GetDescription() + "] não implementada para esse banco!");
            }
        }

        /// <summary>
        /// POSTs the registration body to the collections route. Both the sent JSON and the cleaned
        /// raw answer are stored on the document before the answer is mapped, so even error bodies
        /// are kept.
        /// </summary>
        private void Registrar(DocumentoCobranca documento)
        {
            if (!PagadorPossuiBairro(documento))
            {
                RejeitarPorFaltaDeBairro(documento);
                return;
            }

            var json = ObterJsonDeRegistro(documento);
            documento.JsonEnviadoNaApi = json?.ToString();
            var retorno = Executar(Method.POST, documento, json, ObterComplementoDaUrl(documento));
            // Stored before parsing, so the raw answer is kept even when it cannot be mapped.
            documento.JsonRetornoApi = LimparConteudo(retorno);
            PreencherDadosDaRespostaRegistro(documento, retorno);
        }

        private void Consultar(DocumentoCobranca documento)
        {
            var retorno = ObterRespostaConsulta(documento);
            PreencherDadosDaRespostaConsulta(documento, retorno);
        }

        /// <summary>
        /// Searches by correlationId, which ObterJsonDetalhe fills from NumeroControle. Only a 404
        /// triggers the second lookup by externalId. Any other answer, including a 200 with an
        /// empty list, is returned as is.
        /// </summary>
        private IRestResponse ObterRespostaConsulta(DocumentoCobranca documento)
        {
            var respostaPorCorrelationId = ConsultarPorCorrelationId(documento);
            return respostaPorCorrelationId?.StatusCode == HttpStatusCode.NotFound
                ? ConsultarCobrancaMigrada(documento)
                : respostaPorCorrelationId;
        }

        // GET /collections?pageSize={pageSize}&pageNumber={pageNumber}&externalId={id}
        private IRestResponse ConsultarCobrancaMigrada(DocumentoCobranca documento)
        {
            // With NumeroControle "ABC" the route is
            // "/{cnpj}/banking/collections?pageSize=10&pageNumber=1&externalId=ABC". Only the
            // first page is requested.
            var rota = string.Format("{0}?pageSize={1}&pageNumber=1&externalId={2}", ObterComplementoDaUrl(documento), TamanhoPaginaConsulta, documento.NumeroControle);
            return Executar(Method.GET, documento, null, rota);
        }

        // GET /collections?pageSize={pageSize}&pageNumber={pageNumber}&correlationId={id}
        private IRestResponse ConsultarPorCorrelationId(DocumentoCobranca documento)
        {
            // Same route shape as the externalId lookup, filtering by correlationId with the
            // NumeroControle value.
            var rota = string.Format("{0}?pageSize={1}&pageNumber=1&correlationId={2}", ObterComplementoDaUrl(documento), TamanhoPaginaConsulta, documento.NumeroControle);
            return Executar(Method.GET, documento, null, rota);
        }

        // Sem bairro no endereço do pagador o documento não é enviado ao banco.
        private static bool PagadorPossuiBairro(DocumentoCobranca documento)
        {
            // A missing Sacado counts as no neighborhood, as does a value made only of spaces.
            return !string.IsNullOrWhiteSpace(documento.Sacado?.BairroDoFavorecido);
        }

        private static void RejeitarPorFaltaDeBairro(DocumentoCobranca documento)
        {
            documento.ErrosRegistro.Add(MensagemBairroDoPagadorNaoInformado);
            // NaoAlterar marks the document as left unchanged, as the error mapping also does.
            documento.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
        }

        /// <summary>
        /// PUTs the update body to collections/{ChaveBoletoApi}, so the document needs the key
        /// saved by an earlier registration or query. The same neighborhood check as registration
        /// runs first.
        /// </summary>
        private void AtualizarVencimento(DocumentoCobranca documento)
        {
            if (!PagadorPossuiBairro(documento))
            {
                RejeitarPorFaltaDeBairro(documento);
                return;
            }

            var json = ObterJsonAtualizacao(documento);
            documento.JsonEnviadoNaApi = json?.ToString();
            // The key is escaped as one path segment, so any reserved characters in it cannot
            // alter the route.
            var rota = ObterComplementoDaUrl(documento) + "/" + Uri.EscapeDataString(documento.ChaveBoletoApi);
            var retorno = Executar(Method.PUT, documento, json, rota);
            documento.JsonRetornoApi = LimparConteudo(retorno);
            PreencherDadosDaResposta(documento, retorno);
        }

        /// <summary>
        /// DELETE has no body and skips the neighborhood check. The answer goes through the same
        /// mapper as the due-date update.
        /// </summary>
        private void Cancelar(DocumentoCobranca documento)
        {
            var rota = ObterComplementoDaUrl(documento) + "/" + Uri.EscapeDataString(documento.ChaveBoletoApi);
            var retorno = Executar(Method.DELETE, documento, null, rota);
            documento.JsonRetornoApi = LimparConteudo(retorno);
            PreencherDadosDaResposta(documento, retorno);
        }

        /// <summary>
        /// Matching trims and upper-cases first, so " paid " becomes Baixado. Null, empty or
        /// unknown values return NaoAlterar. Both spellings of cancelled are accepted.
        /// </summary>
        public StatusDeBoletoEnum ObterStatusRetornoBoleto(string status)
        {
            switch (status?.Trim().ToUpperInvariant())
            {
                case "CREATED":
                case "PROCESSING":
                case "UPDATED":
                case "UPDATING":
                    return StatusDeBoletoEnum.Confirmado;

                case "PAID":
                case "RETURNED":
                    return StatusDeBoletoEnum.Baixado;

                case "CANCELED":
                case "CANCELLED":
                case "EXPIRED":
                    return StatusDeBoletoEnum.Cancelado;

                default:
                    return StatusDeBoletoEnum.NaoAlterar;
            }
        }

        /// <summary>
        /// Registration body. The due date is sent as-is, and overDueDate is the due date plus
        /// DiaLimitePagamento days (due date D with 5 days gives D+5). The type switches to the
        /// QR-code variant when DeveGerarBolePix holds.
        /// </summary>
        private object ObterJsonDeRegistro(DocumentoCobranca documento)
        {
            var corpo = new JsonObject
            {
                ["type"] = DeveGerarBolePix(documento) ? "BANKSLIP_QRCODE" : "BANKSLIP",
                ["amount"] = documento.ValorDocumento,
                ["dueDate"] = FormatarData(documento.DataVencimento),
                ["overDueDate"] = FormatarData(ObterDataLimitePagamento(documento)),
                ["payer"] = ObterJsonPagador(documento),
                ["account"] = ObterJsonConta(documento),
                ["detail"] = ObterJsonDetalhe(documento)
            };

            // agreement is sent only when an agreement code exists.
            if (!string.IsNullOrWhiteSpace(documento.CodigoConvenio))
                corpo["agreement"] = documento.CodigoConvenio;

            // description is cut to 300 characters.
            if (!string.IsNullOrWhiteSpace(documento.Demonstrativo))
                corpo["description"] = documento.Demonstrativo.MaxLength(300);

            // Email delivery is requested only when the payer has an address and the document
            // enables sending by the bank.
            if (!string.IsNullOrWhiteSpace(documento.Sacado?.EnderecoDeEmail) && documento.BancoEnviaBoletoPorEmail)
                corpo["deliveryMediums"] = new List<string> { "Email" };

            // On registration, interest, fine and discounts are added only when matching messages
            // exist.
            AdicionarJurosMultaEDescontos(documento, corpo);
            return corpo;
        }

        /// <summary>
        /// Update body: it omits type, account and agreement, and passes incluirNaoAplicavel so
        /// missing interest, fine or discounts are sent as NOT_APPLICABLE entries instead of being
        /// left out.
        /// </summary>
        private object ObterJsonAtualizacao(DocumentoCobranca documento)
        {
            var corpo = new JsonObject
            {
                ["amount"] = documento.ValorDocumento,
                ["dueDate"] = FormatarData(documento.DataVencimento),
                ["overDueDate"] = FormatarData(ObterDataLimitePagamento(documento)),
                ["payer"] = ObterJsonPagador(documento),
                ["detail"] = ObterJsonDetalhe(documento)
            };

            if (!string.IsNullOrWhiteSpace(documento.Demonstrativo))
                corpo["description"] = documento.Demonstrativo.MaxLength(300);

            AdicionarJurosMultaEDescontos(documento, corpo, incluirNaoAplicavel: true);
            return corpo;
        }

        private static JsonObject ObterJsonPagador(DocumentoCobranca documento)
        {
            // Symbols and spaces are stripped, so "123.456.789-09" becomes an 11-digit value and
            // gets personType "F". Only a 14-digit value gets "J". A null tax id also yields "F".
            var cpfCnpj = documento.Sacado?.CnpjCpf?.RemovaSimbolos()?.RemovaEspacos();

            var pagador = new JsonObject
            {
                ["taxId"] = cpfCnpj,
                ["name"] = documento.Sacado?.Nome?.RemoverAcentos().MaxLength(100),
                ["personType"] = cpfCnpj?.Length == 14 ? "J" : "F"
            };

            // Each address field is added only when non-blank, and the whole address is left out
            // when none is.
            var endereco = new JsonObject();
            AdicionarSePreenchido(endereco, "city", documento.Sacado?.Cidade?.RemoverAcentos().MaxLength(TamanhoMaximoCidade));
            AdicionarSePreenchido(endereco, "state", documento.Sacado?.Uf);
            AdicionarSePreenchido(endereco, "zipCode", documento.Sacado?.Cep?.RemovaSimbolos().MaxLength(TamanhoMaximoCep));
            AdicionarSePreenchido(endereco, "street", documento.Sacado?.Endereco?.RemoverAcentos().MaxLength(TamanhoMaximoEndereco));
            AdicionarSePreenchido(endereco, "number", documento.Sacado?.NumeroDoEndereco);
            // The neighborhood is trimmed before accents are removed and the 100-character cut is
            // applied.
            AdicionarSePreenchido(endereco, "neighborhood", documento.Sacado?.BairroDoFavorecido?.Trim().RemoverAcentos().MaxLength(TamanhoMaximoBairro));

            if (endereco.Any())
                pagador["address"] = endereco;

            // The email goes on the payer object, not inside the address.
            if (!string.IsNullOrWhiteSpace(documento.Sacado?.EnderecoDeEmail))
                pagador["email"] = documento.Sacado.EnderecoDeEmail;

            return pagador;
        }

        /// <summary>
        /// Null, empty or whitespace values leave the object without that key, not with an empty
        /// value.
        /// </summary>
        private static void AdicionarSePreenchido(IDictionary<string, object> objeto, string propriedade, string valor)
        {
            if (!string.IsNullOrWhiteSpace(valor))
                objeto[propriedade] = valor;
        }

        /// <summary>
        /// The agency keeps the part before '-', drops symbols and leading zeros: "0012-3" gives
        /// "12", and "0000" gives "" and is then sent as "0". The account keeps the part before '-'
        /// and appends DigitoVerificadorDaConta: "12345-6" with digit "6" gives "123456".
        /// </summary>
        private static JsonObject ObterJsonConta(DocumentoCobranca documento)
        {
            var agencia = documento.ContaCorrenteCedente?.NumeroDaAgencia?.Split('-')[0].RemovaSimbolos().TrimStart('0');
            var conta = documento.ContaCorrenteCedente?.NumeroDaConta?.Split('-')[0].RemovaSimbolos();
            var digito = documento.ContaCorrenteCedente?.DigitoVerificadorDaConta?.RemovaSimbolos();
            return new JsonObject
            {
                ["branch"] = string.IsNullOrWhiteSpace(agencia) ? "0" : agencia,
                ["number"] = conta + digito
            };
        }

        /// <summary>
        /// documentNumber prefers NumeroDocumento, cut to 15 characters. correlationId prefers
        /// NumeroControle, cut to 20, and is the value later searched by ConsultarPorCorrelationId.
        /// </summary>
        private static JsonObject ObterJsonDetalhe(DocumentoCobranca documento)
        {
            var detalhe = new JsonObject
            {
                ["documentNumber"] = (documento.NumeroDocumento ?? documento.NumeroControle).MaxLength(15),
                ["correlationId"] = (documento.NumeroControle ?? documento.NumeroDocumento).MaxLength(20)
            };

            // Only the part before '-' is sent, without symbols: "000123-4" gives "000123".
            if (!string.IsNullOrWhiteSpace(documento.NossoNumero))
                detalhe["ourNumber"] = documento.NossoNumero.Split('-')[0].RemovaSimbolos().MaxLength(20);

            return detalhe;
        }

        /// <summary>
        /// Uses the first Juros message, the first Multa message and every Desconto message ordered
        /// by Codigo. A null Mensagens gives no interest or fine and an empty discount list.
        /// </summary>
        private static void AdicionarJurosMultaEDescontos(DocumentoCobranca documento, JsonObject corpo, bool incluirNaoAplicavel = false)
        {
            var juros = documento.Mensagens?.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros);
            var multa = documento.Mensagens?.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa);
            var descontos = documento.Mensagens?.Where(x => x.TipoEnum == TipoMensagemEnum.Desconto).OrderBy(x => x.Codigo).ToList() ?? new List<IMensagem>();

            AdicionarConfiguracao(corpo, "interest", CriarConfiguracaoJuros(documento, juros), incluirNaoAplicavel);
            AdicionarConfiguracao(corpo, "fine", CriarConfiguracaoMulta(documento, multa), incluirNaoAplicavel);
            AdicionarDescontos(corpo, documento, descontos, incluirNaoAplicavel);
        }

        private static JsonObject CriarConfiguracaoJuros(DocumentoCobranca documento, IMensagem juros)
        {
            if (juros == null)
                return null;

            // A null CodigoInstrucao counts as "0". When the code equals ValorPorDia, Valor is
            // sent as a fixed amount per day; any other code sends Percentual per month. Charging
            // starts the day after the due date.
            var valor = (juros.CodigoInstrucao ?? "0").To<int>() == TipoJurosPorAtrasoEnum.ValorPorDia.To<int>();
            return new JsonObject
            {
                ["type"] = valor ? "FIXED_VALUE_PER_DAY" : "PERCENTAGE_PER_MONTH",
                ["value"] = valor ? juros.Valor : juros.Percentual,
                ["startDate"] = FormatarData(documento.DataVencimento.AddDays(1))
            };
        }

        private static JsonObject CriarConfiguracaoMulta(DocumentoCobranca documento, IMensagem multa)
        {
            if (multa == null)
                return null;

            // Same rule as interest: a code equal to ValorFixo sends Valor as a fixed fine,
            // anything else sends Percentual. It starts the day after the due date.
            var valor = (multa.CodigoInstrucao ?? "0").To<int>() == TipoMultaEnum.ValorFixo.To<int>();
            return new JsonObject
            {
                ["type"] = valor ? "FIXED_VALUE" : "PERCENTAGE",
                ["value"] = valor ? multa.Valor : multa.Percentual,
                ["startDate"] = FormatarData(documento.DataVencimento.AddDays(1))
            };
        }

        /// <summary>
        /// A built configuration always wins. When it is null, the key gets NOT_APPLICABLE only if
        /// asked, otherwise it is left out.
        /// </summary>
        private static void AdicionarConfiguracao(IDictionary<string, object> corpo, string propriedade, JsonObject configuracao, bool incluirNaoAplicavel)
        {
            if (configuracao != null)
                corpo[propriedade] = configuracao;
            else if (incluirNaoAplicavel)
                corpo[propriedade] = CriarConfiguracaoNaoAplicavel();
        }

        /// <summary>
        /// Each discount is a fixed Valor, and Percentual is not used. A Data equal to
        /// DateTime.MinValue, meaning unset, falls back to the due date as the limit date.
        /// </summary>
        private static void AdicionarDescontos(IDictionary<string, object> corpo, DocumentoCobranca documento, IReadOnlyCollection<IMensagem> descontos, bool incluirNaoAplicavel)
        {
            if (descontos.Any())
            {
                corpo["discounts"] = descontos.Select(x => new JsonObject
                {
                    ["type"] = "FIXED_VALUE",
                    ["value"] = x.Valor,
                    ["limitDate"] = FormatarData(x.Data == DateTime.MinValue ? documento.DataVencimento : x.Data)
                }).ToList();
            }
            else if (incluirNaoAplicavel)
                corpo["discounts"] = new List<JsonObject> { CriarConfiguracaoNaoAplicavel() };
        }

        /// <summary>
        /// A new object is built on each call, so no instance is shared between keys or documents.
        /// </summary>
        private static JsonObject CriarConfiguracaoNaoAplicavel()
        {
            return new JsonObject
            {
                ["type"] = "NOT_APPLICABLE",
                ["value"] = 0
            };
        }

        /// <summary>
        /// Any one of the three conditions is enough: the flag, the Pix modality or a non-blank Pix
        /// key.
        /// </summary>
        private static bool DeveGerarBolePix(DocumentoCobranca documento)
        {
            return documento.GerarQrCodePix || documento.ModalidadeDeBoleto == ModalidadeDeBoletoEnum.Pix || !string.IsNullOrWhiteSpace(documento.ChavePix);
        }

        private static DateTime ObterDataLimitePagamento(DocumentoCobranca documento)
        {
            // Zero or negative values become 0. With 3 the limit is the due date plus 3 days.
            var diasLimite = documento.DiaLimitePagamento > Zero ? documento.DiaLimitePagamento : Zero;
            return documento.DataVencimento.AddDays(diasLimite);
        }

        /// <summary>
        /// Builds "/{cnpj}/banking/collections". Outside the test environment the cedente's tax id
        /// is used, stripped of symbols and spaces; in test a fixed literal is used whatever the
        /// cedente.
        /// </summary>
        private string ObterComplementoDaUrl(DocumentoCobranca documento)
        {
            var cnpj = RegistroOnlineCobranca.TipoDeAmbiente != EnumTipoAmbienteProcessoApi.Teste
                ? documento.Cedente?.CnpjCpf?.RemovaSimbolos()?.RemovaEspacos()
                : "30306294000145";

            return "/" + cnpj + "/banking/collections";
        }

        /// <summary>
        /// Points the communicator back at the registration base URI with the current token and
        /// keys. It is needed before every Executar, because token retrieval leaves WsBaseUri on
        /// the token endpoint.
        /// </summary>
        private void PreencherDadosParaComunicacao()
        {
            ComunicadorWebService.Token = RegistroOnlineCobranca.Token;
            ComunicadorWebService.WsBaseUri = RegistroOnlineCobranca.WsUriRegistro;
            ComunicadorWebService.ChaveAutenticacao1 = RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = RegistroOnlineCobranca.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = RegistroOnlineCobranca.ChaveAutenticacao3;
            ComunicadorWebService.Certificado = RegistroOnlineCobranca.Certificado as System.Security.Cryptography.X509Certificates.X509Certificate2;
            ComunicadorWebService.TipoDeAmbiente = RegistroOnlineCobranca.TipoDeAmbiente;
        }

        /// <summary>
        /// No request is made while the token is non-empty and not expired. Otherwise the
        /// communicator is pointed at the token URI with ChaveAutenticacao3, which holds the
        /// refresh token, and asked for a new token. Any result that is not a token object is
        /// returned as error text.
        /// </summary>
        private string ObterEPreencherTokenSeNecessario()
        {
            if (!string.IsNullOrEmpty(RegistroOnlineCobranca.Token) && RegistroOnlineCobranca.ValidadeToken > DateTime.Now) return null;

            ComunicadorWebService.WsBaseUri = RegistroOnlineCobranca.WsUriToken;
            ComunicadorWebService.Token = RegistroOnlineCobranca.Token;
            ComunicadorWebService.ChaveAutenticacao1 = RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = RegistroOnlineCobranca.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = RegistroOnlineCobranca.ChaveAutenticacao3;
            ComunicadorWebService.Certificado = (System.Security.Cryptography.X509Certificates.X509Certificate2)RegistroOnlineCobranca.Certificado;
            ComunicadorWebService.TipoDeAmbiente = RegistroOnlineCobranca.TipoDeAmbiente;

            var responsta = ComunicadorWebService.ObterToken();
            var tipo = responsta.GetType();
            // An exact type check: the communicator returns either a token object or an error
            // object whose text is passed back.
            if (tipo != typeof(TokenBtgV20)) return responsta.ToString();

            var token = (responsta as TokenBtgV20);
            RegistroOnlineCobranca.Token = token.access_token;
            // Expiry is counted from now: expires_in 3600 makes the token valid for one hour. The
            // new refresh token replaces ChaveAutenticacao3 for the next refresh.
            RegistroOnlineCobranca.ValidadeToken = DateTime.Now.AddSeconds(token.expires_in);
            RegistroOnlineCobranca.ChaveAutenticacao3 = token.refresh_token;
            return null;
        }

        /// <summary>
        /// Two-call authorization flow. With an empty ChaveAutenticacao3 it returns the
        /// authorization address to open. On the next call ChaveAutenticacao3 must hold the
        /// redirected address, whose code is exchanged for tokens. Any other non-empty value, such
        /// as a stored refresh token, throws.
        /// </summary>
        protected internal override object Credenciamento()
        {
            var naoPossuiCodigo = string.IsNullOrEmpty(RegistroOnlineCobranca.ChaveAutenticacao3);
            if (!naoPossuiCodigo && !EhUmaUrlValida(RegistroOnlineCobranca.ChaveAutenticacao3))
                throw new Exception("API já credenciada, para credenciar novamente apague o Code e clique em Credenciar");

            // The authorization address comes from the token URI with "/token" replaced by
            // "/authorize", plus client id ChaveAutenticacao1, response type code, a fixed
            // redirect and the requested scopes.
            if (naoPossuiCodigo)
                return RegistroOnlineCobranca.WsUriToken.Replace("/token", "/authorize") + $"?client_id={RegistroOnlineCobranca.ChaveAutenticacao1}&response_type=code&redirect_uri=https://integrador.example/tortaria&scope=openid empresas.btgpactual.com/bank-slips empresas.btgpactual.com/pix-cash-in empresas.btgpactual.com/payments empresas.btgpactual.com/accounts.readonly brn:btg:empresas:banking:collections&prompt=consent";

            ComunicadorWebService.WsBaseUri = RegistroOnlineCobranca.WsUriToken;
            ComunicadorWebService.ChaveAutenticacao1 = RegistroOnlineCobranca.ChaveAutenticacao1; // clientId
            ComunicadorWebService.ChaveAutenticacao2 = RegistroOnlineCobranca.ChaveAutenticacao2; // clientSecret
            // The code taken from the redirected address travels in the ChaveAutenticacao3 field
            // of the communicator for the exchange.
            ComunicadorWebService.ChaveAutenticacao3 = ObterAuthorizationCode(RegistroOnlineCobranca.ChaveAutenticacao3);

            ComunicadorWebService.Certificado = RegistroOnlineCobranca.Certificado as System.Security.Cryptography.X509Certificates.X509Certificate2;
            ComunicadorWebService.TipoDeAmbiente = RegistroOnlineCobranca.TipoDeAmbiente;

            var responsta = ComunicadorWebService.ObterToken();
            if (responsta is TokenBtgV20 token)
            {
                // After success ChaveAutenticacao3 holds a refresh token, so calling
                // Credenciamento again throws until it is cleared.
                RegistroOnlineCobranca.ChaveAutenticacao3 = token.refresh_token;
                RegistroOnlineCobranca.Token = token.access_token;
                RegistroOnlineCobranca.ValidadeToken = DateTime.Now.AddSeconds(token.expires_in);
                return token.access_token;
            }

            // Any non-token result from the exchange is raised as an exception carrying its text.
            throw new Exception(responsta.ToString());
        }

        /// <summary>
        /// Only absolute addresses with the http or https scheme count. Plain tokens or codes fail
        /// here.
        /// </summary>
        private static bool EhUmaUrlValida(string url)
        {
            return Uri.TryCreate(url, UriKind.Absolute, out var uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }

        /// <summary>
        /// Reads the "code" parameter from the query string: "?code=abc&amp;state=x" yields "abc".
        /// A missing parameter yields null.
        /// </summary>
        private static string ObterAuthorizationCode(string url)
        {
            var uri = new Uri(url);
            NameValueCollection consultaDaUri = System.Web.HttpUtility.ParseQueryString(uri.Query);
            return consultaDaUri["code"];
        }

        /// <summary>
        /// A success model without status becomes Rejeitado, with its correlationId as the error
        /// text. Otherwise the status is mapped and collectionId is saved as ChaveBoletoApi for
        /// later PUT and DELETE calls. Bar code, digitable line, our number and Pix data are
        /// overwritten only when the bank returns non-blank values. A result that matches neither
        /// case leaves the document unchanged.
        /// </summary>
        private void PreencherDadosDaRespostaRegistro(DocumentoCobranca documento, object retorno)
        {
            var resposta = ConverteRetornoEmResposta<CobrancaBtgV20>(retorno);
            switch (resposta)
            {
                case CobrancaBtgV20 sucesso:
                    if (string.IsNullOrWhiteSpace(sucesso.status))
                    {
                        documento.StatusRegistro = StatusDeBoletoEnum.Rejeitado;
                        documento.ErrosRegistro.Add(sucesso.detail?.correlationId ?? sucesso.correlationId);
                        break;
                    }

                    documento.StatusRegistro = ObterStatusRetornoBoleto(sucesso.status);
                    documento.ChaveBoletoApi = sucesso.collectionId;
                    if (!string.IsNullOrWhiteSpace(sucesso.detail?.barCode) && sucesso.detail.barCode != documento.CodigoDeBarras)
                        documento.CodigoDeBarras = sucesso.detail.barCode;
                    if (!string.IsNullOrWhiteSpace(sucesso.detail?.digitableLine) && sucesso.detail.digitableLine != documento.LinhaDigitavel)
                        documento.LinhaDigitavel = sucesso.detail.digitableLine;
                    if (!string.IsNullOrWhiteSpace(sucesso.detail?.ourNumber))
                        documento.NossoNumero = sucesso.detail.ourNumber;
                    if (!string.IsNullOrWhiteSpace(sucesso.detail?.txId))
                        documento.TxIdPix = sucesso.detail.txId;
                    if (!string.IsNullOrWhiteSpace(sucesso.detail?.emv))
                        documento.QrCodePix = sucesso.detail.emv;
                    break;

                case ErroBtgV20 erro:
                    // Uses the first nested error message when the errors list is non-empty,
                    // otherwise the first non-null of message, detail, title and error. The text
                    // is prefixed with the code.
                    var mensagem = erro.errors?.Any() == true ? erro.errors?.FirstOrDefault()?.message : erro.message ?? erro.detail ?? erro.title ?? erro.error;
                    documento.ErrosRegistro.Add(erro.code + " - " + mensagem);
                    documento.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                    break;
            }
        }

        /// <summary>
        /// Maps the answers to PUT and DELETE. The body is not read beyond its type: any success
        /// becomes Cancelado for a cancellation or Confirmado for a due-date change, with a
        /// timestamped note added to ErrosRegistro.
        /// </summary>
        private void PreencherDadosDaResposta(DocumentoCobranca documento, object retorno)
        {
            var resposta = ConverteRetornoEmResposta<CobrancaBtgV20>(retorno);
            switch (resposta)
            {
                case CobrancaBtgV20 sucesso:
                    switch (ProcessoWebService)
                    {
                        case EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca:
                            documento.StatusRegistro = StatusDeBoletoEnum.Cancelado;
                            documento.ErrosRegistro.Add($"Cobrança baixada/cancelada no Banco em [{DateTime.Now:HH:mm:ss}] pelo processo {ProcessoWebService.GetDescription()} Online por API");
                            break;

                        case EnumTipoProcessoWebService.AlteracaoCobrancaVencimento:
                            documento.StatusRegistro = StatusDeBoletoEnum.Confirmado;
                            documento.ErrosRegistro.Add($"Cobrança alterada no Banco em [{DateTime.Now:HH:mm:ss}] pelo processo {ProcessoWebService.GetDescription()} Online por API");
                            break;

                        default:
                            // Reached only if this mapper is used by a process other than
                            // cancellation or due-date change.
                            throw new Exception("Processo [" + ProcessoWebService.GetDescription() + "] não implementado para alteraçao de cobrança nesse banco/Layout");
                    }

                    break;

                case ErroBtgV20 erro:
                    var mensagem = erro.errors?.Any() == true ? erro.errors?.FirstOrDefault()?.message : erro.message ?? erro.detail ?? erro.title ?? erro.error;
                    documento.ErrosRegistro.Add(erro.code + " - " + mensagem);
                    documento.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                    break;
            }
        }

        /// <summary>
        /// Only the first item of the returned page is used. An empty or missing list is reported
        /// as not found and the document is left unchanged.
        /// </summary>
        private void PreencherDadosDaRespostaConsulta(DocumentoCobranca documento, object retorno)
        {
            var resposta = ConverteRetornoEmResposta<ListaCobrancasBtgV20>(retorno);
            switch (resposta)
            {
                case ListaCobrancasBtgV20 lista:
                    var cobranca = lista.data?.FirstOrDefault();
                    if (cobranca == null)
                    {
                        documento.ErrosRegistro.Add("Cobrança não encontrada no Banco");
                        documento.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                        break;
                    }

                    PreencherDadosDaConsulta(documento, cobranca);
                    break;

                case ErroBtgV20 erro:
                    var mensagem = erro.errors?.Any() == true ? erro.errors?.FirstOrDefault()?.message : erro.message ?? erro.detail ?? erro.title ?? erro.error;
                    documento.ErrosRegistro.Add(erro.code + " - " + mensagem);
                    documento.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                    break;
            }
        }

        /// <summary>
        /// Status and collection key always come from the bank. Confirmado also takes the bank's
        /// due date. Cancelado, and unknown statuses that map to NaoAlterar, end as Cancelado with
        /// the raw status text and stop. Otherwise codes and Pix data are copied, and Baixado also
        /// records the payment occurrence.
        /// </summary>
        private void PreencherDadosDaConsulta(DocumentoCobranca documento, CobrancaBtgV20 cobranca)
        {
            documento.StatusRegistro = ObterStatusRetornoBoleto(cobranca.status);
            documento.ChaveBoletoApi = cobranca.collectionId;

            if (documento.StatusRegistro == StatusDeBoletoEnum.Confirmado)
            {
                documento.StatusRegistro = StatusDeBoletoEnum.Confirmado;
                // Keeps the part before 'T', so both "2000-01-31" and the same date with a time
                // part parse with the "yyyy-MM-dd" pattern.
                documento.DataVencimento = cobranca.dueDate.Split('T')[0].ConverteStringParaData("yyyy-MM-dd");
            }

            if (documento.StatusRegistro == StatusDeBoletoEnum.Cancelado || documento.StatusRegistro == StatusDeBoletoEnum.NaoAlterar)
            {
                documento.ErrosRegistro.Add("Boleto: " + cobranca.status);
                documento.StatusRegistro = StatusDeBoletoEnum.Cancelado;
                return;
            }

            if (!string.IsNullOrWhiteSpace(cobranca.detail?.ourNumber))
                documento.NossoNumero = cobranca.detail.ourNumber;
            if (!string.IsNullOrWhiteSpace(cobranca.detail?.barCode))
                documento.CodigoDeBarras = cobranca.detail.barCode;
            if (!string.IsNullOrWhiteSpace(cobranca.detail?.digitableLine))
                documento.LinhaDigitavel = cobranca.detail.digitableLine;
            if (!string.IsNullOrWhiteSpace(cobranca.detail?.txId))
                documento.TxIdPix = cobranca.detail.txId;
            if (!string.IsNullOrWhiteSpace(cobranca.detail?.emv))
                documento.QrCodePix = cobranca.detail.emv;

            if (documento.StatusRegistro == StatusDeBoletoEnum.Baixado)
                PreencherOcorrenciaDeLiquidacao(documento, cobranca);
        }

        private void PreencherOcorrenciaDeLiquidacao(DocumentoCobranca documento, CobrancaBtgV20 cobranca)
        {
            // A failed parse leaves DateTime.MinValue, which is replaced below: today for the
            // credit and occurrence dates, the document's due date for the due date.
            DateTime.TryParse(cobranca.settledAt, out var dataCredito);
            DateTime.TryParse(cobranca.paidAt, out var dataOcorrencia);
            DateTime.TryParse(cobranca.dueDate, out var dataVencimento);

            // A zero or negative amountPaid falls back to amount: amountPaid 0 with amount 150
            // records 150.
            var valorPago = cobranca.amountPaid > decimal.Zero ? cobranca.amountPaid : cobranca.amount;

            documento.StatusRegistro = StatusDeBoletoEnum.Baixado;
            documento.OcorrenciaCobranca.Banco = RegistroOnlineCobranca.BancoCodigo;
            documento.OcorrenciaCobranca.Pagamento = true;
            documento.OcorrenciaCobranca.DataCredito = (dataCredito == DateTime.MinValue ? DateTime.Today : dataCredito).ToString("dd/MM/yyyy");
            documento.OcorrenciaCobranca.DataOcorrencia = (dataOcorrencia == DateTime.MinValue ? DateTime.Today : dataOcorrencia).ToString("dd/MM/yyyy");
            documento.OcorrenciaCobranca.DataVencimentoTitulo = (dataVencimento == DateTime.MinValue ? documento.DataVencimento : dataVencimento).ToString("dd/MM/yyyy");
            documento.OcorrenciaCobranca.OcorrenciaCodigo = "00";
            documento.OcorrenciaCobranca.ValorPago = valorPago;
            // Sum of the values in the returned discount list. A missing list gives zero.
            documento.OcorrenciaCobranca.ValorDesconto = cobranca.discounts?.Sum(x => x.value) ?? decimal.Zero;
            documento.OcorrenciaCobranca.ModalidadeId = (int)documento.ModalidadeDeBoleto;
            documento.OcorrenciaCobranca.NossoNumero = documento.NossoNumero;
            documento.OcorrenciaCobranca.NumeroControle = documento.NumeroControle;
            documento.OcorrenciaCobranca.LinkUrlPix = documento.LinkUrlPix;
            documento.OcorrenciaCobranca.QrCodePix = documento.QrCodePix;
            documento.OcorrenciaCobranca.TxIdPix = documento.TxIdPix;
            documento.OcorrenciaCobranca.ValorCredito = valorPago;
            documento.OcorrenciaCobranca.NumeroDocumento = documento.NumeroDocumento;
            documento.OcorrenciaCobranca.HistoricoDiario = "Liquidação Cobrança " + documento.NossoNumero;
        }

        /// <summary>
        /// 200 and 201 deserialize the cleaned body into T. 202 and 204 with an empty body, line
        /// breaks ignored, produce a new T through its parameterless constructor, so an empty
        /// success still matches the success case in the mappers. Every other status goes to the
        /// error model.
        /// </summary>
        private object ConverteRetornoEmResposta<T>(object retorno)
        {
            var resposta = (IRestResponse)retorno;
            switch ((int)resposta.StatusCode)
            {
                case (int)HttpStatusCode.OK:
                case (int)HttpStatusCode.Created:
                    return JsonConvert.DeserializeObject<T>(LimparConteudo(resposta));
                case (int)HttpStatusCode.Accepted:
                case (int)HttpStatusCode.NoContent:
                    var conteudo = LimparConteudo(resposta);
                    return string.IsNullOrWhiteSpace(conteudo?.RemovaQuebraDeLinha())
                        ? Activator.CreateInstance(typeof(T))
                        : JsonConvert.DeserializeObject<T>(conteudo);
                default:
                    return ObterRetornoErro(resposta);
            }
        }

        /// <summary>
        /// A JSON object body becomes the error model. Arrays, invalid JSON or empty bodies fall
        /// back to the numeric HTTP code with the raw text: a 500 with body "Internal error" gives
        /// code "500", message "Internal error". An empty body uses the transport error message or
        /// the status description.
        /// </summary>
        private static ErroBtgV20 ObterRetornoErro(IRestResponse resposta)
        {
            var conteudo = LimparConteudo(resposta);

            if (!string.IsNullOrWhiteSpace(conteudo))
            {
                try
                {
                    var jsonDeserializado = JToken.Parse(conteudo);
                    if (jsonDeserializado.Type == JTokenType.Object)
                        return jsonDeserializado.ToObject<ErroBtgV20>();
                }
                catch (JsonReaderException)
                {
                    // Se não for um JSON válido, exibe mensagem padrão com o conteúdo original
                }
            }

            return new ErroBtgV20
            {
                code = ((int)resposta.StatusCode).ToString(),
                message = string.IsNullOrWhiteSpace(conteudo) ? resposta.ErrorMessage ?? resposta.StatusDescription : conteudo
            };
        }

        /// <summary>
        /// Strips surrounding quotes, escaped and real line breaks and every backslash. A body sent
        /// as a quoted JSON string, "{\"a\":1}", becomes {"a":1}.
        /// </summary>
        private static string LimparConteudo(IRestResponse resposta)
        {
            return resposta.Content.TrimStart('"').TrimEnd('"').Replace("\\n", "").Replace("\n", "").Replace("\\", "");
        }

        /// <summary>
        /// On 401 it forces the token to count as expired by setting ValidadeToken to MinValue,
        /// fetches a new one and restores the collections connection settings, which the token call
        /// replaced, before resending recursively. A token error is appended to the document and
        /// the last 401 is returned.
        /// </summary>
        private IRestResponse Executar(Method metodo, DocumentoCobranca documento, object corpo, string rota)
        {
            var resposta = (IRestResponse)ComunicadorWebService.ExecutarRequisicao(metodo, corpo, rota);

            if (resposta.StatusCode != HttpStatusCode.Unauthorized)
                return resposta;

            _numeroTentativa++;
            if (_numeroTentativa >= MaximoTentativasToken)
                return resposta;

            RegistroOnlineCobranca.ValidadeToken = DateTime.MinValue;
            var erroTokenOuCredenciamento = ObterEPreencherTokenSeNecessario();

            if (!string.IsNullOrWhiteSpace(erroTokenOuCredenciamento))
            {
                documento.ErrosRegistro.Add(erroTokenOuCredenciamento);
                return resposta;
            }

            PreencherDadosParaComunicacao();
            return Executar(metodo, documento, corpo, rota);
        }

        private static string FormatarData(DateTime data)
        {
            // Invariant culture keeps the digits and separators independent of the machine's
            // locale.
            return data.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The registration answer is already written to each document by
        /// PreencherDadosDaRespostaRegistro, so the shared object is returned as is.
        /// </summary>
        protected override IRegistroOnlineCobranca ConverterRespostaRegistro(object respostaDoWebService)
        {
            // A resposta da criação é tratada no método de registro.
            return RegistroOnlineCobranca;
        }

        protected override object TestarComunicacaoComunicacao()
        {
            // Forcing expiry makes the test always request a real token instead of trusting a
            // cached one. It returns either the success text or the token error.
            RegistroOnlineCobranca.ValidadeToken = DateTime.MinValue;
            var erroTokenOuCredenciamento = ObterEPreencherTokenSeNecessario();
            return string.IsNullOrWhiteSpace(erroTokenOuCredenciamento)
                ? "Teste de comunicação com realizado com sucesso!"
                : erroTokenOuCredenciamento;
        }
    }
}

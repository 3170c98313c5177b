/*
 * Registers boletos through a bank's online REST API and sends due-date changes and write-off
 * requests for them, building one JSON body per DocumentoCobranca and writing the bank's reply
 * back onto that same document. ProcessarNoWebService picks the flow from ProcessoWebService,
 * first ensures a token through ObterEPreencherTokenSeNecessario, then for each document builds
 * the body, loads connection settings into the shared ComunicadorWebService and sends the request.
 * Replies are classified by HTTP status in ConverteRetornoEmResposta, and a token rejection
 * triggers one token refresh and resend, guarded by the _reenvioPorToken field. The token and its
 * expiry are kept on RegistroOnlineCobranca, so they are reused across documents and calls until
 * they lapse. The token request and the data requests use one communicator with different base
 * URIs, so connection settings must be reloaded before every data request.
 */
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoItau.ApiV20.Retornos;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using RestSharp;
using RestSharp.Deserializers;
using SimpleJson;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoItau.ApiV20
{
    public class RemessaRegistroBoletoItauV2 : BaseRegistroOnlineCobranca, IVisualizacaoDeJsonCobranca
    {
        /// <summary>
        /// Set only while a request is being resent after a token rejection. The response handlers
        /// check it so that a second 401 or 421 on the resend is recorded as an error instead of
        /// starting another refresh, which bounds the recursion to one extra call per document.
        /// </summary>
        private bool _reenvioPorToken;

        /// <summary>
        /// Maps two-character species codes to descriptions. ObterEspecieTitulo sends only the key
        /// as codigo_especie, and any TipoDocumento not found here falls back to "99". Keys must
        /// stay exactly two characters because the lookup is an exact string match.
        /// </summary>
        private readonly Dictionary<string, string> _listaEspecieTitulo = new Dictionary<string, string>()
        {
            {"01","DM Duplicata Mercantil                                                           "},
            {"02","NP Nota Promissoria                                                              "},
            {"03","NS Nota de Seguro                                                                "},
            {"04","ME Mensalidade Escolar                                                           "},
            {"05","RC Recibo                                                                        "},
            {"06","CT Contrato                                                                      "},
            {"07","Cosseguros                                                                       "},
            {"08","DS Duplicata de Serviço                                                          "},
            {"09","LC Letra de Câmbio                                                               "},
            {"13","Nota de débitos                                                                  "},
            {"15","DD Documento de Dívida                                                           "},
            {"16","EC Encargos condominiais                                                         "},
            {"17","Prestação de Serviços                                                            "},
            {"18","BDP Boleto proposta                                                              "},
            {"88","CBI Cedula de credito Bancario por Indicacao                                     "},
            {"89","CC Contrato de Cambio                                                            "},
            {"90","CCB Cedula de Credito Bancario                                                   "},
            {"91","CD Confissao de Divida apenas para falencia uma declaracao do devedor            "},
            {"92","CH Cheque"},
            {"93","CM Contrato de Mutuo                                                             "},
            {"94","CPS Conta de Prestacao de Servicos de prof. liberal ou declaracao do profissional"},
            {"95","DMI Duplicata de venda Mercantil por Indicacao                                   "},
            {"96","DSI Duplicata de prestacao de Servicos por Indicacao de comprovante              "},
            {"97","RA Recibo de Aluguel para pessoa juridica (contrato aluguel e recibo)            "},
            {"98","TA Termo de Acordo - Ex. acao trabalhista \t                                   "},
            {"99","Diversos\t                                                                       "}
        };

        /// <summary>
        /// Installs the communicator and API objects this class works through;
        /// ComunicadorWebService is later cast to IProcessoOnlineComunicador, so the object set
        /// here must implement it.
        /// </summary>
        public RemessaRegistroBoletoItauV2()
        {
            ComunicadorWebService = new RegistroBoletoOnlineItauComunicadorV20();
            RegistroOnlineCobrancaApi = new RegistroBoletoOnlineItauApiV20();
        }

        /// <summary>
        /// Builds the same body that ProcessarNoWebService would send for the current process,
        /// without sending anything, so the JSON can be shown beforehand. Registration gets the
        /// full boleto body; due-date change and write-off get the small alteration body. Any other
        /// process throws the error built by VisualizacaoDeJson.
        /// </summary>
        public object ObterCorpoParaVisualizacao(DocumentoCobranca documento)
        {
            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.RegistroBoleto:
                    return ObterJsonCorpoApi(documento);
                case EnumTipoProcessoWebService.AlteracaoCobrancaVencimento:
                case EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca:
                    return ObterJsonCorpoApiAlteracao(documento);
                default:
                    throw VisualizacaoDeJson.ErroDeProcessoSemVisualizacao(ProcessoWebService, RegistroOnlineCobranca.CodigoApi);
            }
        }

        /// <summary>
        /// Runs the current process over every document in RegistroOnlineCobranca and returns that
        /// same list, with each document's status, errors and sent and received JSON filled in
        /// place. Exceptions from building a body or sending a request are not caught here, so one
        /// failing document stops the loop for the rest.
        /// </summary>
        protected internal override object ProcessarNoWebService()
        {
            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.RegistroBoleto:
                {
                    // Fetched once before the loop so all documents share one token; a document
                    // whose request is rejected for the token refreshes it again in
                    // PreencherDadosDaResposta.
                    var erroToken = ObterEPreencherTokenSeNecessario();

                    if (!string.IsNullOrEmpty(erroToken))
                    {
                        // When no token can be obtained, nothing is sent and the same error text
                        // is appended to every document, so each one reports why it was not
                        // registered.
                        RegistroOnlineCobranca.DocumentosDeCobranca.ForEach(d => d.ErrosRegistro.Add(erroToken));

                        return RegistroOnlineCobranca.DocumentosDeCobranca;
                    }

                    var documentosCobranca = RegistroOnlineCobranca.DocumentosDeCobranca;

                    foreach (var documentoCobranca in documentosCobranca)
                    {
                        var objCorpo = ObterJsonCorpoApi(documentoCobranca);

                        // Must run after the token call and before the request: the token call
                        // points WsBaseUri at the token URI, and this call switches it back to the
                        // registration URI and copies in the current token.
                        PreencherDadosParaComunicacao(documentoCobranca);

                        RegistrarBoleto(objCorpo, documentoCobranca);
                    }

                    return documentosCobranca;
                }

                case EnumTipoProcessoWebService.AlteracaoCobrancaVencimento:
                case EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca:
                {
                    var erroTokenAlteracao = ObterEPreencherTokenSeNecessario();

                    if (!string.IsNullOrEmpty(erroTokenAlteracao))
                    {
                        RegistroOnlineCobranca.DocumentosDeCobranca.ForEach(d => d.ErrosRegistro.Add(erroTokenAlteracao));

                        return RegistroOnlineCobranca.DocumentosDeCobranca;
                    }

                    // Same flow as registration, but with the alteration body and the PATCH routes
                    // chosen in AlteracaoBoleto.
                    var documentosCobranca = RegistroOnlineCobranca.DocumentosDeCobranca;

                    foreach (var documentoCobranca in documentosCobranca)
                    {
                        var objCorpo = ObterJsonCorpoApiAlteracao(documentoCobranca);

                        PreencherDadosParaComunicacao(documentoCobranca);

                        AlteracaoBoleto(objCorpo, documentoCobranca);
                    }

                    return documentosCobranca;
                }

                default:
                    // Any other process is rejected before a token is requested.
                    throw new Exception($"Erro: [{ProcessoWebService.GetDescription()}] não implementada para esse banco!");
            }
        }

        /// <summary>
        /// Sends one alteration request for a registered boleto. The route is built from the
        /// boleto's client title number plus a suffix, e.g. "/{number}/baixa" for a write-off and
        /// "/{number}/data_vencimento" for a due-date change, both with PATCH; the POST default and
        /// empty suffix remain only for a process with no case here, which
        /// ObterJsonCorpoApiAlteracao has already rejected.
        /// </summary>
        private void AlteracaoBoleto(object objCorpo, DocumentoCobranca documentoCobranca)
        {
            var rotaWs = "";
            var method = Method.POST;

            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca:
                    rotaWs = "/baixa";
                    method = Method.PATCH;
                    break;
                case EnumTipoProcessoWebService.AlteracaoCobrancaVencimento:
                    rotaWs = "/data_vencimento";
                    method = Method.PATCH;
                    break;
            }

            var uri = $"/{ObterNumeroTituloCliente(documentoCobranca)}{rotaWs}";

            var retorno = ((IProcessoOnlineComunicador) ComunicadorWebService).ExecutarRequisicao(method, objCorpo, uri);
            // A null response or null Content is stored as an empty string, so JsonRetornoApi is
            // never left null by this call.
            var jsonRetorno = ((IRestResponse) retorno)?.Content ?? string.Empty;

            documentoCobranca.JsonRetornoApi = jsonRetorno;

            PreencherDadosDaRespostaAlteracao(objCorpo, documentoCobranca, retorno);
        }

        /// <summary>
        /// Applies the reply to an alteration request. On success it sets Cancelado for a write-off
        /// or Confirmado for a due-date change and appends a timestamped note to ErrosRegistro,
        /// which serves as the document's processing log. On an API error it only appends messages
        /// and leaves StatusRegistro unchanged, unlike registration, which marks the document
        /// Rejeitado.
        /// </summary>
        private void PreencherDadosDaRespostaAlteracao(object objCorpo, DocumentoCobranca documentoCobranca, object retorno)
        {
            var respostaPadrao = ConverteRetornoEmResposta(retorno);

            switch (respostaPadrao)
            {
                case RetornoSucessoItauApiV20 dadosSucesso:
                    switch (ProcessoWebService)
                    {
                        case EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca:
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Cancelado;
                            documentoCobranca.ErrosRegistro.Add($"Cobrança baixada/cancelada no Banco em [{DateTime.Now:HH:mm:ss}] pelo processo {ProcessoWebService.GetDescription()} Online por API");
                            break;
                        case EnumTipoProcessoWebService.AlteracaoCobrancaVencimento:
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Confirmado;
                            documentoCobranca.ErrosRegistro.Add($"Cobrança alterada no Banco em [{DateTime.Now:HH:mm:ss}] pelo processo {ProcessoWebService.GetDescription()} Online por API");
                            // Only the due-date change stores the sent body on success; the
                            // write-off body is an empty object.
                            documentoCobranca.JsonEnviadoNaApi = objCorpo.ToString();
                            break;
                        default:
                            throw ExcessaoSeNecessarioParaProcessoNaoConfiguradoParaAlteracao();
                    }

                    break;
                case RetornoErroItauApiV20 erroItau:
                {
                    // The retry is allowed only on a token rejection (401 or 421) and only when
                    // this call is not already a resend.
                    if (erroItau.ErroToken && !_reenvioPorToken)
                    {
                        // A 401 or 421 reply drops the cached token, fetches a new one and sends
                        // the request once more. A second token rejection is recorded as an error.
                        RegistroOnlineCobranca.Token = null;
                        var erroToken = ObterEPreencherTokenSeNecessario();

                        if (string.IsNullOrEmpty(erroToken))
                        {
                            // Reloads the communicator so the resend goes to the registration URI
                            // with the freshly stored token, since the token call just redirected
                            // WsBaseUri.
                            PreencherDadosParaComunicacao(documentoCobranca);

                            // The flag is cleared in finally so the next document may retry too,
                            // even when the resend throws.
                            _reenvioPorToken = true;
                            try
                            {
                                AlteracaoBoleto(objCorpo, documentoCobranca);
                            }
                            finally
                            {
                                _reenvioPorToken = false;
                            }
                        }
                        else
                        {
                            documentoCobranca.ErrosRegistro.Add(erroToken);
                            documentoCobranca.JsonEnviadoNaApi = objCorpo.ToString();
                        }
                    }
                    else
                    {
                        // Each error is stored as "code-message", followed by one "field-message"
                        // entry per field error the API listed.
                        documentoCobranca.ErrosRegistro.Add(erroItau.codigo + "-" + erroItau.mensagem);
                        erroItau.campos?.ForEach(c =>
                        {
                            documentoCobranca.ErrosRegistro.Add(c.campo + "-" + c.mensagem);
                        });

                        documentoCobranca.JsonEnviadoNaApi = objCorpo.ToString();
                    }
                }
                    break;
                default:
                    documentoCobranca.ErrosRegistro.Add(respostaPadrao.ToString());
                    documentoCobranca.JsonEnviadoNaApi = objCorpo.ToString();
                    break;
            }
        }

        /// <summary>
        /// Builds the boleto identifier used in alteration routes: agency (4) + account without
        /// check digit (7) + check digit + wallet (3) + nosso número (8). Each part is left-padded
        /// with zeros and cut to its width, so for agency "0123-4", account "12345-6", wallet "9"
        /// and nosso número "1234" the result is "0123" + "00123456" + "009" + "00001234". The
        /// check digit is not padded or cut, so the total length depends on it.
        /// </summary>
        private string ObterNumeroTituloCliente(DocumentoCobranca documentoCobranca)
        {
            var carteira = documentoCobranca.Carteira.PadLeft(3, '0').Substring(0, 3);
            // A null NossoNumero makes this null, and concatenation then contributes nothing for
            // it in the result.
            var nossoNumero = documentoCobranca.NossoNumero?.RemovaSimbolos().PadLeft(8, '0').Substring(0, 8);
            var numeroDaAgencia = documentoCobranca.ContaCorrenteCedente.NumeroDaAgencia.Split('-')[0].PadLeft(4, '0').Substring(0, 4);

            var numeroDaContaSemDigito = documentoCobranca.ContaCorrenteCedente.NumeroDaConta.Split('-')[0].PadLeft(7, '0').Substring(0, 7);
            var numeroDaConta = numeroDaContaSemDigito + ObterDigitoVerificadorContaBeneficiario(documentoCobranca);

            return (numeroDaAgencia + numeroDaConta + carteira + nossoNumero);
        }

        /// <summary>
        /// Builds the alteration body: a due-date change sends only data_vencimento in yyyy-MM-dd
        /// form, and a write-off sends an empty JSON object. Any other process throws, which also
        /// stops ProcessarNoWebService.
        /// </summary>
        private object ObterJsonCorpoApiAlteracao(DocumentoCobranca documentoCobranca)
        {
            var objCorpo = new JsonObject();

            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.AlteracaoCobrancaVencimento:
                    objCorpo.Add("data_vencimento", documentoCobranca.DataVencimento.ToString("yyyy-MM-dd"));

                    return objCorpo;

                case EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca:
                    return objCorpo;

                default:

                    throw ExcessaoSeNecessarioParaProcessoNaoConfiguradoParaAlteracao();
            }
        }

        /// <summary>
        /// Returns the exception instead of throwing it so callers can write "throw" at the call
        /// site inside switch branches.
        /// </summary>
        private Exception ExcessaoSeNecessarioParaProcessoNaoConfiguradoParaAlteracao()
        {
            return new Exception($"Processo [{ProcessoWebService.GetDescription()}] não implementado para alteraçao de cobrança nesse banco/Layout");
        }

        /// <summary>
        /// Tests connectivity only by obtaining a token. When a cached token is still valid no
        /// request is made at all and the success message is returned.
        /// </summary>
        protected override object TestarComunicacaoComunicacao()
        {
            var erroToken = ObterEPreencherTokenSeNecessario();

            return string.IsNullOrEmpty(erroToken) ? "Teste de comunicação realizado com sucesso!" : erroToken;
        }

        /// <summary>
        /// Sends one registration as a POST to the communicator's base URI with no extra route,
        /// stores the raw reply text on the document and hands the reply on for interpretation.
        /// </summary>
        private void RegistrarBoleto(object objCorpo, DocumentoCobranca documentoCobranca)
        {
            var retorno = ((IProcessoOnlineComunicador) ComunicadorWebService).ExecutarRequisicao(Method.POST, objCorpo, null);
            var jsonRetorno = ((IRestResponse) retorno)?.Content ?? string.Empty;
            documentoCobranca.JsonRetornoApi = jsonRetorno;

            PreencherDadosDaResposta(objCorpo, documentoCobranca, retorno);
        }

        /// <summary>
        /// Classifies a reply by HTTP status: 200 is deserialized into the success type, 204 yields
        /// an empty success object, 401 and 421 yield an error flagged as a token error, and every
        /// other status yields a plain error built by CriarRetornoErroApi. The listed 400 to 500
        /// codes behave the same as the default branch.
        /// </summary>
        private object ConverteRetornoEmResposta(object retorno)
        {
            var restResponse = (IRestResponse)retorno;

            switch ((int) restResponse.StatusCode)
            {
                case 200:
                {
                    var deserializador = new JsonDeserializer();
                    var registroAceito = deserializador.Deserialize<RetornoSucessoItauApiV20>(restResponse);

                    return registroAceito;
                }

                case 204:
                {
                    // A 204 carries no body, so the success object has no data; callers must cope
                    // with data being null.
                    return new RetornoSucessoItauApiV20();
                }

                case 401:
                case 421:
                {
                    var erroObj = CriarRetornoErroApi(restResponse);
                    erroObj.ErroToken = true;

                    return erroObj;
                }

                case 400:
                case 403:
                case 422:
                case 423:
                case 500:
                {
                    return CriarRetornoErroApi(restResponse);
                }

                default:
                    return CriarRetornoErroApi(restResponse);
            }
        }

        /// <summary>
        /// Applies the reply to a registration. Success marks the document Confirmado and copies
        /// back the digitable line, the bank-issued nosso número when the bank emits the boleto or
        /// generates the number, and the Pix data when present. An API error that is not a
        /// resolvable token rejection marks the document Rejeitado and appends the bank's messages.
        /// </summary>
        private void PreencherDadosDaResposta(object objCorpo, DocumentoCobranca documentoCobranca, object retorno)
        {
            var respostaPadrao = ConverteRetornoEmResposta(retorno);

            switch (respostaPadrao)
            {
                case RetornoSucessoItauApiV20 dadosSucesso:
                {
                    // On success the sent body is stored before the reply is read, so it is kept
                    // even if later fields are missing.
                    documentoCobranca.JsonEnviadoNaApi = objCorpo.ToString();

                    var data = dadosSucesso.data;

                    var nossoNumeroRegistro = string.Empty;

                    if (documentoCobranca.BancoEmiteBoleto || documentoCobranca.BancoGeraNossoNumero)
                    {
                        nossoNumeroRegistro = ObterNossoNumeroRegistro(data);
                    }

                    var dadosQrCode = data?.dados_qrcode;

                    var linhaDigitavelRegistro = ObterLinhaDigitavelRegistro(data);
                    // An empty or missing digitable line in the reply leaves the document's
                    // current one untouched; otherwise the reply's value is kept.
                    if (!string.IsNullOrEmpty(linhaDigitavelRegistro))
                    {
                        documentoCobranca.LinhaDigitavel = documentoCobranca.LinhaDigitavel != linhaDigitavelRegistro
                            ? linhaDigitavelRegistro
                            : documentoCobranca.LinhaDigitavel;
                    }

                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Confirmado;

                    // ObterNossoNumeroRegistro returns an empty string when the reply has no
                    // individual data, so this check keeps the document's own number in that case.
                    if (!string.IsNullOrEmpty(nossoNumeroRegistro) && (nossoNumeroRegistro != documentoCobranca.NossoNumero))
                    {
                        documentoCobranca.NossoNumero = nossoNumeroRegistro;
                    }

                    // Pix fields are filled only when the reply carries dados_qrcode; otherwise
                    // any previous values on the document stay as they were.
                    if (dadosQrCode != null)
                    {
                        documentoCobranca.TxIdPix = dadosQrCode.txid;
                        documentoCobranca.QrCodePix = dadosQrCode.emv;
                        documentoCobranca.LinkUrlPix = dadosQrCode.location;
                    }
                }
                    break;
                case RetornoErroItauApiV20 erroItau:
                {
                    // Same single-retry token handling as in PreencherDadosDaResposta for
                    // alterations, resending through RegistrarBoleto.
                    if (erroItau.ErroToken && !_reenvioPorToken)
                    {
                        RegistroOnlineCobranca.Token = null;
                        var erroToken = ObterEPreencherTokenSeNecessario();

                        if (string.IsNullOrEmpty(erroToken))
                        {
                            PreencherDadosParaComunicacao(documentoCobranca);

                            _reenvioPorToken = true;
                            try
                            {
                                RegistrarBoleto(objCorpo, documentoCobranca);
                            }
                            finally
                            {
                                _reenvioPorToken = false;
                            }
                        }
                        else
                        {
                            documentoCobranca.ErrosRegistro.Add(erroToken);
                            documentoCobranca.JsonEnviadoNaApi = objCorpo.ToString();
                        }
                    }
                    else
                    {
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Rejeitado;
                        documentoCobranca.ErrosRegistro.Add(erroItau.codigo + "-" + erroItau.mensagem);
                        erroItau.campos?.ForEach(c =>
                        {
                            documentoCobranca.ErrosRegistro.Add(c.campo + "-" + c.mensagem);
                        });

                        documentoCobranca.JsonEnviadoNaApi = objCorpo.ToString();
                    }
                }
                    break;
                default:
                    documentoCobranca.ErrosRegistro.Add(respostaPadrao.ToString());
                    documentoCobranca.JsonEnviadoNaApi = objCorpo.ToString();
                    break;
            }
        }

        /// <summary>
        /// Reads the digitable line from the first individual boleto entry of the reply; returns
        /// null when the reply, its boleto data or that list is missing or empty.
        /// </summary>
        private string ObterLinhaDigitavelRegistro(RetornoSucessoItauApiV20 dadosSucesso)
        {
            var dadoIndividualBoleto = ObterDadoIndividualBoleto(dadosSucesso);

            return dadoIndividualBoleto?.numero_linha_digitavel;
        }

        /// <summary>
        /// Only the first entry is used because the request body always sends exactly one
        /// individual boleto.
        /// </summary>
        private static RetornoSucessoDadoIndividualBoletoItauApiV20 ObterDadoIndividualBoleto(RetornoSucessoItauApiV20 dadosSucesso)
        {
            return dadosSucesso?.dado_boleto?.dados_individuais_boleto?.FirstOrDefault();
        }

        /// <summary>
        /// Joins the number and its check digit as text, e.g. "12345678" and "9" give "123456789".
        /// When both are missing the concatenation of two nulls yields an empty string, not null.
        /// </summary>
        private string ObterNossoNumeroRegistro(RetornoSucessoItauApiV20 dadosSucesso)
        {
            var dadoIndividualBoleto = ObterDadoIndividualBoleto(dadosSucesso);

            var numeroNossoNumero = dadoIndividualBoleto?.numero_nosso_numero;
            var dac = dadoIndividualBoleto?.dac_titulo;

            numeroNossoNumero += dac;

            return numeroNossoNumero;
        }

        /// <summary>
        /// Copies the registration URI, current token, the three authentication keys, certificate
        /// and environment into the shared communicator, and sets Identificador to the payee's
        /// CNPJ/CPF left-padded with zeros to 14 digits. Certificado must hold an X509Certificate2,
        /// or the cast throws.
        /// </summary>
        private void PreencherDadosParaComunicacao(DocumentoCobranca documentoCobranca)
        {
            ComunicadorWebService.Token = RegistroOnlineCobranca.Token;
            ComunicadorWebService.WsBaseUri = RegistroOnlineCobranca.WsUriRegistro;
            ComunicadorWebService.ChaveAutenticacao1 = RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = RegistroOnlineCobranca.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = RegistroOnlineCobranca.ChaveAutenticacao3;
            ComunicadorWebService.Identificador = documentoCobranca.Cedente.CnpjCpf.RemovaSimbolos().PadLeft(14, '0');
            ComunicadorWebService.Certificado = (System.Security.Cryptography.X509Certificates.X509Certificate2) RegistroOnlineCobranca.Certificado;
            ComunicadorWebService.TipoDeAmbiente = RegistroOnlineCobranca.TipoDeAmbiente;
        }

        /// <summary>
        /// Returns null when a token is usable and error text otherwise. A stored non-empty token
        /// whose ValidadeToken is still in the future is reused with no request; otherwise the
        /// communicator is pointed at the token URI and a new token is requested.
        /// </summary>
        private string ObterEPreencherTokenSeNecessario()
        {
            if (!string.IsNullOrEmpty(RegistroOnlineCobranca.Token) && RegistroOnlineCobranca.ValidadeToken > DateTime.Now) return null;

            ComunicadorWebService.WsBaseUri = RegistroOnlineCobranca.WsUriToken;
            ComunicadorWebService.ChaveAutenticacao1 = RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = RegistroOnlineCobranca.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = RegistroOnlineCobranca.ChaveAutenticacao3;
            ComunicadorWebService.Certificado = (System.Security.Cryptography.X509Certificates.X509Certificate2)RegistroOnlineCobranca.Certificado;
            ComunicadorWebService.TipoDeAmbiente = RegistroOnlineCobranca.TipoDeAmbiente;

            var retorno = ((IProcessoOnlineComunicador) ComunicadorWebService).ObterToken(null);

            var tipoRetorno = retorno.GetType();

            // The type check is exact, so any other object returned by ObterToken is treated as an
            // error and reported through its ToString text.
            if (tipoRetorno != typeof(TokenItauApi))
            {
                return retorno.ToString();
            }

            var tokenItau = (TokenItauApi)retorno;
            // Stored as "<token_type> <access_token>", e.g. "Bearer abc", ready for use in the
            // authorization header, with an expiry of now plus expires_in seconds; 300 gives a
            // token valid for five minutes.
            RegistroOnlineCobranca.Token = tokenItau.token_type + " " + tokenItau.access_token;
            RegistroOnlineCobranca.ValidadeToken = DateTime.Now.AddSeconds(tokenItau.expires_in);

            return null;
        }

        /// <summary>
        /// Builds the full registration body as {"data": {...}}, with the process step, channel,
        /// payee and boleto details inside. The step is "validacao" when the environment is Teste
        /// and "efetivacao" for any other environment.
        /// </summary>
        private object ObterJsonCorpoApi(DocumentoCobranca documentoCobranca)
        {
            var channel = "API";
            var objCorpo = new JsonObject();

            var ambiente = RegistroOnlineCobranca.TipoDeAmbiente == EnumTipoAmbienteProcessoApi.Teste ? "validacao" : "efetivacao";

            objCorpo.Add("etapa_processo_boleto", ambiente);
            objCorpo.Add("codigo_canal_operacao", channel);

            PreencherBeneficiario(documentoCobranca, objCorpo);

            PreencherDadosBoleto(documentoCobranca, objCorpo);

            var objBoleto = new JsonObject()
            {
                {"data", objCorpo}
            };

            return objBoleto;
        }

        /// <summary>
        /// Fills dado_boleto in a fixed order: type, wallet, amounts and species, abatement, issue
        /// date, payer, the single individual boleto, fine, interest, divergent payment, protest,
        /// negativação, due type, discounts and free text. Optional blocks (interest, protest,
        /// negativação, discounts) add nothing when their source data is absent.
        /// </summary>
        private void PreencherDadosBoleto(DocumentoCobranca documentoCobranca, JsonObject objCorpo)
        {
            var objDadoBoleto = new JsonObject();
            var tipoBoleto = "a vista";
            var descricaoInstrumentoDeCobranca = "boleto";
            var tipoVencimentoBoleto = "3";

            objDadoBoleto.Add("descricao_instrumento_cobranca", descricaoInstrumentoDeCobranca);
            objDadoBoleto.Add("tipo_boleto", tipoBoleto);
            // Only padded here, not cut to three characters as in ObterNumeroTituloCliente, so a
            // longer wallet is sent as is.
            objDadoBoleto.Add("codigo_carteira", documentoCobranca.Carteira.PadLeft(3, '0'));
            objDadoBoleto.Add("valor_total_titulo", FormatarValor(documentoCobranca.ValorDocumento, 17));
            objDadoBoleto.Add("codigo_especie", ObterEspecieTitulo(documentoCobranca));

            PreencherAbatimento(documentoCobranca, objDadoBoleto);

            objDadoBoleto.Add("data_emissao", documentoCobranca.DataDocumento.ToString("yyyy-MM-dd"));
            objDadoBoleto.Add("indicador_pagamento_parcial", false);

            PreencherDadosPagador(documentoCobranca, objDadoBoleto);

            PreencherDadoIndividualBoleto(documentoCobranca, objDadoBoleto);

            PreencherInstrucaoMulta(objDadoBoleto, documentoCobranca);

            PreencherInstrucaoJuros(objDadoBoleto, documentoCobranca);

            PreencherRecebimentoDivergente(objDadoBoleto);

            PreencherProtesto(documentoCobranca, objDadoBoleto);
            
            PreencherNegativacao(documentoCobranca, objDadoBoleto);

            objDadoBoleto.Add("codigo_tipo_vencimento", tipoVencimentoBoleto);

            PreencherDescontos(objDadoBoleto, documentoCobranca);

            objDadoBoleto.Add("desconto_expresso", false);
            objDadoBoleto.Add("texto_uso_beneficiario", documentoCobranca.NumeroControle);

            objCorpo.Add("dado_boleto", objDadoBoleto);
        }

        /// <summary>
        /// Formats a value with the "N" format and the given number of decimals, which uses the
        /// current culture's group and decimal separators, then applies RemovaSimbolos and
        /// left-pads with zeros to tamanhoCampo. Amounts use 17 characters with 2 decimals and
        /// percentages 12 characters with 5 decimals.
        /// </summary>
        private string FormatarValor(decimal valor, int tamanhoCampo, int casasDecimais = 2)
        {
            var formatoMoedaComCasaDecimal = $"N{casasDecimais}";

            return valor.ToString(formatoMoedaComCasaDecimal).RemovaSimbolos().PadLeft(tamanhoCampo, '0');
        }

        private void PreencherAcoesPermitidas(JsonObject objDadoBoleto)
        {
            var objAcoesPermitidas = new JsonObject
            {
                {"emitir_segunda_via", false},
                {"comandar_instrucao_alterar_dados_cobranca", false}
            };

            objDadoBoleto.Add("acoes_permitidas", objAcoesPermitidas);
        }

        private void PreencherInstrucoesCobranca(DocumentoCobranca documentoCobranca, JsonObject objDadoBoleto)
        {
            var objListaInstrucaoCobranca = new JsonArray();

            objDadoBoleto.Add("instrucao_cobranca", objListaInstrucaoCobranca);
        }

        /// <summary>
        /// Adds lista_mensagem_cobranca only when the document has messages whose destination is
        /// BoletoERemessa; each one is sent with HTML tags and accents removed. With no such
        /// messages the key is left out entirely.
        /// </summary>
        private void PreencherMensagens(JsonObject objDadoIndividualBoleto, DocumentoCobranca documentoCobranca)
        {
            var listaMensagens = documentoCobranca.Mensagens.Where(m => m.DestinoEnum == DestinoMensagenEnum.BoletoERemessa).ToList();

            if (!listaMensagens.Any()) return;

            var objListaMensagem = new JsonArray();

            listaMensagens.ForEach(m =>
            {
                var descricaoSemAcentos = m.Descricao.RemoverTagHtml().RemoverAcentos();

                var objMensagem = new JsonObject
                {
                    {"mensagem", descricaoSemAcentos}
                };

                objListaMensagem.Add(objMensagem);
            });

            objDadoIndividualBoleto.Add("lista_mensagem_cobranca", objListaMensagem);
        }

        /// <summary>
        /// Builds the one-element dados_individuais_boleto array. The nosso número is sent only
        /// when neither the bank emits the boleto nor generates the number; otherwise an empty
        /// string is sent so the bank fills it.
        /// </summary>
        private void PreencherDadoIndividualBoleto(DocumentoCobranca documentoCobranca, JsonObject objDadoBoleto)
        {
            var listaObjetoDadoIndividualBoleto = new JsonArray();
            var objDadoIndividualBoleto = new JsonObject();
            var nosso = string.Empty;

            if (!documentoCobranca.BancoEmiteBoleto && !documentoCobranca.BancoGeraNossoNumero)
            {
                // Drops the last character of the RemovaSimbolos result, so a result of
                // "123456789" sends "12345678". A null NossoNumero short-circuits to null, while
                // one that leaves no characters after RemovaSimbolos makes Substring throw.
                nosso = documentoCobranca.NossoNumero?.RemovaSimbolos().Substring(0, documentoCobranca.NossoNumero.RemovaSimbolos().Length - 1);
            }

            objDadoIndividualBoleto.Add("numero_nosso_numero", nosso);
            objDadoIndividualBoleto.Add("data_vencimento", documentoCobranca.DataVencimento.ToString("yyyy-MM-dd"));
            objDadoIndividualBoleto.Add("valor_titulo", FormatarValor(documentoCobranca.ValorDocumento, 17));
            objDadoIndividualBoleto.Add("texto_uso_beneficiario", documentoCobranca.NumeroControle);
            objDadoIndividualBoleto.Add("texto_seu_numero", documentoCobranca.NumeroDocumento.RemovaSimbolos().MaxLength(11));

            // A payment limit is added only for a positive DiaLimitePagamento, counted from the
            // due date, so 10 gives the due date plus ten days.
            if (documentoCobranca.DiaLimitePagamento > 0)
            {
                objDadoIndividualBoleto.Add("data_limite_pagamento", documentoCobranca.DataVencimento.AddDays((double) documentoCobranca.DiaLimitePagamento).ToString("yyyy-MM-dd"));
            }

            PreencherMensagens(objDadoIndividualBoleto, documentoCobranca);

            listaObjetoDadoIndividualBoleto.Add(objDadoIndividualBoleto);

            objDadoBoleto.Add("dados_individuais_boleto", listaObjetoDadoIndividualBoleto);
        }

        /// <summary>
        /// The abatement is always sent, so a zero ValorAbatimento goes out as a zero-filled
        /// 17-character field.
        /// </summary>
        private void PreencherAbatimento(DocumentoCobranca documentoCobranca, JsonObject objDadoBoleto)
        {
            objDadoBoleto.Add("valor_abatimento", FormatarValor(documentoCobranca.ValorAbatimento, 17));
        }

        private static void PreencherRecebimentoDivergente(JsonObject objCorpo)
        {
            var objRecebimentoDivergente = new JsonObject
            {
                {"codigo_tipo_autorizacao", "03"}
            };

            objCorpo.Add("recebimento_divergente", objRecebimentoDivergente);
        }

        /// <summary>
        /// Collects discount messages addressed to BoletoERemessa or Remessa and adds one
        /// date/value entry per message. The discount type code comes from the first message only,
        /// padded to two digits, so later messages with another type still share it. With no
        /// discount messages the desconto key is omitted.
        /// </summary>
        private void PreencherDescontos(JsonObject objDadoBoleto, DocumentoCobranca documentoCobranca)
        {
            var listaOrigens = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            var listaMensagensDescontos = documentoCobranca.Mensagens.Where(x => listaOrigens.Contains(x.DestinoEnum) && x.TipoEnum == TipoMensagemEnum.Desconto).ToList();
            var objListaDescontos = new JsonArray();

            if (!listaMensagensDescontos.Any()) return;

            var primeiraMensagemDesconto = listaMensagensDescontos.FirstOrDefault();

            var objDesconto = new JsonObject
            {
                { "codigo_tipo_desconto", primeiraMensagemDesconto?.CodigoInstrucao.PadLeft(2, '0') }
            };

            foreach (var mensagemDesconto in listaMensagensDescontos)
            {
                JsonObject objCorpoDesconto = new JsonObject
                {
                    {"data_desconto", mensagemDesconto.Data.ToString("yyyy-MM-dd")},
                    {"valor_desconto", FormatarValor(mensagemDesconto.Valor, 17)}
                };

                objListaDescontos.Add(objCorpoDesconto);
            }

            objDesconto.Add("descontos", objListaDescontos);
            objDadoBoleto.Add("desconto", objDesconto);
        }

        /// <summary>
        /// Always adds a multa block. With a Multa message, a fixed-value code sends valor_multa as
        /// a 17-character amount and any other code sends percentual_multa with 5 decimals, along
        /// with the code as two digits and the fine date. Without one, only codigo_tipo_multa "03"
        /// is sent.
        /// </summary>
        private void PreencherInstrucaoMulta(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            var mensagemMulta = documentoCobranca.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa);
            var msgMulta = new JsonObject();

            if (mensagemMulta != null)
            {
                // CodigoInstrucao is converted with To<int>, so the code sent is the numeric value
                // reformatted as two digits, e.g. "2" becomes "02".
                var codigoInstrucao = mensagemMulta.CodigoInstrucao.To<int>();
                var isValorFixo = codigoInstrucao == TipoMultaEnum.ValorFixo.To<int>();
                var valorInstrucao = isValorFixo ? FormatarValor(mensagemMulta.Valor, 17) : FormatarValor(mensagemMulta.Percentual, 12, 5);
                var campoConfigurado = isValorFixo ? "valor_multa" : "percentual_multa";

                msgMulta.Add("codigo_tipo_multa", codigoInstrucao.ToString("00"));
                msgMulta.Add("data_multa", mensagemMulta.Data.ToString("yyyy-MM-dd"));
                msgMulta.Add(campoConfigurado, valorInstrucao);
            }
            else
            {
                msgMulta.Add("codigo_tipo_multa", "03");
            }

            objCorpo.Add("multa", msgMulta);
        }

        /// <summary>
        /// Adds juros only when a Juros message exists. A ValorPorDia code sends type "93" with
        /// valor_juros as a 17-character amount; any other code sends type "90" with
        /// percentual_juros at 5 decimals; both include the interest start date.
        /// </summary>
        private void PreencherInstrucaoJuros(JsonObject objDadoBoleto, DocumentoCobranca documentoCobranca)
        {
            var mensagemJuros = documentoCobranca.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros);
            var msgJuros = new JsonObject();

            if (mensagemJuros == null) return;

            var codigoInstrucao = mensagemJuros.CodigoInstrucao.To<int>();
            var codigoTipoJuros = codigoInstrucao == TipoJurosPorAtrasoEnum.ValorPorDia.To<int>() ? "93" : "90";
            var valorInstrucao = codigoInstrucao == TipoJurosPorAtrasoEnum.ValorPorDia.To<int>() ? FormatarValor(mensagemJuros.Valor, 17) : FormatarValor(mensagemJuros.Percentual, 12, 5);
            var campoConfigurado = codigoInstrucao == TipoJurosPorAtrasoEnum.ValorPorDia.To<int>() ? "valor_juros" : "percentual_juros";

            msgJuros.Add("codigo_tipo_juros", codigoTipoJuros);
            msgJuros.Add(campoConfigurado, valorInstrucao);
            msgJuros.Add("data_juros", mensagemJuros.Data.ToString("yyyy-MM-dd"));

            objDadoBoleto.Add("juros", msgJuros);
        }

        /// <summary>
        /// Adds protesto only when a Protesto message exists, using its DiasAplicar as the day
        /// count; the first such message wins.
        /// </summary>
        private static void PreencherProtesto(DocumentoCobranca documentoCobranca, JsonObject objDadoBoleto)
        {
            var mensagemProtesto = documentoCobranca.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto);
            var objProtesto = new JsonObject();

            if (mensagemProtesto == null) return;

            objProtesto.Add("protesto", true);
            objProtesto.Add("quantidade_dias_protesto", mensagemProtesto.DiasAplicar);

            objDadoBoleto.Add("protesto", objProtesto);
        }

        /// <summary>
        /// Adds negativação only when ProtestoNegativacao is Negativar, with the fixed code 2 and
        /// DiasProtesto as the day count.
        /// </summary>
        private static void PreencherNegativacao(DocumentoCobranca documentoCobranca, JsonObject objDadoBoleto)
        {
            var objNegativacao = new JsonObject();

            if (documentoCobranca.ProtestoNegativacao != TipoProtestoNegativacaoEnum.Negativar) return;
            var codigoTipoNegativacao = 2;

            objNegativacao.Add("negativacao", codigoTipoNegativacao);
            objNegativacao.Add("quantidade_dias_negativacao", documentoCobranca.DiasProtesto);

            objDadoBoleto.Add("negativacao", objNegativacao);
        }

        /// <summary>
        /// The payee is identified only by id_beneficiario from ObterIdBeneficiario.
        /// </summary>
        private static void PreencherBeneficiario(DocumentoCobranca documentoCobranca, JsonObject objCorpo)
        {
            var objBeneficiario = new JsonObject();

            var idBeneficiario = ObterIdBeneficiario(documentoCobranca);

            objBeneficiario.Add("id_beneficiario", idBeneficiario);

            objCorpo.Add("beneficiario", objBeneficiario);
        }

        private string ObterId()
        {
            return Guid.NewGuid().ToString().RemovaSimbolos().EmMaiusculo();
        }

        /// <summary>
        /// Builds the payer block. A Cpf payer gets type "F" and an 11-digit CPF field; every other
        /// inscription type gets "J" and a 14-digit CNPJ field, but nome_fantasia is added only
        /// when the type is exactly Cnpj. Names, district, city and state are uppercased, passed
        /// through RemovaSimbolos and limited with MaxLength to 50, 15, 20 and 2 characters.
        /// </summary>
        private void PreencherDadosPagador(DocumentoCobranca documentoCobranca, JsonObject objDadoBoleto)
        {
            var objPagador = new JsonObject();
            var objPessoa = new JsonObject
            {
                {"nome_pessoa", documentoCobranca.Sacado.Nome?.EmMaiusculo().RemovaSimbolos().MaxLength(50)}
            };

            var objTipoPessoa = new JsonObject
            {
                {"codigo_tipo_pessoa", documentoCobranca.Sacado.TipoDeInscricao == EnumTipoDeInscricaoGenerico.Cpf ? "F" : "J"}
            };

            var cpfCnpj = documentoCobranca.Sacado.TipoDeInscricao == EnumTipoDeInscricaoGenerico.Cpf ? documentoCobranca.Sacado?.CnpjCpf?.RemovaSimbolos()?.PadLeft(11, '0') : documentoCobranca.Sacado?.CnpjCpf?.RemovaSimbolos()?.PadLeft(14, '0');

            var tipoInscricao = documentoCobranca.Sacado.TipoDeInscricao == EnumTipoDeInscricaoGenerico.Cpf ? "numero_cadastro_pessoa_fisica" : "numero_cadastro_nacional_pessoa_juridica";

            objTipoPessoa.Add(tipoInscricao, cpfCnpj);

            objPessoa.Add("tipo_pessoa", objTipoPessoa);

            if (documentoCobranca.Sacado.TipoDeInscricao == EnumTipoDeInscricaoGenerico.Cnpj)
            {
                objPessoa.Add("nome_fantasia", documentoCobranca.Sacado.Nome?.EmMaiusculo().RemovaSimbolos().MaxLength(50));
            }

            objPagador.Add("pessoa", objPessoa);

            // The street line comes from ObterEnderecoPagador and is limited to 45 characters; the
            // CEP is padded to 8 digits and limited to 8.
            var objEndereco = new JsonObject
            {
                {
                    "nome_logradouro", ObterEnderecoPagador(documentoCobranca).MaxLength(45)
                },
                {
                    "nome_bairro", documentoCobranca.Sacado.BairroDoFavorecido?.EmMaiusculo().RemovaSimbolos().MaxLength(15)
                },
                {
                    "nome_cidade", documentoCobranca.Sacado?.Cidade?.EmMaiusculo().RemovaSimbolos().MaxLength(20)
                },
                {
                    "sigla_UF", documentoCobranca.Sacado?.Uf?.EmMaiusculo().RemovaSimbolos().MaxLength(2)
                },
                {
                    "numero_CEP", documentoCobranca.Sacado.Cep.RemovaSimbolos().PadLeft(8, '0').MaxLength(8)
                },
            };

            objPagador.Add("endereco", objEndereco);

            objDadoBoleto.Add("pagador", objPagador);
        }

        /// <summary>
        /// Joins street type, street, number and complement as "TYPE STREET, NUMBER - COMPLEMENT",
        /// with accents removed and uppercased. Missing parts become empty but their separators
        /// stay, so a payer with no complement yields e.g. "RUA X, 10 -" after trimming.
        /// </summary>
        private static string ObterEnderecoPagador(DocumentoCobranca documento)
        {
            var enderecoCompleto =
                    documento.Sacado.TipoDeEndereco?.RemoverAcentos()
                    + " "
                    + documento.Sacado?.Endereco?.RemoverAcentos()
                    + ", "
                    + documento.Sacado?.NumeroDoEndereco?.RemoverAcentos()
                    + " - "
                    + documento.Sacado?.ComplementoDoEndereco?.RemoverAcentos()
                ;

            enderecoCompleto = enderecoCompleto.Trim().TrimStart().EmMaiusculo();

            return enderecoCompleto;
        }

        private static string ObterEnderecoBeneficiario(DocumentoCobranca documento)
        {
            var enderecoCompleto =
                    documento.Cedente.TipoDeEndereco?.RemoverAcentos()
                    + " "
                    + documento.Cedente?.Endereco?.RemoverAcentos()
                    + ", "
                    + documento.Cedente?.NumeroDoEndereco?.RemoverAcentos()
                    + " - "
                    + documento.Cedente?.ComplementoDoEndereco?.RemoverAcentos()
                ;

            enderecoCompleto = enderecoCompleto.Trim().TrimStart().EmMaiusculo();

            return enderecoCompleto;
        }

        private static void PreencherDadosSacadorAvalista(DocumentoCobranca documentoCobranca, JsonObject objDadoBoleto)
        {
            var objSacadorAvalista = new JsonObject();

            if (string.IsNullOrEmpty(documentoCobranca.SacadorAvalista.Nome)) return;

            var objPessoa = new JsonObject
                {
                    {
                        "nome_pessoa", documentoCobranca.SacadorAvalista?.Nome?.EmMaiusculo().RemovaSimbolos().MaxLength(50)
                    }
                };

            var objTipoPessoa = new JsonObject();

            if (!string.IsNullOrEmpty(documentoCobranca.SacadorAvalista?.CnpjCpf))
            {
                objTipoPessoa = new JsonObject
                {
                    {
                        "codigo_tipo_pessoa",
                        documentoCobranca.SacadorAvalista.TipoDeInscricao == EnumTipoDeInscricaoGenerico.Cpf ? "F" : "J"
                    }
                };

                var cpfCnpj = documentoCobranca.SacadorAvalista.TipoDeInscricao == EnumTipoDeInscricaoGenerico.Cpf
                    ? documentoCobranca.SacadorAvalista?.CnpjCpf?.RemovaSimbolos()?.PadLeft(11, '0')
                    : documentoCobranca.SacadorAvalista?.CnpjCpf?.RemovaSimbolos()?.PadLeft(14, '0');
                var tipoInscricao =
                    documentoCobranca.SacadorAvalista.TipoDeInscricao == EnumTipoDeInscricaoGenerico.Cpf
                        ? "numero_cadastro_pessoa_fisica"
                        : "numero_cadastro_nacional_pessoa_juridica";

                objTipoPessoa.Add(tipoInscricao, cpfCnpj);

                objPessoa.Add("tipo_pessoa", objTipoPessoa);
            }

            objSacadorAvalista.Add("pessoa", objPessoa);

            var objEndereco = new JsonObject();

            if (!string.IsNullOrEmpty(documentoCobranca.SacadorAvalista?.Endereco))
            {
                objEndereco = new JsonObject
                {
                    {
                        "nome_logradouro", documentoCobranca.SacadorAvalista?.Endereco?.EmMaiusculo().RemovaSimbolos().MaxLength(40)
                    },
                    {
                        "nome_bairro", documentoCobranca.SacadorAvalista?.BairroDoFavorecido?.EmMaiusculo().RemovaSimbolos().MaxLength(15)
                    },
                    {
                        "nome_cidade", documentoCobranca.SacadorAvalista?.Cidade?.EmMaiusculo().RemovaSimbolos().MaxLength(20)
                    },
                    {
                        "sigla_UF", documentoCobranca.SacadorAvalista?.Uf?.EmMaiusculo().RemovaSimbolos().MaxLength(2)
                    },
                };
            }

            objSacadorAvalista.Add("endereco", objEndereco);

            objDadoBoleto.Add("sacador_avalista", objSacadorAvalista);
        }

        /// <summary>
        /// Prefers the account's own DigitoVerificadorDaConta when it is not blank and returns it
        /// untrimmed. Otherwise takes the text after the first "-" in NumeroDaConta, so "12345-6"
        /// gives "6"; with no hyphen or no account the result is an empty string.
        /// </summary>
        private static string ObterDigitoVerificadorContaBeneficiario(DocumentoCobranca documentoCobranca)
        {
            var digitoVerificadorDaConta = documentoCobranca.ContaCorrenteCedente.DigitoVerificadorDaConta ?? "";

            if (!string.IsNullOrEmpty(digitoVerificadorDaConta.Trim())) return digitoVerificadorDaConta;

            var numeroDaContaVerificador = documentoCobranca.ContaCorrenteCedente?.NumeroDaConta?.Split('-');
            var tamanhoArray = numeroDaContaVerificador?.Length;

            if (tamanhoArray > 1)
                digitoVerificadorDaConta = numeroDaContaVerificador[1];

            return digitoVerificadorDaConta;
        }

        /// <summary>
        /// Builds the payee id as agency (4) + account (7) + check digit, e.g. "0123-4" and
        /// "12345-6" give "0123" + "0012345" + "6". Parts are padded but not cut, and a null
        /// account becomes "0000000"; a null agency contributes nothing.
        /// </summary>
        private static string ObterIdBeneficiario(DocumentoCobranca documentoCobranca)
        {
            var numeroDaAgencia = documentoCobranca.ContaCorrenteCedente.NumeroDaAgencia?.Split('-')[0].PadLeft(4, '0');
            var numeroDaConta = (documentoCobranca.ContaCorrenteCedente.NumeroDaConta?.Split('-')[0].PadLeft(7, '0')) ?? "0".PadLeft(7, '0');
            var digitoVerificadorDaConta = ObterDigitoVerificadorContaBeneficiario(documentoCobranca);
            
            return (numeroDaAgencia + numeroDaConta + digitoVerificadorDaConta);
        }

        /// <summary>
        /// Looks up TipoDocumento as an exact key. A missing code makes FirstOrDefault return the
        /// default pair with a null key, so the result falls back to "99"; e.g. "08" stays "08",
        /// while "10" or a null TipoDocumento gives "99".
        /// </summary>
        private string ObterEspecieTitulo(DocumentoCobranca documentoCobranca)
        {
            var especie = _listaEspecieTitulo.FirstOrDefault(x => x.Key == documentoCobranca.TipoDocumento).Key?.Trim() ?? "99";

            return especie;
        }

        private string ObterEspecieTituloDescricao(DocumentoCobranca documentoCobranca)
        {
            var especieDescricao = _listaEspecieTitulo.FirstOrDefault(x => x.Key == documentoCobranca.TipoDocumento).Value?.Trim() ?? "Diversos";

            return especieDescricao;
        }

        /// <summary>
        /// Returns the shared registry object; the documents were already updated in place while
        /// processing, so the reply argument is not read.
        /// </summary>
        protected override IRegistroOnlineCobranca ConverterRespostaRegistro(object resposta)
        {
            return RegistroOnlineCobranca;
        }

        /// <summary>
        /// This API has no credentialing step, so the call always throws.
        /// </summary>
        protected internal override object Credenciamento()
        {
            throw new Exception("API não possuir credecimento!");
        }

        /// <summary>
        /// Builds an error from a failed reply. With a body, it is deserialized and returned as is
        /// when it has a mensagem; otherwise codigo is set to the numeric status and mensagem to
        /// the transport error text, so a 422 whose body lacks a message yields codigo "422". With
        /// no body, mensagem takes ErrorMessage or, when that is null, the status description.
        /// </summary>
        internal static RetornoErroItauApiV20 CriarRetornoErroApi(IRestResponse restResponse)
        {
            var retornoErro = new RetornoErroItauApiV20();

            if (!string.IsNullOrEmpty(restResponse.Content))
            {
                var deserializador = new JsonDeserializer();
                retornoErro = deserializador.Deserialize<RetornoErroItauApiV20>(restResponse);

                if (!string.IsNullOrEmpty(retornoErro.mensagem)) return retornoErro;

                retornoErro.codigo = ((int)restResponse.StatusCode).To<int>().ToString();
                retornoErro.mensagem = restResponse.ErrorMessage;
            }
            else
            {
                retornoErro.codigo = ((int)restResponse.StatusCode).To<int>().ToString();
                retornoErro.mensagem = restResponse.ErrorMessage ?? restResponse.StatusDescription;
            }

            return retornoErro;
        }
    }
}

/*
 * Registers, queries, writes off and reschedules boletos through the bank's REST API using
 * RestSharp, sending one request per document. ProcessarNoWebService switches on
 * ProcessoWebService. It first makes sure an access token is cached in RegistroOnlineCobranca.
 * Then, for each document, it builds a SimpleJson body, copies the connection settings into
 * ComunicadorWebService, sends the request and writes the mapped response back onto the document.
 * Every HTTP response goes through one converter that maps status codes to success or error
 * objects. On a 401 the token expiry is cleared, a new token is fetched and the same request is
 * sent again. The token fetch points the communicator at the token URI, so connection settings
 * must be copied again before each data request.
 */
using System.Globalization;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSicoob.ApiV20.Retornos;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using RestSharp;
using RestSharp.Deserializers;
using SimpleJson;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSicoob.ApiV20
{
    /// <summary>
    /// Also implements IVisualizacaoDeJsonCobranca, so the request body can be shown without
    /// sending it, through the same builders used for the real requests.
    /// </summary>
    public class RemessaRegistroBoletoSicoobV20 : BaseRegistroOnlineCobranca, IVisualizacaoDeJsonCobranca
    {
        #region Fields.

        /// <summary>
        /// Sent as "modalidade" in the registration body and the alteration body, and in the
        /// consulta query string, so all three operations address the same boleto modality.
        /// </summary>
        private const int ModalidadeSimplesComRegistro = 1;

        //"lista de tipos de especies de titulos que o sicoob aceita no arquivo de remessa "MeldeVel-Bancos-Layout-Cobranca/Carteira de Cobrança com e sem Registro Online/SICOOB – COBRANÇA ONLINE v20.pdf" pag:9"
        private readonly Dictionary<string, string> _listaEspecieTitulo = new()
        {
            { "01", "CH" }, { "02", "DM" }, { "03", "DMI" }, { "04", "DS " }, { "05", "DSI" }, { "06", "DR " }, { "07", "LC " }, { "08", "NCC" }, { "09", "NCE" },
            { "10", "NCI" }, { "11", "NCR" }, { "12", "NP " }, { "13", "NPR" }, { "14", "TM " }, { "15", "TS " }, { "16", "NS " }, { "17", "RC " }, { "18", "FAT" },
            { "19", "ND " }, { "20", "AP " }, { "21", "ME " }, { "22", "PC " }, { "23", "NF " }, { "24", "DD " }, { "25", "CPR" }, { "99", "OU " }
        };
        #endregion

        #region Constructors.

        /// <summary>
        /// Sets up the two process objects the base class works with; the communicator used for
        /// registration is a new instance per remessa object.
        /// </summary>
        public RemessaRegistroBoletoSicoobV20()
        {
            ProcessoOnlineComunicador = new RegistroBoletoOnlineSicoobComunicadorV20();
            ProcessoOnlineApi = new RegistroBoletoOnlineSicoobApiV20();
        }

        #endregion

        #region Methods.

        /// <summary>
        /// Returns the exact object that would be sent for the current process. Registration and
        /// the two alteration processes reuse the builders called by ProcessarNoWebService;
        /// consulta has no body and falls to the exception.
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
                    // Reached for ConsultarBoleto and any other process without a request body.
                    throw VisualizacaoDeJson.ErroDeProcessoSemVisualizacao(ProcessoWebService, RegistroOnlineCobranca.CodigoApi);
            }
        }

        /// <summary>
        /// Processamento do registro, consulta e alteração dos boletos de forma online no Sicoob
        /// </summary>
        protected internal override object ProcessarNoWebService()
        {
            // Each branch follows the same order: get the token, stop early if that fails, then
            // send one request per document. The same document list is returned in every case,
            // with results written onto its items.
            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.RegistroBoleto:
                    // A null or empty return means a valid token is now in
                    // RegistroOnlineCobranca.Token.
                    string erroToken = ObterEPreencherTokenSeNecessario();
                    if (!string.IsNullOrEmpty(erroToken))
                    {
                        // When the token cannot be obtained, no request is sent and every document
                        // gets the same error text, so the caller sees the failure on each item.
                        RegistroOnlineCobranca.DocumentosDeCobranca.ForEach(d => d.ErrosRegistro.Add(erroToken));
                        return RegistroOnlineCobranca.DocumentosDeCobranca;
                    }

                    foreach (var itemDeCobranca in RegistroOnlineCobranca.DocumentosDeCobranca)
                    {
                        // Building the body also stores its text in JsonEnviadoNaApi, before the
                        // request goes out.
                        object objCorpo = ObterJsonCorpoApi(itemDeCobranca);
                        // Must come after the token step and before the request, because the token
                        // fetch leaves WsBaseUri on the token URI; this resets it to WsUriRegistro
                        // and copies in the current token.
                        PreencherDadosParaComunicacao();
                        RegistrarBoleto(objCorpo, itemDeCobranca);
                    }
                    return RegistroOnlineCobranca.DocumentosDeCobranca;

                // Consulta sends a GET with the keys in the query string, so no body is built.
                case EnumTipoProcessoWebService.ConsultarBoleto:
                    string erroTokenConsultar = ObterEPreencherTokenSeNecessario();
                    if (!string.IsNullOrEmpty(erroTokenConsultar))
                    {
                        RegistroOnlineCobranca.DocumentosDeCobranca.ForEach(d => d.ErrosRegistro.Add(erroTokenConsultar));
                        return RegistroOnlineCobranca.DocumentosDeCobranca;
                    }

                    // JsonEnviadoNaApi is not set here, since there is no body; ConsultarBoleto
                    // stores only the response text.
                    foreach (var itemDeCobranca in RegistroOnlineCobranca.DocumentosDeCobranca)
                    {
                        PreencherDadosParaComunicacao();
                        ConsultarBoleto(itemDeCobranca);
                    }
                    return RegistroOnlineCobranca.DocumentosDeCobranca;

                // Write-off and due-date change share one body shape (contract, modality,
                // nossoNumero, due date); only the URL suffix chosen in AlteracaoBoleto differs.
                case EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca:
                case EnumTipoProcessoWebService.AlteracaoCobrancaVencimento:
                    string erroTokenAlteracao = ObterEPreencherTokenSeNecessario();
                    if (!string.IsNullOrEmpty(erroTokenAlteracao))
                    {
                        RegistroOnlineCobranca.DocumentosDeCobranca.ForEach(d => d.ErrosRegistro.Add(erroTokenAlteracao));
                        return RegistroOnlineCobranca.DocumentosDeCobranca;
                    }

                    foreach (var itemDeCobranca in RegistroOnlineCobranca.DocumentosDeCobranca)
                    {
                        var objCorpo = ObterJsonCorpoApiAlteracao(itemDeCobranca);

                        // The text is recorded before sending so it is kept even when the request
                        // fails; on a successful due-date change it is written again with the same
                        // text.
                        itemDeCobranca.JsonEnviadoNaApi = objCorpo?.ToString();
                        PreencherDadosParaComunicacao();
                        AlteracaoBoleto(objCorpo, itemDeCobranca);
                    }

                    return RegistroOnlineCobranca.DocumentosDeCobranca;

                default:
                    // Any other process value stops the whole batch with an exception instead of
                    // being reported on the documents.
                    throw new Exception("Erro: [" + ProcessoWebService.GetDescription() + "] não implementada para esse banco!");
            }
        }

        /// <summary>
        /// Fazer requisição de consulta para o banco
        /// </summary>
        private void ConsultarBoleto(DocumentoCobranca documentoCobranca)
        {
            // Queries one boleto by contract (ChaveAutenticacao2), modality and nossoNumero. A
            // missing response or content becomes an empty JsonRetornoApi string, and the parsed
            // result is applied by PreencherDadosDaRespostaConsulta.
            string resourceUrl = $"/boletos?numeroContrato={RegistroOnlineCobranca.ChaveAutenticacao2}&modalidade={ModalidadeSimplesComRegistro}&nossoNumero={documentoCobranca.NossoNumero}";
            // Sent through ComunicadorWebService, which PreencherDadosParaComunicacao fills just
            // before this call.
            var retorno = ComunicadorWebService.ExecutarRequisicao(Method.GET, null, resourceUrl);
            string jsonRetornoGeneric = (retorno as IRestResponse)?.Content ?? string.Empty;

            documentoCobranca.JsonRetornoApi = jsonRetornoGeneric;

            PreencherDadosDaRespostaConsulta(documentoCobranca, retorno);
        }

        /// <summary>
        /// Obter status do boleto no banco.
        /// </summary>
        private StatusDeBoletoEnum ObterStatusRetornoBoleto(RetornoSucessoConsultaSicoobApiV20 sucesso)
        {
            // Matches the bank's situacaoBoleto text exactly against the fixed list; for example
            // "Liquidado" gives StatusDeBoletoEnum.Liquidado.
            var ocorrenciaBancaria = ObterListaMotivoOcorrencia().FirstOrDefault(x => x.Codigo == sucesso.resultado.situacaoBoleto);

            // Overwrites the response field with the matched description, or with null when the
            // text is not in the list; later error messages read this field.
            sucesso.resultado.situacaoBoleto = ocorrenciaBancaria?.Descricao;

            // An unknown situation yields the enum value 0, because the lookup result is null.
            return (StatusDeBoletoEnum)(ocorrenciaBancaria?.StatusTitulo ?? 0);
        }

        /// <summary>
        /// A new list is built on every call; Codigo holds the exact situation text the API
        /// returns, and StatusTitulo holds the local status it maps to.
        /// </summary>
        private List<OcorrenciaBancariaMotivo> ObterListaMotivoOcorrencia()
        {
            return new List<OcorrenciaBancariaMotivo>
            {
                new OcorrenciaBancariaMotivo(){ Codigo ="Em Aberto", Descricao = "Em Aberto", StatusTitulo = StatusDeBoletoEnum.Confirmado},
                new OcorrenciaBancariaMotivo(){ Codigo ="Baixado", Descricao = "Baixado", StatusTitulo = StatusDeBoletoEnum.Baixado},
                new OcorrenciaBancariaMotivo(){ Codigo ="Liquidado", Descricao = "Liquidado", StatusTitulo = StatusDeBoletoEnum.Liquidado},
            };
        }

        /// <summary>
        /// Applies a consulta response to the document. A success sets StatusRegistro from the bank
        /// situation, and a baixado boleto also gets its payment occurrence filled. An error either
        /// refreshes the token and repeats the query, or records messages with StatusRegistro
        /// NaoAlterar.
        /// </summary>
        private void PreencherDadosDaRespostaConsulta(DocumentoCobranca documentoCobranca, object retorno)
        {
            var respostaFormatada = ConverteRetornoEmRespostaRegistroOuConsultaOuAlteracao(retorno);

            switch (respostaFormatada)
            {
                case RetornoSucessoConsultaSicoobApiV20 sucesso:
                    // StatusRegistro is set from the bank situation before the checks below, which
                    // depend on it.
                    documentoCobranca.StatusRegistro = ObterStatusRetornoBoleto(sucesso); 

                    if (documentoCobranca.StatusRegistro == StatusDeBoletoEnum.Cancelado)
                        documentoCobranca.ErrosRegistro.Add("Boleto: " + sucesso.resultado.situacaoBoleto);

                    // A Baixado situation is treated as settled: the code looks for the settlement
                    // history entry and fills OcorrenciaCobranca as a payment.
                    if (documentoCobranca.StatusRegistro == StatusDeBoletoEnum.Baixado)
                    {
                        string ocorrenciaLiquidacao = "6";
                        var infolistaHistorico = sucesso.resultado?.listaHistorico;
                        // Takes the most recent history entry with tipoHistorico "6", ordering by
                        // the dataHistorico string; with no such entry, or no history list, the
                        // result is null.
                        var historicoLiquidacao = infolistaHistorico?.OrderByDescending(x => x.dataHistorico).FirstOrDefault(x => x.tipoHistorico == ocorrenciaLiquidacao);

                        // With no matching entry, DateTime.MinValue is used, and that value is
                        // then written as both the credit and the occurrence date.
                        DateTime dateTimeLiquidacao = historicoLiquidacao != null ? DateTime.Parse(historicoLiquidacao.dataHistorico) : DateTime.MinValue;
                        // The amount paid is read from the history description after its first
                        // "$"; without a "$", or without a description, the index is -1.
                        var indexMulta = historicoLiquidacao?.descricaoHistorico?.IndexOf("$") ?? -1;
                        // Everything from the "$" on, with the "$" removed, is converted to
                        // decimal. Otherwise the boleto's registered valor is used, so paid equals
                        // face value.
                        decimal valorPago = indexMulta >= 0 ? Convert.ToDecimal(historicoLiquidacao.descricaoHistorico.Substring(indexMulta).Replace("$", "")) : (sucesso.resultado?.valor ?? 0);
                        // Paid minus registered value becomes interest and any shortfall becomes
                        // discount; for example, valor 100 and paid 105.50 gives 5.50 interest,
                        // while paid 95 gives a 5 discount. Only one of the two can be non-zero.
                        decimal? valorJurosPago = valorPago > (sucesso.resultado?.valor ?? 0) ? valorPago - sucesso.resultado?.valor : decimal.Zero;
                        decimal? valorDesconto = valorPago < (sucesso.resultado?.valor ?? 0) ? sucesso.resultado?.valor - valorPago : decimal.Zero;

                        // Adds the local financial discount back into ValorDocumento when the sum
                        // does not match the bank value; for example, 90 with a discount of 10
                        // against a bank valor of 90 becomes 100, while a bank valor of 100 leaves
                        // it at 90.
                        if (documentoCobranca.DescontoFinanceiro != decimal.Zero && documentoCobranca.ValorDocumento + documentoCobranca.DescontoFinanceiro != sucesso.resultado?.valor)
                            documentoCobranca.ValorDocumento += documentoCobranca.DescontoFinanceiro;

                        documentoCobranca.OcorrenciaCobranca.Banco = RegistroOnlineCobranca.BancoCodigo;
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Baixado;
                        documentoCobranca.OcorrenciaCobranca.Pagamento = true;
                        documentoCobranca.OcorrenciaCobranca.DataCredito = dateTimeLiquidacao.ConverteDataParaString();
                        documentoCobranca.OcorrenciaCobranca.DataOcorrencia = dateTimeLiquidacao.ConverteDataParaString();
                        documentoCobranca.OcorrenciaCobranca.OcorrenciaCodigo = "00";
                        // ValorPago is the document value as adjusted above, not the valorPago
                        // parsed from the history.
                        documentoCobranca.OcorrenciaCobranca.ValorPago = documentoCobranca.ValorDocumento;
                        documentoCobranca.OcorrenciaCobranca.ValorJurosPago = valorJurosPago ?? 0;
                        documentoCobranca.OcorrenciaCobranca.ValorDesconto = valorDesconto ?? 0;
                        // Parses the bank's due date; the occurrence carries the due date as the
                        // bank reports it.
                        documentoCobranca.OcorrenciaCobranca.DataVencimentoTitulo = DateTime.Parse(sucesso.resultado?.dataVencimento).ConverteDataParaString();
                        documentoCobranca.OcorrenciaCobranca.ModalidadeId = (int)documentoCobranca.ModalidadeDeBoleto;
                        documentoCobranca.OcorrenciaCobranca.NossoNumero = documentoCobranca.NossoNumero;
                        documentoCobranca.OcorrenciaCobranca.NumeroControle = documentoCobranca.NumeroControle;
                        documentoCobranca.OcorrenciaCobranca.QrCodePix = sucesso.resultado?.qrCode;
                        documentoCobranca.OcorrenciaCobranca.NumeroDocumento = documentoCobranca.NumeroDocumento;
                        documentoCobranca.OcorrenciaCobranca.HistoricoDiario = "CR Boleto API " + documentoCobranca.NossoNumero;
                    }
                    break;
                case RetornoErroSicoobApiV20 erro:
                {
                    // ErroToken is set only for HTTP 401 by the response converter.
                    if (erro.ErroToken)
                    {
                        // Setting the expiry to MinValue forces ObterEPreencherTokenSeNecessario
                        // to fetch a new token even though one is cached.
                        RegistroOnlineCobranca.ValidadeToken = DateTime.MinValue;
                        string erroToken = ObterEPreencherTokenSeNecessario();
                        if (string.IsNullOrEmpty(erroToken))
                        {
                            PreencherDadosParaComunicacao();
                            // Repeats the whole query, including this mapping, with the new token;
                            // this recursion is how a 401 on consulta is retried.
                            ConsultarBoleto(documentoCobranca);
                        }
                        else
                        {
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                            documentoCobranca.ErrosRegistro.Add(erroToken);
                        }
                    }
                    else if (erro.Erros.Any())
                        erro.Erros.ForEach(erro =>
                        {
                            // Every entry of the Erros list is recorded as "codigo - mensagem",
                            // and each one sets NaoAlterar.
                            string mensagemErro = erro.Codigo + " - " + erro.Mensagem;
                            documentoCobranca.ErrosRegistro.Add(mensagemErro);
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                        });
                    else if (erro.Errors.Any())
                        erro.Errors.ForEach(erro =>
                        {
                            string mensagemErro = erro.Codigo + " - " + erro.Mensagem;
                            documentoCobranca.ErrosRegistro.Add(mensagemErro);
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                        });
                    else 
                    {
                        // Used when neither error list has entries and the response carried a
                        // single code and message at the top level.
                        string mensagemErro = erro.codigo + " - " + erro.mensagem;
                        documentoCobranca.ErrosRegistro.Add(mensagemErro);
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                    }
                }
                break;
            }
        }

        /// <summary>
        /// Sends a PATCH with the prepared array body. The URL is /boletos/baixa for write-off and
        /// /boletos/prorrogacoes/data-vencimento for a due-date change; any other process gets a
        /// plain /boletos.
        /// </summary>
        private void AlteracaoBoleto(object objCorpo, DocumentoCobranca documentoCobranca)
        {
            string resourceUrlSufix = "";
            Method method = Method.PATCH;

            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca:
                    resourceUrlSufix = "/baixa";
                    break;
                case EnumTipoProcessoWebService.AlteracaoCobrancaVencimento:
                    resourceUrlSufix = "/prorrogacoes/data-vencimento";
                    break;
            }

            string resourceUrl = $"/boletos{resourceUrlSufix}";
            // The response goes to PreencherDadosDaRespostaAlteracao, which may call this method
            // again after renewing the token.
            var retorno = ComunicadorWebService.ExecutarRequisicao(method, objCorpo, resourceUrl);

            PreencherDadosDaRespostaAlteracao(objCorpo, documentoCobranca, retorno);
        }

        /// <summary>
        /// Central mapping from HTTP response to result object, shared by registration, consulta
        /// and alteration. 400 and 403 give a parsed error, 401 gives a parsed error flagged for
        /// token renewal, success codes are deserialized by process type, and any other code
        /// becomes a parsed error.
        /// </summary>
        private object ConverteRetornoEmRespostaRegistroOuConsultaOuAlteracao(object retorno)
        {
            // A direct cast: the communicator's result is required to be an IRestResponse here,
            // unlike the "as" casts used when storing JsonRetornoApi.
            IRestResponse restResponse = (IRestResponse)retorno;

            switch ((int)restResponse.StatusCode)
            {
                // Bad request and forbidden are reported as ordinary errors, with no token retry.
                case 400:
                case 403:
                    var erroBadRequest = ConverterRespostaEmErro(restResponse);
                    return erroBadRequest;

                // Only this status sets ErroToken, which triggers the token refresh and request
                // retry in the three response handlers.
                case 401:
                    var erroUnauthorized = ConverterRespostaEmErro(restResponse);
                    erroUnauthorized.ErroToken = true;
                    return erroUnauthorized;

                // The success codes include 207; for registration, the first resultado entry's own
                // status is checked below, so a batch-style success can still carry a per-boleto
                // rejection.
                case 200:
                case 201:
                case 204:
                case 207:
                {
                    switch (ProcessoWebService)
                    {
                        case EnumTipoProcessoWebService.RegistroBoleto:
                            var respostaRegistroBoleto = new JsonDeserializer().Deserialize<RetornoSucessoSicoobApiV20>(restResponse);
                            // When the first result reports code 400, the response is turned into
                            // an ErroSicoobApiV20 with that code and message, which
                            // PreencherDadosDaResposta marks as Rejeitado.
                            bool statusCodigoResultadoForBadRequest = respostaRegistroBoleto.resultado.FirstOrDefault().status.codigo == ((int)HttpStatusCode.BadRequest).To<int>();
                            if (statusCodigoResultadoForBadRequest)
                            {
                                var erroRegistroBoletoBadRequest = new ErroSicoobApiV20()
                                {
                                    Codigo = respostaRegistroBoleto.resultado.FirstOrDefault().status.codigo.ToString(),
                                    Mensagem = respostaRegistroBoleto.resultado.FirstOrDefault().status.mensagem
                                };
                                return erroRegistroBoletoBadRequest;
                            }
                            return respostaRegistroBoleto;
                        case EnumTipoProcessoWebService.AlteracaoCobrancaVencimento:
                        case EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca:
                            // Write-off and due-date change share one success shape; the handler
                            // decides what each means for the document.
                            var respostaAlteracao = new JsonDeserializer().Deserialize<RetornoSucessoBaixaAlteracaoSicoobApiV20>(restResponse);
                            return respostaAlteracao;
                       case EnumTipoProcessoWebService.ConsultarBoleto:
                            // An empty consulta body on a success code is returned as an error
                            // carrying the status name, instead of being deserialized.
                            if (string.IsNullOrEmpty(restResponse.Content))
                            {
                                var erroConsultarBoleto = new ErroSicoobApiV20()
                                {
                                    Codigo = restResponse.StatusCode.ToString(),
                                    Mensagem = restResponse.Content
                                };
                                return erroConsultarBoleto;
                            }
                            var respostaConsultarBoletoFormatada = new JsonDeserializer().Deserialize<RetornoSucessoConsultaSicoobApiV20>(restResponse);
                            return respostaConsultarBoletoFormatada;
                    }
                    // Reached when a success code arrives for a process not listed above.
                    throw ExcessaoSeNecessarioParaProcessoNaoConfiguradoParaAlteracao();
                }
                default:
                    var erro = ConverterRespostaEmErro(restResponse);
                    return erro;
            }
        }

        /// <summary>
        /// Applies a write-off or due-date change response. A success sets Cancelado or Confirmado
        /// and appends a timestamped note to ErrosRegistro. An error follows the same token-retry
        /// and message-recording rules as consulta.
        /// </summary>
        private void PreencherDadosDaRespostaAlteracao(object objCorpo, DocumentoCobranca documentoCobranca, object retorno)
        {
            var respostaFormatada = ConverteRetornoEmRespostaRegistroOuConsultaOuAlteracao(retorno);

            switch (respostaFormatada)
            {
                case RetornoSucessoBaixaAlteracaoSicoobApiV20 sucesso:
                    switch (ProcessoWebService)
                    {
                        case EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca:
                            // A confirmed write-off is stored as Cancelado, with an informational
                            // note added to the error list.
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Cancelado;
                            documentoCobranca.ErrosRegistro.Add($"Cobrança baixada/cancelada no Banco em [{DateTime.Now:HH:mm:ss}] pelo processo {ProcessoWebService.GetDescription()} Online por API");
                            break;
                        case EnumTipoProcessoWebService.AlteracaoCobrancaVencimento:
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Confirmado;
                            documentoCobranca.ErrosRegistro.Add($"Cobrança alterada no Banco em [{DateTime.Now:HH:mm:ss}] pelo processo {ProcessoWebService.GetDescription()} Online por API");
                            // Re-records the body text that was sent, so JsonEnviadoNaApi reflects
                            // the successful change.
                            documentoCobranca.JsonEnviadoNaApi = objCorpo.ToString();
                            break;
                        default:
                            throw ExcessaoSeNecessarioParaProcessoNaoConfiguradoParaAlteracao();
                    }
                    break;
                case RetornoErroSicoobApiV20 erro:
                    if (erro.ErroToken)
                    {
                        // Forces a new token, then repeats AlteracaoBoleto with the same body; if
                        // the token fetch fails, the document is marked NaoAlterar.
                        RegistroOnlineCobranca.ValidadeToken = DateTime.MinValue;
                        string erroToken = ObterEPreencherTokenSeNecessario();
                        if (string.IsNullOrEmpty(erroToken))
                        {
                            PreencherDadosParaComunicacao();
                            AlteracaoBoleto(objCorpo, documentoCobranca);
                        }
                        else
                        {
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                            documentoCobranca.ErrosRegistro.Add(erroToken);
                        }
                    }
                    else if (erro.Erros.Any())
                        erro.Erros.ForEach(erro =>
                        {
                            string mensagemErro = erro.Codigo + " - " + erro.Mensagem;
                            documentoCobranca.ErrosRegistro.Add(mensagemErro);
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                        });
                    else if (erro.Errors.Any())
                        erro.Errors.ForEach(erro =>
                        {
                            string mensagemErro = erro.Codigo + " - " + erro.Mensagem;
                            documentoCobranca.ErrosRegistro.Add(mensagemErro);
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                        });
                    else
                    {
                        string mensagemErro = erro.codigo + " - " + erro.mensagem;
                        documentoCobranca.ErrosRegistro.Add(mensagemErro);
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                    }
                    break;
            }
        }

        /// <summary>
        /// Builds a one-element JSON array holding the contract, modality, nossoNumero and due
        /// date. Write-off and due-date change both use this body, so the due date is sent for a
        /// write-off too.
        /// </summary>
        private object ObterJsonCorpoApiAlteracao(DocumentoCobranca documentoCobranca)
        {
            var objCorpo = new JsonArray();
            SimpleJson.JsonObject dadosPrincipaisDesconto = new()
            {
                { "numeroContrato", RegistroOnlineCobranca.ChaveAutenticacao2 },
                { "modalidade", ModalidadeSimplesComRegistro },
                { "nossoNumero", documentoCobranca.NossoNumero },
                { "dataVencimento", documentoCobranca.DataVencimento.ToString("yyyy-MM-ddT00:00:00-03:00") },
            };
            objCorpo.Add(dadosPrincipaisDesconto);

            return objCorpo;
        }

        /// <summary>
        /// Checks connectivity only by obtaining a token; no boleto request is made. Returns a
        /// success text that includes the token, or the formatted token error.
        /// </summary>
        protected override object TestarComunicacaoComunicacao()
        {
            PreencherDadosParaComunicacao();

            string erroToken = ObterEPreencherTokenSeNecessario();

            return string.IsNullOrEmpty(erroToken) ? "Teste de comunicação realizado com sucesso! Token Gerado:[" + RegistroOnlineCobranca.Token + "]" : erroToken;
        }

        /// <summary>
        /// Faz requisição para regisitro de boleto no Sicoob
        /// </summary>
        private void RegistrarBoleto(object objCorpo, DocumentoCobranca documentoCobranca)
        {
            // Posts the registration body to /boletos through ProcessoOnlineComunicador, stores
            // the raw response text on the document (empty when absent), and hands the result to
            // PreencherDadosDaResposta.
            string resourceUrl = $"/boletos";
            var retorno = ProcessoOnlineComunicador.ExecutarRequisicao(Method.POST, objCorpo, resourceUrl);
            string jsonRetornoGeneric = (retorno as IRestResponse)?.Content ?? string.Empty;

            documentoCobranca.JsonRetornoApi = jsonRetornoGeneric;

            PreencherDadosDaResposta(objCorpo, documentoCobranca, retorno);
        }

        /// <summary>
        /// Applies a registration response. A success marks the document Confirmado and takes over
        /// the bank's number, barcode, typeable line and PIX QR code where they differ. A 401
        /// renews the token and posts again. Other errors mark it Rejeitado with the first error's
        /// code and message.
        /// </summary>
        private void PreencherDadosDaResposta(object objCorpo, DocumentoCobranca documentoCobranca, object retorno)
        {
            var respostaFormatada = ConverteRetornoEmRespostaRegistroOuConsultaOuAlteracao(retorno);

            switch (respostaFormatada)
            {
                case RetornoSucessoSicoobApiV20 sucesso:
                    // Only the first entry of resultado is used, because each request carries a
                    // single boleto.
                    var boletoSicoob = sucesso.resultado?.FirstOrDefault()?.boleto;
                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Confirmado;
                    // Numbers are compared without leading zeros; for example, local "00001234"
                    // and bank "1234" count as equal, while bank "5678" replaces it as "00005678".
                    if (!string.IsNullOrEmpty(boletoSicoob?.nossoNumero) && boletoSicoob.nossoNumero.TrimStart('0') != documentoCobranca.NossoNumero.TrimStart('0'))
                        documentoCobranca.NossoNumero = boletoSicoob?.nossoNumero?.PadLeft(8, '0');
                    // Bank values replace local ones only when the bank sent a non-empty value
                    // that differs, so an empty field in the response keeps the local barcode,
                    // line or QR code.
                    if (!string.IsNullOrEmpty(boletoSicoob?.codigoBarras) && boletoSicoob.codigoBarras != documentoCobranca.CodigoDeBarras)
                        documentoCobranca.CodigoDeBarras = boletoSicoob.codigoBarras;
                    if (!string.IsNullOrEmpty(boletoSicoob?.linhaDigitavel) && boletoSicoob.linhaDigitavel != documentoCobranca.LinhaDigitavel)
                        documentoCobranca.LinhaDigitavel = boletoSicoob.linhaDigitavel;
                    if (!string.IsNullOrEmpty(boletoSicoob?.qrCode) && boletoSicoob.qrCode != documentoCobranca.QrCodePix)
                        documentoCobranca.QrCodePix = boletoSicoob.qrCode;
                    break;
                case RetornoErroSicoobApiV20 erro:
                    {
                        if (erro.ErroToken)
                        {
                            // After a forced refresh, the same body is posted again; if the token
                            // fetch fails, the error is recorded and StatusRegistro is left as it
                            // was.
                            RegistroOnlineCobranca.ValidadeToken = DateTime.MinValue;
                            string erroToken = ObterEPreencherTokenSeNecessario();
                            if (string.IsNullOrEmpty(erroToken))
                            {
                                PreencherDadosParaComunicacao();
                                RegistrarBoleto(objCorpo, documentoCobranca);
                            }
                            else
                            {
                                documentoCobranca.ErrosRegistro.Add(erroToken);
                            }
                        }
                        else
                        {
                            // Non-token errors on registration use only the first Erros entry,
                            // unlike the consulta and alteration handlers, which record every
                            // entry.
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Rejeitado;
                            documentoCobranca.ErrosRegistro.Add(erro.Erros.FirstOrDefault().Codigo + " - " + erro.Erros.FirstOrDefault().Mensagem);
                        }
                        break;
                    }
                // Matches the per-boleto rejection built by the converter, both for a 400 inside a
                // success response and for an empty consulta body.
                case ErroSicoobApiV20 erroResposta:
                    {
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Rejeitado;
                        documentoCobranca.ErrosRegistro.Add(erroResposta.Codigo + " - " + erroResposta.Mensagem);
                        break;
                    }
            }
        }

        /// <summary>
        /// Preencher CLASS Responsavel pela comunicacao com o web services
        /// </summary>
        private void PreencherDadosParaComunicacao()
        {
            // Copies the token, registration URI, three authentication keys and certificate from
            // RegistroOnlineCobranca into the communicator. Every data request is preceded by this
            // call, because the token fetch changes WsBaseUri.
            ComunicadorWebService.Token = RegistroOnlineCobranca.Token;
            ComunicadorWebService.WsBaseUri = RegistroOnlineCobranca.WsUriRegistro;
            ComunicadorWebService.ChaveAutenticacao1 = RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = RegistroOnlineCobranca.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = RegistroOnlineCobranca.ChaveAutenticacao3;
            // The certificate is cast to X509Certificate2, so RegistroOnlineCobranca.Certificado
            // has to be that type, or null, or the cast throws.
            ComunicadorWebService.Certificado = (System.Security.Cryptography.X509Certificates.X509Certificate2)RegistroOnlineCobranca.Certificado;
        }

        /// <summary>
        /// Verifica se o token expirou e busca no web service um novo a nova validade
        /// caso seja necessária.
        /// </summary>
        private string ObterEPreencherTokenSeNecessario()
        {
            // Reuses the cached token while it is non-empty and its expiry is still in the future.
            // A forced refresh sets the expiry to MinValue, so the check fails and a new token is
            // requested.
            if (!string.IsNullOrEmpty(RegistroOnlineCobranca.Token) && RegistroOnlineCobranca.ValidadeToken > DateTime.Now)
                return null;

            PreencherDadosParaComunicacao();

            // Token requests go to WsUriToken; the communicator stays pointed there until
            // PreencherDadosParaComunicacao runs again.
            ComunicadorWebService.WsBaseUri = RegistroOnlineCobranca.WsUriToken;

            var resposta = ComunicadorWebService.ObterToken(null);
            // Any response that is not a token object is cast to the error type and turned into a
            // message, so the communicator has to return one of these two types.
            if (resposta.GetType() != typeof(TokenSicoobApiV20))
            {
                var restResponse = (RetornoErroSicoobApiV20)resposta;

                return FormatarMensagemDeErro(restResponse);
            }

            var retorno = (TokenSicoobApiV20)resposta;

            RegistroOnlineCobranca.Token = retorno.access_token;
            // Expiry is the current time plus expires_in seconds; for example, expires_in 300
            // keeps the token in use for the next five minutes.
            RegistroOnlineCobranca.ValidadeToken = DateTime.Now.AddSeconds(retorno.expires_in);

            return null;
        }

        /// <summary>
        /// Obter corpo da request a ser enviado para API.
        /// </summary>
        private object ObterJsonCorpoApi(DocumentoCobranca documentoCobranca)
        {
            // Builds the registration body in a fixed order: identifiers, PIX flag, interest,
            // fine, species, dates, document number, parcel, issue flags, value, discounts, then
            // the beneficiary and payer sub-objects. Helpers add keys directly to objCorpo, so a
            // key added twice would clash.
            SimpleJson.JsonObject objCorpo = new()
            {
                { "nossoNumero", documentoCobranca.NossoNumero.RemovaSimbolos() },
                { "numeroContrato", RegistroOnlineCobranca.ChaveAutenticacao2 },
                { "modalidade", ModalidadeSimplesComRegistro },
                { "numeroContaCorrente", documentoCobranca.ContaCorrenteCedente.NumeroDaConta + documentoCobranca.ContaCorrenteCedente.DigitoVerificadorDaConta },
            };

            SimpleJson.JsonObject objBeneficiarioFinal = new();
            SimpleJson.JsonObject objPagador = new();

            // The PIX registration flag is 1 when the registration asks for a QR code and 2
            // otherwise.
            int codigoCadastrarPix = RegistroOnlineCobranca.GerarQrCodePix ? 1 : 2;

            objCorpo.Add("codigoCadastrarPIX", codigoCadastrarPix);
            PreencherJuros(objCorpo, documentoCobranca);
            PreencherMulta(objCorpo, documentoCobranca);
            PreencherBeneficiarioFinal(objBeneficiarioFinal, documentoCobranca);
            PreencherPagador(objPagador, documentoCobranca);

            // Looks up TipoDocumento in the species table and trims the trailing spaces that some
            // entries carry; a code not in the table sends null.
            objCorpo.Add("especieDocumento", ObterEspecieTitulo(documentoCobranca));
            objCorpo.Add("dataEmissao", documentoCobranca.DataGeracaoBoleto.ToString("yyyy-MM-ddT00:00:00-03:00"));
            // Underscores become spaces and leading zeros are cut; for example, "000_12" becomes "
            // 12".
            objCorpo.Add("seuNumero", documentoCobranca.NumeroDocumento?.Replace("_", " ").TrimStart('0'));
            objCorpo.Add("numeroParcela", documentoCobranca.NumeroDaParcelaDoCarne);
            // Issue and distribution share one flag: "1" when the bank issues the boleto, "2"
            // otherwise.
            objCorpo.Add("identificacaoEmissaoBoleto", documentoCobranca.BancoEmiteBoleto ? "1" : "2");
            objCorpo.Add("identificacaoDistribuicaoBoleto", documentoCobranca.BancoEmiteBoleto ? "1" : "2");
            objCorpo.Add("dataVencimento", documentoCobranca.DataVencimento.ToString("yyyy-MM-ddT00:00:00-03:00"));            
            // The value is written with a dot decimal under any server culture and padded: 1234.56
            // becomes "0000001234.56".
            objCorpo.Add("valor", documentoCobranca.ValorDocumento.ToString("F2", CultureInfo.InvariantCulture).PadLeft(13, '0'));
            // Discounts are added after the value, and the two sub-objects are attached last,
            // after their helpers have filled them.
            PreencherDescontos(objCorpo, documentoCobranca);
            objCorpo.Add("beneficiarioFinal", objBeneficiarioFinal);
            objCorpo.Add("pagador", objPagador);            

            // The stored text is the single object, not the list that is actually returned for
            // sending.
            documentoCobranca.JsonEnviadoNaApi = objCorpo?.ToString();

            // Wrapped in a one-element list so the request body is an array, the form the
            // registration request is built with here.
            var objCorpoReturn = new List<object> { objCorpo };

            return objCorpoReturn;
        }

        /// <summary>
        /// obter string da EspecieTitulo do documento. 
        /// </summary>
        private string ObterEspecieTitulo(DocumentoCobranca documentoCobranca) => _listaEspecieTitulo.FirstOrDefault(x => x.Key == documentoCobranca.TipoDocumento).Value?.Trim();

        /// <summary>
        /// Preencher objeto referente a multa. 
        /// </summary>
        private void PreencherMulta(SimpleJson.JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            // Takes the first fine message of any destination, unlike interest and discounts,
            // which only accept BoletoERemessa or Remessa messages.
            var multa = documentoCobranca.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa);
            if (multa == null)
            {
                // Without a fine, only tipoMulta "0" is sent, with no value or date.
                objCorpo.Add("tipoMulta", "0");
                return;
            }

            int tipoInstrucao = multa.CodigoInstrucao.To<int>();
            // A fixed-value fine sends Valor; any other instruction code sends Percentual.
            var valorMulta = tipoInstrucao == TipoMultaEnum.ValorFixo.To<int>() ? multa.Valor : multa.Percentual;


            objCorpo.Add("tipoMulta", tipoInstrucao);
            objCorpo.Add("valorMulta", valorMulta);
            objCorpo.Add("dataMulta", multa.Data.ToString("yyyy-MM-ddT00:00:00-03:00"));
        }

        /// <summary>
        /// preencher objeto referente aos juros 
        /// </summary>
        private void PreencherJuros(SimpleJson.JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>() { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            // Only the first interest message meant for the remessa (BoletoERemessa or Remessa) is
            // used; additional ones are ignored.
            var juros = documentoCobranca.Mensagens.FirstOrDefault(d => d.TipoEnum == TipoMensagemEnum.Juros && destinoMensagenm.Contains(d.DestinoEnum));

            if (juros != null)
            {
                // The instruction code goes out as the message's own string, with no mapping.
                objCorpo.Add("tipoJurosMora", juros.CodigoInstrucao);
                objCorpo.Add("dataJurosMora", juros.Data.ToString("yyyy-MM-ddT00:00:00-03:00"));
                // Compared as text, so the code has to match the ValorPorDia number written as a
                // string; a match sends Valor, anything else sends Percentual.
                var valorJuros = juros.CodigoInstrucao == TipoJurosPorAtrasoEnum.ValorPorDia.To<int>().ToString() ? juros.Valor : juros.Percentual;
                objCorpo.Add("valorJurosMora", valorJuros);
            }
            else
            {
                // Without interest, only tipoJurosMora "0" is sent.
                objCorpo.Add("tipoJurosMora", "0");
            }
        }

        /// <summary>
        /// preencher objeto referente aos desconto, lembrando que só é permitido informar o máximo 3 itens. 
        /// </summary>
        private void PreencherDescontos(SimpleJson.JsonObject objCorpo, DocumentoCobranca documento)
        {
            // Sends up to three discounts taken from remessa-bound discount messages ordered by
            // Codigo. A fourth or later discount is dropped.
            var destinoMensagenm = new List<DestinoMensagenEnum>() { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            var descontos = documento.Mensagens.Where(x => x.TipoEnum == TipoMensagemEnum.Desconto && destinoMensagenm.Contains(x.DestinoEnum)).OrderBy(x => x.Codigo).ToList();

            var primeiroDesconto = descontos.FirstOrDefault();

            if (primeiroDesconto == null)
                objCorpo.Add("tipoDesconto", 0);
            else
            {
                // The type comes from the first discount only: value per calendar day if its
                // instruction says so, otherwise a fixed value. The second and third discounts
                // reuse that type.
                int tipoDesconto = primeiroDesconto.CodigoInstrucao.To<int>() == TipoDescontoGenericoEnum.DescontoValorPorDiaCorrido.To<int>() ? TipoDescontoGenericoEnum.DescontoValorPorDiaCorrido.To<int>() : TipoDescontoGenericoEnum.DescontoValor.To<int>();
                objCorpo.Add("tipoDesconto", tipoDesconto);
                objCorpo.Add("dataPrimeiroDesconto", primeiroDesconto.Data.ToString("yyyy-MM-ddT00:00:00-03:00"));
                // Values are rounded to two decimals with Math.Round's default banker's rounding;
                // for example, 1.005 gives 1.00 and 1.015 gives 1.02.
                objCorpo.Add("valorPrimeiroDesconto", Math.Round(primeiroDesconto.Valor, 2));

                // Later discounts add only their date and value keys, and only when present.
                var segundoDesconto = descontos.Skip(1).FirstOrDefault();
                if (segundoDesconto != null)
                {
                    objCorpo.Add("dataSegundoDesconto", segundoDesconto.Data.ToString("yyyy-MM-ddT00:00:00-03:00"));
                    objCorpo.Add("valorSegundoDesconto", Math.Round(segundoDesconto.Valor, 2));
                }

                var terceiroDesconto = descontos.Skip(2).FirstOrDefault();
                if (terceiroDesconto != null)
                {
                    objCorpo.Add("dataTerceiroDesconto", terceiroDesconto.Data.ToString("yyyy-MM-ddT00:00:00-03:00"));
                    objCorpo.Add("valorTerceiroDesconto", Math.Round(terceiroDesconto.Valor, 2));
                }
            }

        }

        /// <summary>
        /// Preencher objeto referente ao beneficiario final. 
        /// </summary>
        private void PreencherBeneficiarioFinal(SimpleJson.JsonObject objBeneficiario, DocumentoCobranca documentoCobranca)
        {
            // A CPF is cut or zero-padded to 11 digits and anything else to 14, after symbols are
            // removed; for example, "123.456.789-01" becomes "12345678901".
            var cpfOuCnpj = (int)documentoCobranca.Cedente.TipoDeInscricao == (int)EnumTipoDeInscricaoGenerico.Cpf ? documentoCobranca.Cedente.CnpjCpf.RemovaSimbolos().PadLeft(11, '0').MaxLength(11) : documentoCobranca.Cedente.CnpjCpf.RemovaSimbolos().PadLeft(14, '0').MaxLength(14);

            objBeneficiario.Add("numeroCpfCnpj", cpfOuCnpj);
            // Padding to 30 before Substring keeps short names from throwing; longer names are cut
            // to 30 characters and trailing spaces are trimmed. A null name is sent as null.
            objBeneficiario.Add("nome", documentoCobranca.Cedente.Nome?.EmMaiusculo().RemovaSimbolos().PadRight(30, ' ').Substring(0, 30).Trim());        }

        /// <summary>
        /// preencher objeto referente ao pagador 
        /// </summary>
        private void PreencherPagador(SimpleJson.JsonObject objPagador, DocumentoCobranca documentoCobranca)
        {
            // The payer uses the same CPF/CNPJ rule and 30-character name rule as the beneficiary.
            var cpfOuCnpj = (int)documentoCobranca.Sacado.TipoDeInscricao == (int)EnumTipoDeInscricaoGenerico.Cpf ? documentoCobranca.Sacado.CnpjCpf.RemovaSimbolos().PadLeft(11, '0').MaxLength(11) : documentoCobranca.Sacado.CnpjCpf.RemovaSimbolos().PadLeft(14, '0').MaxLength(14);

            objPagador.Add("numeroCpfCnpj", cpfOuCnpj);
            objPagador.Add("nome", documentoCobranca.Sacado.Nome?.EmMaiusculo().RemovaSimbolos().PadRight(30, ' ').Substring(0, 30).Trim());
            var endereco = documentoCobranca.Sacado.Endereco?.EmMaiusculo().RemovaSimbolos();
            // Each address field is uppercased, stripped of symbols and cut to its limit: street
            // 40, district 30, city 25.
            objPagador.Add("endereco", endereco?.PadRight(40, ' ').Substring(0, 40).Trim());
            objPagador.Add("bairro", documentoCobranca.Sacado.BairroDoFavorecido?.EmMaiusculo().RemovaSimbolos().PadRight(30, ' ').Substring(0, 30).Trim());
            objPagador.Add("cidade", documentoCobranca.Sacado.Cidade?.EmMaiusculo().RemovaSimbolos().PadRight(25, ' ').Substring(0, 25).Trim());
            // The state is cut to 2 characters and not trimmed, so a one-letter value is sent with
            // a trailing space.
            objPagador.Add("uf", documentoCobranca.Sacado.Uf?.EmMaiusculo().RemovaSimbolos().PadRight(2, ' ').Substring(0, 2));
            // Leading zeros are added up to eight digits; longer values are not cut.
            objPagador.Add("cep", documentoCobranca.Sacado.Cep.RemovaSimbolos().PadLeft(8, '0'));

            if (string.IsNullOrEmpty(documentoCobranca.Sacado.EnderecoDeEmail))
                return;

            var email = documentoCobranca.Sacado.EnderecoDeEmail.Replace(",", "#").Replace(";", "#").Replace(" ", "#");
            // The email key is sent as an array and is added only when at least one address
            // remains.
            var emails = email.Split(new[] { '#' }, StringSplitOptions.RemoveEmptyEntries);

            if (!emails.IsEmpty())
                objPagador.Add("email", emails);
        }

        /// <summary>
        /// Retorna o registro online da cobrança.
        /// </summary>
        protected override IRegistroOnlineCobranca ConverterRespostaRegistro(object resposta) => RegistroOnlineCobranca;

        /// <summary>
        /// Builds the exception thrown when a response arrives for a process this class cannot map;
        /// it is returned so the caller decides where to throw it.
        /// </summary>
        private Exception ExcessaoSeNecessarioParaProcessoNaoConfiguradoParaAlteracao()
        {
            return new Exception("Processo [" + ProcessoWebService.GetDescription() + "] não implementado para alteraçao de cobrança nesse banco/Layout");
        }

        /// <summary>
        /// This API has no credentialing step, so the call always throws.
        /// </summary>
        protected internal override object Credenciamento()
        {
            throw new System.Exception("API não possuir credecimento!");
        }

        /// <summary>
        /// Prefers the Erros list, then the Errors list, then the top-level codigo and mensagem,
        /// always using only the first entry of a list, and prefixes the result with "Erro: ".
        /// </summary>
        private string FormatarMensagemDeErro(RetornoErroSicoobApiV20 retornoErro)
        {
            // The two lists use different field names (Codigo/Mensagem versus Code/message), which
            // is why they are read separately.
            var mensagem = retornoErro.Erros.Any() ? retornoErro.Erros.FirstOrDefault().Codigo + " - " + retornoErro.Erros.FirstOrDefault().Mensagem :
                           retornoErro.Errors.Any() ? retornoErro.Errors.FirstOrDefault().Code + " - " + retornoErro.Errors.FirstOrDefault().message : retornoErro.codigo + " - " + retornoErro.mensagem;

            return "Erro: " + mensagem;
        }

        /// <summary>
        /// Turns a failed response into the error type. Non-empty content is deserialized as is;
        /// otherwise the numeric status and the RestSharp ErrorMessage are written into the first
        /// Erros entry.
        /// </summary>
        internal static RetornoErroSicoobApiV20 ConverterRespostaEmErro(IRestResponse restResponse)
        {
            RetornoErroSicoobApiV20 retornoErro = new();

            // Deserialization is attempted only when there is content; an empty body keeps the
            // newly created object.
            if (!string.IsNullOrEmpty(restResponse.Content))
            {
                retornoErro = new JsonDeserializer().Deserialize<RetornoErroSicoobApiV20>(restResponse);
            }
            else
            {
                retornoErro.Erros.FirstOrDefault().Codigo = restResponse.StatusCode.To<int>().ToString();
                retornoErro.Erros.FirstOrDefault().Mensagem = restResponse.ErrorMessage;
            }

            return retornoErro;
        }
        #endregion
    }
}

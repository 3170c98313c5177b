/*
 * Registers, queries, reschedules and cancels bank payment slips through a REST API, using
 * RestSharp for the requests and SimpleJson objects for the request bodies. ProcessarNoWebService
 * picks the branch from ProcessoWebService. Each branch first makes sure a bearer token exists,
 * then copies the connection settings onto the communicator, builds the JSON body, sends the
 * request, and maps the HTTP status to a success or error object that updates the
 * DocumentoCobranca. The shared state lives in RegistroOnlineCobranca (token, token expiry,
 * documents, parameters) and in ComunicadorWebService, whose base URI the token fetch points
 * elsewhere, so PreencherDadosParaComunicacao must run between a token fetch and the next request.
 * A 401 answer clears the token, fetches a new one and re-runs the same operation.
 */
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BeldeLor.ApiV20.Retornos;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using Newtonsoft.Json.Linq;
using RestSharp;
using RestSharp.Deserializers;
using SimpleJson;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BeldeLor.ApiV20
{
    /// <summary>
    /// Plugs the slip API into the shared online-billing base class and exposes the same request
    /// bodies for a JSON preview through IVisualizacaoDeJsonCobranca.
    /// </summary>
    public class RemessaRegistroBoletoBeldeLorV20 : BaseRegistroOnlineCobranca, IVisualizacaoDeJsonCobranca
    {
        /// <summary>
        /// Later methods cast ComunicadorWebService to RegistroBoletoOnlineBeldeLorComunicadorV20
        /// to read KeyApi and AplicacaoId for the query strings, so the communicator must stay of
        /// that type or those casts fail.
        /// </summary>
        public RemessaRegistroBoletoBeldeLorV20()
        {
            ComunicadorWebService = new RegistroBoletoOnlineBeldeLorComunicadorV20();
            RegistroOnlineCobrancaApi = new RegistroBoletoOnlineBeldeLorApiV20();
        }

        /// <summary>
        /// Builds the same body the real request would send, without contacting the API.
        /// Registration uses the full slip body; due-date change and cancellation share the short
        /// alteration body. Any other process, including single and batch queries, has no preview
        /// and raises the error built by VisualizacaoDeJson.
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
        /// Every branch returns RegistroOnlineCobranca.DocumentosDeCobranca, the list it updated in
        /// place. Unsupported processes throw instead of returning.
        /// </summary>
        protected internal override object ProcessarNoWebService()
        {
            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.RegistroBoleto:
                    // A token error stops the branch before any request. The same message is added
                    // to every document, so each caller-visible document shows why it was not
                    // sent.
                    var erroToken = ObterEPreencherTokenSeNecessario();
                    if (!string.IsNullOrEmpty(erroToken))
                    {
                        RegistroOnlineCobranca.DocumentosDeCobranca.ForEach(d => d.ErrosRegistro.Add(erroToken));
                        return RegistroOnlineCobranca.DocumentosDeCobranca;
                    }
                    var listaBoletos = RegistroOnlineCobranca.DocumentosDeCobranca;
                    foreach (var documento in listaBoletos)
                    {
                        var objCorpo = ObterJsonCorpoApi(documento);
                        // The outgoing JSON is saved before the call, so it stays on the document
                        // even when the API answers with an error.
                        documento.JsonEnviadoNaApi = objCorpo?.ToString();
                        // Runs once per document because a token refresh inside the previous
                        // iteration leaves WsBaseUri pointing at the token endpoint. Reapplying
                        // the settings restores the slip URI and passes the current token before
                        // each request.
                        PreencherDadosParaComunicacao();
                        RegistrarBoleto(objCorpo, documento);
                    }

                    return listaBoletos;
                case EnumTipoProcessoWebService.ConsultarBoleto:
                    var erroTokenConsultar = ObterEPreencherTokenSeNecessario();
                    if (!string.IsNullOrEmpty(erroTokenConsultar))
                    {
                        RegistroOnlineCobranca.DocumentosDeCobranca.ForEach(d => d.ErrosRegistro.Add(erroTokenConsultar));
                        return RegistroOnlineCobranca.DocumentosDeCobranca;
                    }
                    var listaBoletosConsultar = RegistroOnlineCobranca.DocumentosDeCobranca;
                    foreach (var documento in listaBoletosConsultar)
                    {
                        // The query sends a GET, yet it still builds the full registration body.
                        // That object is handed to ConsultarBoleto and passed on again if a 401
                        // forces a retry.
                        var objCorpo = ObterJsonCorpoApi(documento);
                        PreencherDadosParaComunicacao();
                        ConsultarBoleto(objCorpo, documento);
                    }

                    return listaBoletosConsultar;
                case EnumTipoProcessoWebService.AlteracaoCobrancaVencimento:
                case EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca:
                    var erroTokenAlteracao = ObterEPreencherTokenSeNecessario();
                    if (!string.IsNullOrEmpty(erroTokenAlteracao))
                    {
                        RegistroOnlineCobranca.DocumentosDeCobranca.ForEach(d => d.ErrosRegistro.Add(erroTokenAlteracao));
                        return RegistroOnlineCobranca.DocumentosDeCobranca;
                    }
                    var listaBoletosAlterar = RegistroOnlineCobranca.DocumentosDeCobranca;
                    foreach (var documento in listaBoletosAlterar)
                    {
                        // Due-date change and cancellation share this loop. AlteracaoBoleto
                        // chooses the HTTP method and path from ProcessoWebService.
                        var objCorpo = ObterJsonCorpoApiAlteracao(documento);
                        documento.JsonEnviadoNaApi = objCorpo?.ToString();
                        PreencherDadosParaComunicacao();
                        AlteracaoBoleto(objCorpo, documento);
                    }

                    return listaBoletosAlterar;
                case EnumTipoProcessoWebService.ConsultarBoletoEmLote:
                    var erroConsultaEmLote = ObterEPreencherTokenSeNecessario();
                    if (!string.IsNullOrEmpty(erroConsultaEmLote))
                    {
                        // The batch query starts without input documents, so a token failure is
                        // reported by adding one blank document whose only content is the error
                        // message.
                        RegistroOnlineCobranca.DocumentosDeCobranca.Add(new DocumentoCobranca() { ErrosRegistro = new List<string> { erroConsultaEmLote } });
                        return RegistroOnlineCobranca.DocumentosDeCobranca;
                    }
                    PreencherDadosParaComunicacao();
                    // ConsultarBoletoEmLote appends one new document per slip returned by the API
                    // to the same list that is returned next.
                    ConsultarBoletoEmLote();
                    return RegistroOnlineCobranca.DocumentosDeCobranca;
                default:
                    // The message names the process through GetDescription, so unsupported
                    // processes fail loudly rather than returning an untouched list.
                    throw new Exception("Erro: [" + ProcessoWebService.GetDescription() + "] não implementada para esse banco!");
            }
        }

        /// <summary>
        /// The due-date change sends PATCH to "/{numero}"; cancellation sends POST to
        /// "/{numero}/baixar". The number is ObterNumeroTituloCliente, so NossoNumero "123" becomes
        /// "/00000000000000000123", followed by the agreement number and the key/application pair
        /// in the query string.
        /// </summary>
        private void AlteracaoBoleto(object objCorpo, DocumentoCobranca documentoCobranca)
        {
            var comunicadorWs = (RegistroBoletoOnlineBeldeLorComunicadorV20)ComunicadorWebService;
            var tipo = "";
            var method = Method.PATCH;

            if (ProcessoWebService == EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca)
            {
                tipo = "/baixar";
                method = Method.POST;
            }
            string uri = $"/{ObterNumeroTituloCliente(documentoCobranca)}" + tipo + "?numeroConvenio=" + documentoCobranca.CodigoConvenio + "&" + comunicadorWs.KeyApi + "=" + comunicadorWs.AplicacaoId;
            var retorno = ((IProcessoOnlineComunicador)ComunicadorWebService).ExecutarRequisicao(method, objCorpo, uri);
            // objCorpo travels on so that a token retry inside the response handler can resend the
            // identical body.
            PreencherDadosDaRespostaAlteracao(objCorpo, documentoCobranca, retorno);
        }

        /// <summary>
        /// Maps the converted response onto the document. On success the status depends on the
        /// process. On error the status becomes NaoAlterar, so an existing registration state is
        /// kept, except on a 401, which triggers a fresh token and a full re-run of
        /// AlteracaoBoleto.
        /// </summary>
        private void PreencherDadosDaRespostaAlteracao(object objCorpo, DocumentoCobranca documentoCobranca, object retorno)
        {
            var resposta = ConverteRetornoEmRespostaConsultaOuAlteracao(retorno);
            switch (resposta)
            {
                case RetornoSucessoBaixaAlteracaoBeldeLorApiV20 sucesso:
                    switch (ProcessoWebService)
                    {
                        case EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca:
                            // On cancellation the informational line goes into ErrosRegistro too,
                            // because that list is the only text channel back to the caller. It
                            // includes the bank's cancellation date and time.
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Cancelado;
                            documentoCobranca.ErrosRegistro.Add("Cobrança baixada/cancelada no Banco em [" + sucesso.dataBaixa + " " + sucesso.horarioBaixa + "] pelo processo " + ProcessoWebService.GetDescription() + " Online por API");
                            break;
                        case EnumTipoProcessoWebService.AlteracaoCobrancaVencimento:
                            // A successful due-date change leaves the slip as Confirmado. The
                            // message carries the bank's update date and time.
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Confirmado;
                            documentoCobranca.ErrosRegistro.Add("Cobrança alterada no Banco em [" + sucesso.dataAtualizacao + " " + sucesso.horaAtualizacao + "] pelo processo " + ProcessoWebService.GetDescription() + " Online por API");
                            break;
                        default:
                            throw ExcessaoSeNecessarioParaProcessoNaoConfiguradoParaAlteracao();
                    }
                    break;
                case RetornoErroBeldeLorApiV20 erro:
                    if (erro.ErroToken)
                    {
                        // Clearing both fields forces ObterEPreencherTokenSeNecessario to request
                        // a new token instead of treating the old one as valid until its expiry.
                        RegistroOnlineCobranca.Token = string.Empty;
                        RegistroOnlineCobranca.ValidadeToken = DateTime.MinValue;
                        var erroToken = ObterEPreencherTokenSeNecessario();
                        if (string.IsNullOrEmpty(erroToken))
                        {
                            PreencherDadosParaComunicacao();
                            // This is a recursive call. The new response is handled by a new
                            // invocation of this method, which writes the final status and
                            // messages.
                            AlteracaoBoleto(objCorpo, documentoCobranca);
                        }
                        else
                        {
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                            documentoCobranca.ErrosRegistro.Add(erroToken);
                        }
                    }
                    else if (erro.Errors.Any())
                        erro.Errors.ForEach(erro =>
                        {
                            // Each entry in the detailed error list becomes one "Codigo -
                            // Mensagem" line. All of them set NaoAlterar, so the last one written
                            // decides nothing new.
                            var erroMensagem = erro.Codigo + " - " + erro.Mensagem;
                            documentoCobranca.ErrosRegistro.Add(erroMensagem);
                            documentoCobranca.StatusRegistro =
                                StatusDeBoletoEnum.NaoAlterar;
                        });
                    else
                    {
                        // Used when the body carried no detailed list. codigo has been overwritten
                        // by the converter with the HTTP status, so an example line reads "400 -
                        // mensagem[parametro]".
                        var erroMensagem = erro.codigo + " - " + erro.mensagem + "[" + erro.parametro + "]";
                        documentoCobranca.ErrosRegistro.Add(erroMensagem);
                        documentoCobranca.StatusRegistro =
                            StatusDeBoletoEnum.NaoAlterar;
                    }
                    break;
            }
        }

        /// <summary>
        /// Both processes send numeroConvenio as an integer with symbols removed. Only the due-date
        /// change adds the "S" indicator and a nested alteracaoData object with the new date
        /// formatted with dots as "dd.MM.yyyy".
        /// </summary>
        private object ObterJsonCorpoApiAlteracao(DocumentoCobranca documentoCobranca)
        {
            JsonObject corpoApi = new JsonObject()
            {
                {"numeroConvenio", documentoCobranca.CodigoConvenio.RemovaSimbolos().To<int>()},
            };

            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.AlteracaoCobrancaVencimento:
                    corpoApi.Add("indicadorNovaDataVencimento", "S");
                    JsonObject alteracaoData = new JsonObject()
                    {
                        {"novaDataVencimento", documentoCobranca.DataVencimento.ToString("dd.MM.yyyy")},
                    };
                    corpoApi.Add("alteracaoData", alteracaoData);
                    return corpoApi;
                case EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca:
                    return corpoApi;
                default:
                    throw ExcessaoSeNecessarioParaProcessoNaoConfiguradoParaAlteracao();
            }
        }

        /// <summary>
        /// Returns the exception rather than throwing it, so each caller writes "throw" itself and
        /// the compiler sees the switch branch end.
        /// </summary>
        private Exception ExcessaoSeNecessarioParaProcessoNaoConfiguradoParaAlteracao()
        {
            return new Exception("Processo [" + ProcessoWebService.GetDescription() + "] não implementado para alteraçao de cobrança nesse banco/Layout");
        }

        /// <summary>
        /// Sends a GET for one slip to the same "/{numero}?numeroConvenio=..." path used by
        /// alteration. The raw body is stored in JsonRetornoApi before parsing, and an absent
        /// response leaves an empty string.
        /// </summary>
        private void ConsultarBoleto(object objCorpo, DocumentoCobranca documentoCobranca)
        {
            var comunicadorWs = (RegistroBoletoOnlineBeldeLorComunicadorV20)ComunicadorWebService;
            string uri = $"/{ObterNumeroTituloCliente(documentoCobranca)}?numeroConvenio={documentoCobranca.CodigoConvenio}&{comunicadorWs.KeyApi}={comunicadorWs.AplicacaoId}";
            var retorno = ((IProcessoOnlineComunicador)ComunicadorWebService).ExecutarRequisicao(Method.GET, objCorpo, uri);
            var retornoConertido = ((IRestResponse)retorno)?.Content ?? string.Empty;
            documentoCobranca.JsonRetornoApi = retornoConertido;
            PreencherDadosDaRespostaConsulta(objCorpo, documentoCobranca, retorno);
        }

        /// <summary>
        /// Query filters come from named entries in ParametrosApi. Dates swap "/" for ".", so
        /// "dd/MM/yyyy" becomes "dd.MM.yyyy". Account and branch lose leading zeros before int
        /// conversion, so "001234" becomes 1234. A missing parameter stays null and appears as an
        /// empty value in the query string.
        /// </summary>
        private void ConsultarBoletoEmLote()
        {
            var listaParametros = this.RegistroOnlineCobranca.ParametrosApi;
            var dataInicial = listaParametros.FirstOrDefault(x => x.Nome == "DATA_INICIAL")?.Valor?.Replace('/', '.');
            var dataFinal = listaParametros.FirstOrDefault(x => x.Nome == "DATA_FINAL")?.Valor?.Replace('/', '.');
            var conta = listaParametros.FirstOrDefault(x => x.Nome == "CONTA");
            var contaConvert = conta == null ? null : (int?)conta.Valor.TrimStart(new char[] { '0' }).To<int>();
            var agencia = listaParametros.FirstOrDefault(x => x.Nome == "AGENCIA");
            var agenciaConvert = agencia == null ? null : (int?)agencia.Valor.TrimStart(new char[] { '0' }).To<int>();
            // The situation filter is fixed. The per-slip status is decided later from
            // codigoEstadoTituloCobranca by ObterStatusDeBoletoEmLote.
            var indicadorSituacao = "B";

            var comunicadorWs = (RegistroBoletoOnlineBeldeLorComunicadorV20)ComunicadorWebService;
            string uri = $"?{comunicadorWs.KeyApi}={comunicadorWs.AplicacaoId}&indicadorSituacao={indicadorSituacao}&agenciaBeneficiario={agenciaConvert}&contaBeneficiario={contaConvert}&dataInicioMovimento={dataInicial}&dataFimMovimento={dataFinal}";
            // The GET carries an empty object as body. All filters travel in the query string
            // built just above.
            var retorno = ((IProcessoOnlineComunicador)ComunicadorWebService).ExecutarRequisicao(Method.GET, new object(), uri);

            PreencherDadosDaRespostaConsultaEmLote((IRestResponse)retorno);
        }

        /// <summary>
        /// Sets the status from the bank's state code through ObterStatusRetornoBoleto, which also
        /// rewrites sucesso.status to the matching description. Cancelled slips get that
        /// description as a message. Paid states fill OcorrenciaCobranca as a credit occurrence.
        /// Errors follow the same token-retry and NaoAlterar rules as alteration.
        /// </summary>
        private void PreencherDadosDaRespostaConsulta(object objCorpo, DocumentoCobranca documentoCobranca, object retorno)
        {
            var resposta = ConverteRetornoEmRespostaConsultaOuAlteracao(retorno);
            switch (resposta)
            {
                case RetornoConsultaSucessoBeldeLorApiV20 sucesso:
                    documentoCobranca.StatusRegistro = ObterStatusRetornoBoleto(sucesso);
                    if (documentoCobranca.StatusRegistro == StatusDeBoletoEnum.Cancelado)
                    {
                        // sucesso.status was replaced by the table description in
                        // ObterStatusRetornoBoleto, so the message reads like "Boleto: BAIXADO"
                        // padded with trailing spaces.
                        documentoCobranca.ErrosRegistro.Add("Boleto: "+sucesso.status);
                    }
                    if (documentoCobranca.StatusRegistro == StatusDeBoletoEnum.Baixado)
                    {
                        // Builds a payment occurrence for a settled slip. The fixed
                        // OcorrenciaCodigo "00" and Pagamento = true mark it as a paid credit. The
                        // Pix and document identifiers are copied from the local document rather
                        // than the response.
                        documentoCobranca.OcorrenciaCobranca.Banco = RegistroOnlineCobranca.BancoCodigo;
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Baixado;
                        documentoCobranca.OcorrenciaCobranca.Pagamento = true;
                        // API dates arrive with dots; removing them gives "ddMMyyyy" for
                        // ConverteStringParaData, and the result is reformatted as "dd/MM/yyyy".
                        documentoCobranca.OcorrenciaCobranca.DataCredito = sucesso.dataCreditoLiquidacao.Replace(".", "").ConverteStringParaData().ConverteDataParaString("dd/MM/yyyy");
                        documentoCobranca.OcorrenciaCobranca.DataOcorrencia = sucesso.dataRecebimentoTitulo.Replace(".", "").ConverteStringParaData().ConverteDataParaString("dd/MM/yyyy");
                        documentoCobranca.OcorrenciaCobranca.OcorrenciaCodigo = "00";
                        // In this branch both the credited and the paid value take
                        // valorPagoSacado. The notary branch below takes the credit from
                        // valorCreditoCedente instead.
                        documentoCobranca.OcorrenciaCobranca.ValorCredito = sucesso.valorPagoSacado;
                        documentoCobranca.OcorrenciaCobranca.ValorPago = sucesso.valorPagoSacado;
                        documentoCobranca.OcorrenciaCobranca.ValorJurosPago = sucesso.valorJuroMoraRecebido;
                        documentoCobranca.OcorrenciaCobranca.ValorMultaPaga = sucesso.valorMultaRecebido;
                        documentoCobranca.OcorrenciaCobranca.ValorDesconto = sucesso.valorDescontoUtilizado;
                        documentoCobranca.OcorrenciaCobranca.ValorIof = sucesso.valorImpostoSobreOprFinanceirasRecebidoTitulo;
                        documentoCobranca.OcorrenciaCobranca.ValorAbatimento = sucesso.valorAbatimentoTotal;
                        documentoCobranca.OcorrenciaCobranca.ModalidadeId = (int)documentoCobranca.ModalidadeDeBoleto;
                        documentoCobranca.OcorrenciaCobranca.NossoNumero = documentoCobranca.NossoNumero;
                        documentoCobranca.OcorrenciaCobranca.NumeroControle = documentoCobranca.NumeroControle;
                        documentoCobranca.OcorrenciaCobranca.LinkUrlPix = documentoCobranca.LinkUrlPix;
                        documentoCobranca.OcorrenciaCobranca.QrCodePix = documentoCobranca.QrCodePix;
                        documentoCobranca.OcorrenciaCobranca.TxIdPix = documentoCobranca.TxIdPix;
                        documentoCobranca.OcorrenciaCobranca.NumeroDocumento = documentoCobranca.NumeroDocumento;
                        documentoCobranca.OcorrenciaCobranca.HistoricoDiario = "CR Boleto API " + documentoCobranca.NossoNumero;
                    }
                    // Same occurrence as the settled branch, for the status cast from table
                    // entries 11 and 12. Here ValorCredito comes from valorCreditoCedente rather
                    // than the amount paid.
                    if (documentoCobranca.StatusRegistro == StatusDeBoletoEnum.BaixaEmCartorio)
                    {
                        documentoCobranca.OcorrenciaCobranca.Banco = RegistroOnlineCobranca.BancoCodigo;
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.BaixaEmCartorio;
                        documentoCobranca.OcorrenciaCobranca.Pagamento = true;
                        documentoCobranca.OcorrenciaCobranca.DataCredito = sucesso.dataCreditoLiquidacao.Replace(".", "").ConverteStringParaData().ConverteDataParaString("dd/MM/yyyy");
                        documentoCobranca.OcorrenciaCobranca.DataOcorrencia = sucesso.dataRecebimentoTitulo.Replace(".", "").ConverteStringParaData().ConverteDataParaString("dd/MM/yyyy");
                        documentoCobranca.OcorrenciaCobranca.OcorrenciaCodigo = "00";
                        documentoCobranca.OcorrenciaCobranca.ValorPago = sucesso.valorPagoSacado;
                        documentoCobranca.OcorrenciaCobranca.ValorCredito = sucesso.valorCreditoCedente;
                        documentoCobranca.OcorrenciaCobranca.ValorJurosPago = sucesso.valorJuroMoraRecebido;
                        documentoCobranca.OcorrenciaCobranca.ValorMultaPaga = sucesso.valorMultaRecebido;
                        documentoCobranca.OcorrenciaCobranca.ValorDesconto = sucesso.valorDescontoUtilizado;
                        documentoCobranca.OcorrenciaCobranca.ValorIof = sucesso.valorImpostoSobreOprFinanceirasRecebidoTitulo;
                        documentoCobranca.OcorrenciaCobranca.ValorAbatimento = sucesso.valorAbatimentoTotal;
                        documentoCobranca.OcorrenciaCobranca.ModalidadeId = (int)documentoCobranca.ModalidadeDeBoleto;
                        documentoCobranca.OcorrenciaCobranca.NossoNumero = documentoCobranca.NossoNumero;
                        documentoCobranca.OcorrenciaCobranca.NumeroControle = documentoCobranca.NumeroControle;
                        documentoCobranca.OcorrenciaCobranca.LinkUrlPix = documentoCobranca.LinkUrlPix;
                        documentoCobranca.OcorrenciaCobranca.QrCodePix = documentoCobranca.QrCodePix;
                        documentoCobranca.OcorrenciaCobranca.TxIdPix = documentoCobranca.TxIdPix;
                        documentoCobranca.OcorrenciaCobranca.NumeroDocumento = documentoCobranca.NumeroDocumento;
                        documentoCobranca.OcorrenciaCobranca.HistoricoDiario = "CR Boleto API " + documentoCobranca.NossoNumero;
                    }
                    break;
                case RetornoErroBeldeLorApiV20 erro:
                    if (erro.ErroToken)
                    {
                        RegistroOnlineCobranca.Token = string.Empty;
                        RegistroOnlineCobranca.ValidadeToken = DateTime.MinValue;
                        var erroToken = ObterEPreencherTokenSeNecessario();
                        if (string.IsNullOrEmpty(erroToken))
                        {
                            PreencherDadosParaComunicacao();
                            // A new token leads to a recursive ConsultarBoleto, which also
                            // overwrites JsonRetornoApi with the second response.
                            ConsultarBoleto(objCorpo, documentoCobranca);
                        }
                        else
                        {
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                            documentoCobranca.ErrosRegistro.Add(erroToken);
                        }
                    }
                    else if (erro.Errors.Any())
                        erro.Errors.ForEach(erro =>
                        {
                            var erroMensagem = erro.Codigo + " - " + erro.Mensagem;
                            documentoCobranca.ErrosRegistro.Add(erroMensagem);
                            documentoCobranca.StatusRegistro =
                                StatusDeBoletoEnum.NaoAlterar;
                        });
                    else
                    {
                        var erroMensagem = erro.codigo + " - " + erro.mensagem + "[" + erro.parametro + "]";
                        documentoCobranca.ErrosRegistro.Add(erroMensagem);
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                    }

                    break;
            }
        }

        /// <summary>
        /// Parses the body twice: typed through the deserializer to read values, and as a raw
        /// JArray to keep each slip's own JSON text. Every returned slip becomes a new
        /// DocumentoCobranca appended to the shared list. An error response becomes one blank
        /// document carrying messages, unless a 401 leads to a token refresh and a full re-run.
        /// </summary>
        private void PreencherDadosDaRespostaConsultaEmLote(RestSharp.IRestResponse retorno)
        {
            var resposta = ConverteRetornoEmRespostaConsultaEmLote(retorno);
            JArray boletosJson;
            switch (resposta)
            {
                case RetornoSucessoConsultaEmLoteBeldeLorV20 sucesso:
                    var boletoRetornoJson = JObject.Parse(retorno.Content);
                    boletosJson = boletoRetornoJson["boletos"] as JArray;

                    sucesso.boletos.ForEach(boleto =>
                    {
                        var documentoCobranca = new DocumentoCobranca();
                        // The difference between paid and current value is split into interest or
                        // discount. For example, paid 105 and current 100 give 5, recorded as
                        // ValorJurosPago 5. Paid 95 gives -5, recorded as ValorDesconto 5. Equal
                        // values give zero for both.
                        var valorDevido = boleto.valorPago - boleto.valorAtual;
                        var jurosPago = valorDevido > 0;
                        // Matches the raw entry by comparing the numeroBoletoBB text. When nothing
                        // matches, or the body has no "boletos" array, JsonRetornoApi falls back
                        // to an empty string.
                        var boletoJson = boletosJson?.FirstOrDefault(b => (string)b["numeroBoletoBB"] == boleto.numeroBoletoBB);
                        
                        documentoCobranca.OcorrenciaCobranca.ValorPago = boleto.valorPago;
                        documentoCobranca.StatusRegistro = ObterStatusDeBoletoEmLote(boleto);
                        // Only state code 6, mapped to Baixado, counts as a payment. Cancelled and
                        // other slips are still added, with Pagamento false.
                        documentoCobranca.OcorrenciaCobranca.Pagamento = documentoCobranca.StatusRegistro == StatusDeBoletoEnum.Baixado;
                        // The null-conditional chain leaves the occurrence dates null when the API
                        // omits a date. The DateTime fields below fall back to DateTime.MinValue
                        // instead.
                        documentoCobranca.OcorrenciaCobranca.DataCredito = boleto.dataCredito?.Replace(".", "").ConverteStringParaData().ConverteDataParaString("dd/MM/yyyy");
                        documentoCobranca.OcorrenciaCobranca.DataOcorrencia = boleto.dataMovimento?.Replace(".", "").ConverteStringParaData().ConverteDataParaString("dd/MM/yyyy");
                        documentoCobranca.OcorrenciaCobranca.DataVencimentoTitulo = boleto.dataVencimento?.Replace(".", "").ConverteStringParaData().ConverteDataParaString("dd/MM/yyyy");
                        documentoCobranca.OcorrenciaCobranca.ValorCredito = boleto.valorAtual;
                        documentoCobranca.DataVencimento = boleto.dataVencimento?.Replace(".", "").ConverteStringParaData() ?? DateTime.MinValue;
                        documentoCobranca.DataProcessamento = boleto.dataMovimento?.Replace(".", "").ConverteStringParaData() ?? DateTime.MinValue;
                        documentoCobranca.OcorrenciaCobranca.OcorrenciaCodigo = "00";//fixo de aprovado no beldelor
                        // Leading zeros are trimmed from the slip number, so "00031" becomes "31".
                        // HistoricoDiario below keeps the untrimmed number.
                        documentoCobranca.OcorrenciaCobranca.NossoNumero = boleto.numeroBoletoBB.TrimStart(new char[] { '0' });
                        documentoCobranca.NossoNumero = boleto.numeroBoletoBB.TrimStart(new char[] { '0' });
                        documentoCobranca.OcorrenciaCobranca.Banco = RegistroOnlineCobranca.BancoCodigo;
                        documentoCobranca.NumeroBanco = RegistroOnlineCobranca.BancoCodigo;
                        documentoCobranca.OcorrenciaCobranca.HistoricoDiario = "CR Boleto API " + boleto.numeroBoletoBB;
                        // These documents are created from the response, not loaded locally, so
                        // matching downstream is set to use the NossoNumero.
                        documentoCobranca.BoletoIdentificadoPor = BoletoIdentificadoPorEnum.NossoNumero;
                        documentoCobranca.CodigoConvenio = boleto.carteiraConvenio.ToString();
                        documentoCobranca.JsonRetornoApi = boletoJson?.ToString() ?? string.Empty;
                        documentoCobranca.OcorrenciaCobranca.ValorJurosPago = jurosPago ? valorDevido : 0;
                        documentoCobranca.OcorrenciaCobranca.ValorDesconto = !jurosPago ? Math.Abs(valorDevido) : 0;
                        
                        RegistroOnlineCobranca.DocumentosDeCobranca.Add(documentoCobranca);
                    });
                    break;
                case RetornoErroBeldeLorApiV20 erro:
                    // One blank document carries the batch error, because no per-slip documents
                    // exist to attach it to.
                    var documento = new DocumentoCobranca();
                    if (erro.ErroToken)
                    {
                        RegistroOnlineCobranca.Token = string.Empty;
                        RegistroOnlineCobranca.ValidadeToken = DateTime.MinValue;
                        var erroTokenConsultar = ObterEPreencherTokenSeNecessario();
                        if (string.IsNullOrEmpty(erroTokenConsultar))
                        {
                            PreencherDadosParaComunicacao();
                            // The re-run of ConsultarBoletoEmLote handles its own response and
                            // adds its own documents to the list.
                            ConsultarBoletoEmLote();
                        }
                        else
                        {
                            documento.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                            documento.ErrosRegistro.Add(erroTokenConsultar);
                        }
                    }
                    else
                    {
                        if (erro.Errors.Any())
                            erro.Errors.ForEach(erro =>
                            {
                                var erroMensagem = erro.Codigo + " - " + erro.Mensagem;
                                documento.ErrosRegistro.Add(erroMensagem);
                                documento.StatusRegistro =
                                    StatusDeBoletoEnum.NaoAlterar;
                            });
                        else
                        {
                            var erroMensagem = erro.codigo + " - " + erro.mensagem + "[" + erro.parametro + "]";
                            documento.ErrosRegistro.Add(erroMensagem);
                            documento.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                        }
                        // The error document is added only in this non-token branch, after every
                        // message has been collected on it.
                        RegistroOnlineCobranca.DocumentosDeCobranca.Add(documento);
                    }
                    break;
            }
        }

        /// <summary>
        /// Batch state codes: 6 becomes Baixado, 7 becomes Cancelado, and every other code becomes
        /// NaoAlterar. In the table below, 6 is "LIQUIDADO" and 7 is "BAIXADO".
        /// </summary>
        private StatusDeBoletoEnum ObterStatusDeBoletoEmLote(RetornoSucessoBoletosV20 boleto)
        {
            switch (boleto.codigoEstadoTituloCobranca)
            {
                case 6:
                    return StatusDeBoletoEnum.Baixado;
                case 7:
                    return StatusDeBoletoEnum.Cancelado;
                default:
                    return StatusDeBoletoEnum.NaoAlterar;
            }
        }

        /// <summary>
        /// Lookup of the bank's two-digit state codes used by the single-slip query. Descricao is
        /// padded to a common width, and StatusTitulo is cast directly to StatusDeBoletoEnum by
        /// ObterStatusRetornoBoleto. A new list is built on every call.
        /// </summary>
        private List<OcorrenciaBancariaMotivo> ObterListaMotivoOcorrencia()
        {
            return new List<OcorrenciaBancariaMotivo>{
                new OcorrenciaBancariaMotivo{Codigo = "01", Descricao = "NORMAL                               ", StatusTitulo = 3},
                new OcorrenciaBancariaMotivo{Codigo = "02", Descricao = "MOVIMENTO CARTORIO                   ", StatusTitulo = 3},
                new OcorrenciaBancariaMotivo{Codigo = "03", Descricao = "EM CARTORIO                          ", StatusTitulo = 3},
                new OcorrenciaBancariaMotivo{Codigo = "04", Descricao = "TITULO COM OCORRENCIA DE CARTORIO    ", StatusTitulo = 3},
                new OcorrenciaBancariaMotivo{Codigo = "05", Descricao = "PROTESTADO ELETRONICO                ", StatusTitulo = 3},
                new OcorrenciaBancariaMotivo{Codigo = "06", Descricao = "LIQUIDADO                            ", StatusTitulo = 4},
                new OcorrenciaBancariaMotivo{Codigo = "07", Descricao = "BAIXADO                              ", StatusTitulo = 5},
                new OcorrenciaBancariaMotivo{Codigo = "08", Descricao = "TITULO COM PENDENCIA DE CARTORIO     ", StatusTitulo = 3},
                new OcorrenciaBancariaMotivo{Codigo = "09", Descricao = "TITULO PROTESTADO MANUAL             ", StatusTitulo = 3},
                new OcorrenciaBancariaMotivo{Codigo = "10", Descricao = "TITULO BAIXADO/PAGO EM CARTORIO      ", StatusTitulo = 5},
                new OcorrenciaBancariaMotivo{Codigo = "11", Descricao = "TITULO LIQUIDADO/PROTESTADO          ", StatusTitulo = 11},
                new OcorrenciaBancariaMotivo{Codigo = "12", Descricao = "TITULO LIQUID/PGCRTO                 ", StatusTitulo = 11},
                new OcorrenciaBancariaMotivo{Codigo = "13", Descricao = "TITULO PROTESTADO AGUARDANDO BAIXA   ", StatusTitulo = 3},
                new OcorrenciaBancariaMotivo{Codigo = "14", Descricao = "TITULO EM LIQUIDACAO                 ", StatusTitulo = 4},
                new OcorrenciaBancariaMotivo{Codigo = "15", Descricao = "TITULO AGENDADO                      ", StatusTitulo = 3},
                new OcorrenciaBancariaMotivo{Codigo = "16", Descricao = "TITULO CREDITADO                     ", StatusTitulo = 4},
                new OcorrenciaBancariaMotivo{Codigo = "17", Descricao = "PAGO EM CHEQUE - AGUARD.LIQUIDACAO   ", StatusTitulo = 3},
                new OcorrenciaBancariaMotivo{Codigo = "18", Descricao = "PAGO PARCIALMENTE                    ", StatusTitulo = 4},
                new OcorrenciaBancariaMotivo{Codigo = "19", Descricao = "PAGO PARCIALMENTE CREDITADO          ", StatusTitulo = 4},
                new OcorrenciaBancariaMotivo{Codigo = "21", Descricao = "TITULO AGENDADO COMPE                ", StatusTitulo = 3},
                new OcorrenciaBancariaMotivo{Codigo = "80", Descricao = "EM PROCESSAMENTO (ESTADO TRANSITÓRIO)", StatusTitulo = 3}
            };
        }

        /// <summary>
        /// Formats the numeric state with "00", so 6 becomes "06", and finds the table entry. When
        /// the LIQUIDAR_PAGAMENTO_AGENDADO parameter is "S" in any case, codes 15 and 21 are
        /// treated as Baixado. An unknown code yields a null status text and the enum value 0.
        /// </summary>
        private StatusDeBoletoEnum ObterStatusRetornoBoleto(RetornoConsultaSucessoBeldeLorApiV20 sucesso)
        {
            var usarStatusBaixadoAgendado = this.RegistroOnlineCobranca.ParametrosApi.FirstOrDefault(x => x.Nome.Equals("LIQUIDAR_PAGAMENTO_AGENDADO"))?.Valor ?? string.Empty;
            List<int> statusLiquidados = new List<int>() { 15, 21 };
            var statusTitulo = ObterListaMotivoOcorrencia().FirstOrDefault(x => x.Codigo == sucesso.codigoEstadoTituloCobranca.ToString("00"));
            // An unmatched code contributes 0 through the null-coalescing operator. 0 is not in
            // the list, so it falls to the else branch.
            if (usarStatusBaixadoAgendado.EmMaiusculo() == "S" && statusLiquidados.Contains(statusTitulo?.Codigo.To<int>() ?? 0))
            {
                sucesso.status = StatusDeBoletoEnum.Baixado.GetDescription();
                return StatusDeBoletoEnum.Baixado;
            }
            else
            {
                sucesso.status = statusTitulo?.Descricao;
                return (StatusDeBoletoEnum)(statusTitulo?.StatusTitulo ?? 0);
            }
        }

        /// <summary>
        /// Clears the cached token so the test always requests a fresh one. It returns either a
        /// success text containing the stored "type token" string or the error message from the
        /// token call.
        /// </summary>
        protected override object TestarComunicacaoComunicacao()
        {
            RegistroOnlineCobranca.Token = string.Empty;
            RegistroOnlineCobranca.ValidadeToken = DateTime.MinValue;
            var erro = ObterEPreencherTokenSeNecessario();
            return string.IsNullOrEmpty(erro) ? $"Teste de comunicação realizado com sucesso! Token Gerado:[{RegistroOnlineCobranca.Token}]" : erro;
        }

        /// <summary>
        /// Registration posts the body to the base URI with only the key/application pair in the
        /// query string. The raw body is kept on the document before ConverteRetornoEmResposta
        /// parses it.
        /// </summary>
        private void RegistrarBoleto(object objCorpo, DocumentoCobranca documentoCobranca)
        {
            var comunicadorWs = (RegistroBoletoOnlineBeldeLorComunicadorV20)ComunicadorWebService;
            var uri = "?" + comunicadorWs.KeyApi + "=" + comunicadorWs.AplicacaoId;
            var retorno = ((IProcessoOnlineComunicador)ComunicadorWebService).ExecutarRequisicao(Method.POST, objCorpo, uri);
            var retornoConertido = ((IRestResponse)retorno)?.Content ?? string.Empty;
            documentoCobranca.JsonRetornoApi = retornoConertido;

            var resposta = ConverteRetornoEmResposta(retorno);
            PreencherDadosDaResposta(objCorpo, documentoCobranca, resposta);
        }

        /// <summary>
        /// Status 200 and 201 are deserialized into the success type for the current process, and
        /// any other process throws. Every other status becomes a RetornoErroBeldeLorApiV20 whose
        /// codigo is overwritten with the numeric HTTP status. Only 401 sets ErroToken, which the
        /// callers use to trigger a token refresh and retry.
        /// </summary>
        private object ConverteRetornoEmRespostaConsultaOuAlteracao(object retorno)
        {
            var restResponse = (IRestResponse)retorno;

            switch ((int)restResponse.StatusCode)
            {
                case 200:
                case 201:
                    switch (ProcessoWebService)
                    {
                        case EnumTipoProcessoWebService.ConsultarBoleto:
                            return new JsonDeserializer().Deserialize<RetornoConsultaSucessoBeldeLorApiV20>(restResponse);
                        case EnumTipoProcessoWebService.AlteracaoCobrancaVencimento:
                        case EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca:
                            return new JsonDeserializer().Deserialize<RetornoSucessoBaixaAlteracaoBeldeLorApiV20>(restResponse);
                        default:
                            throw ExcessaoSeNecessarioParaProcessoNaoConfiguradoParaAlteracao();
                    }
                case 400:
                case 403:
                    var erroApi400 = ObterErrosConsultaOuAlteracao(restResponse);
                    erroApi400.codigo = ((int)restResponse.StatusCode).ToString();
                    return erroApi400;
                case 401:
                    var erroApi401 = ObterErrosConsultaOuAlteracao(restResponse);
                    erroApi401.ErroToken = true;
                    erroApi401.codigo = ((int)restResponse.StatusCode).ToString();
                    return erroApi401;
                default:
                    var erroApiGenerica = ObterErrosConsultaOuAlteracao(restResponse);
                    erroApiGenerica.codigo = ((int)restResponse.StatusCode).ToString();
                    return erroApiGenerica;
            }
        }

        /// <summary>
        /// Same mapping for the batch query. 400 and 500 share a case, and every non-success status
        /// ends with codigo set to the HTTP status number.
        /// </summary>
        private object ConverteRetornoEmRespostaConsultaEmLote(object retorno)
        {
            var restResponse = (IRestResponse)retorno;

            switch ((int)restResponse.StatusCode)
            {
                case 200:
                case 201:
                    return new JsonDeserializer().Deserialize<RetornoSucessoConsultaEmLoteBeldeLorV20>(restResponse);
                case 400:
                case 500:
                    var erroApi400 = ObterErrosConsultaEmLote(restResponse);
                    erroApi400.codigo = ((int)restResponse.StatusCode).ToString();
                    return erroApi400;
                case 401:
                    var erroApi401 = ObterErrosConsultaEmLote(restResponse);
                    erroApi401.ErroToken = true;
                    erroApi401.codigo = ((int)restResponse.StatusCode).ToString();
                    return erroApi401;
                default:
                    var erroApiGenerica = ObterErrosConsultaEmLote(restResponse);
                    erroApiGenerica.codigo = ((int)restResponse.StatusCode).ToString();
                    return erroApiGenerica;
            }
        }

        /// <summary>
        /// Registration responses use ObterErros, which also merges the alternate error list, so
        /// PreencherDadosDaResposta can read a single Errors list.
        /// </summary>
        private object ConverteRetornoEmResposta(object retorno)
        {
            var restResponse = (IRestResponse)retorno;

            switch ((int)restResponse.StatusCode)
            {
                case 200:
                case 201:
                    return new JsonDeserializer().Deserialize<RetornoSucessoBeldeLorApiV20>(restResponse);
                case 400:
                case 403:
                    var erroApi403 = ObterErros(restResponse);
                    erroApi403.codigo = ((int)restResponse.StatusCode).ToString();
                    return erroApi403;
                case 401:
                    var erroApi401 = ObterErros(restResponse);
                    erroApi401.ErroToken = true;
                    erroApi401.codigo = ((int)restResponse.StatusCode).ToString();
                    return erroApi401;
                default:
                    var erroApiGenerica = ObterErros(restResponse);
                    erroApiGenerica.codigo = ((int)restResponse.StatusCode).ToString();
                    return erroApiGenerica;
            }
        }

        /// <summary>
        /// On success the slip becomes Confirmado and takes the bank number (leading zeros trimmed)
        /// and the digitable line. Pix data is copied only when GerarQrCodePix is on. Errors
        /// normally reject the slip, but codes listed in codigosParaNãoAtualizarStatusBoleto set
        /// NaoAlterar and keep the bank's own text.
        /// </summary>
        private void PreencherDadosDaResposta(object objCorpo, DocumentoCobranca documentoCobranca, object resposta)
        {
            List<string> codigosParaNãoAtualizarStatusBoleto = new List<string>()
            {
                "4432632.1",
            };

            switch (resposta)
            {
                case RetornoSucessoBeldeLorApiV20 sucesso:
                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Confirmado;
                    documentoCobranca.NossoNumero = sucesso.numero.TrimStart(new char[] { '0' });
                    documentoCobranca.LinhaDigitavel = sucesso.linhaDigitavel;
                    // When Pix generation is on, qrCode is read without a null check, so the
                    // response must include it.
                    if (RegistroOnlineCobranca.GerarQrCodePix)
                    {
                        documentoCobranca.QrCodePix = sucesso.qrCode.emv;
                        documentoCobranca.LinkUrlPix = sucesso.qrCode.url;
                        documentoCobranca.TxIdPix = sucesso.qrCode.txId;
                    }
                    break;
                case RetornoErroBeldeLorApiV20 erro:
                    if (erro.ErroToken)
                    {
                        RegistroOnlineCobranca.Token = string.Empty;
                        RegistroOnlineCobranca.ValidadeToken = DateTime.MinValue;
                        var erroToken = ObterEPreencherTokenSeNecessario();
                        if (string.IsNullOrEmpty(erroToken))
                        {
                            PreencherDadosParaComunicacao();
                            RegistrarBoleto(objCorpo, documentoCobranca);
                        }
                        else
                        {
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Rejeitado;
                            documentoCobranca.ErrosRegistro.Add(erroToken);
                        }
                    }
                    else if (erro.Errors.Any())
                        erro.Errors.ForEach(erro =>
                        {
                            // ObterErroPorCodigo returns a key/value pair. A null Key means the
                            // code has no local entry, and the bank's own code and message are
                            // used instead.
                            var erroComp = TabelasRegistroBoletoOnlineBeldeLorV20.ObterErroPorCodigo(erro.Codigo);
                            var erroMensagem = erroComp.Key != null ? erroComp.Key + " - " + erroComp.Value : erro.Codigo + " - " + erro.Mensagem;
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Rejeitado;
                            // This check runs after the Rejeitado assignment, so a listed code
                            // overrides both the message and the status of that entry.
                            if (codigosParaNãoAtualizarStatusBoleto.Contains(erro.Codigo))
                            {
                                erroMensagem = erro.Codigo + " - " + erro.Mensagem;
                                documentoCobranca.StatusRegistro =
                                    StatusDeBoletoEnum.NaoAlterar;
                            }

                            documentoCobranca.ErrosRegistro.Add(erroMensagem);
                        });
                    else
                    {
                        var erroComp = TabelasRegistroBoletoOnlineBeldeLorV20.ObterErroPorCodigo(erro.codigo);
                        // This fallback works like the listed-errors path, but it uses the
                        // top-level fields. For an unlisted code the text adds the parameter in
                        // brackets.
                        var erroMensagem = erroComp.Key != null ? erroComp.Key + " - " + erroComp.Value : erro.codigo + " - " + erro.mensagem + "[" + erro.parametro + "]";
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Rejeitado;
                        if (codigosParaNãoAtualizarStatusBoleto.Contains(erro.codigo))
                        {
                            erroMensagem = erro.codigo + " - " + erro.mensagem;
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                        }

                        documentoCobranca.ErrosRegistro.Add(erroMensagem);
                    }

                    break;
            }
        }

        /// <summary>
        /// Copies the current token, slip URI and credentials from the shared settings onto the
        /// communicator. It must run after ObterEPreencherTokenSeNecessario, which leaves the token
        /// URI and the scope in place of the third key.
        /// </summary>
        private void PreencherDadosParaComunicacao()
        {
            ComunicadorWebService.Token = RegistroOnlineCobranca.Token;
            ComunicadorWebService.WsBaseUri = RegistroOnlineCobranca.WsUriRegistro;
            ComunicadorWebService.ChaveAutenticacao1 = RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = RegistroOnlineCobranca.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = RegistroOnlineCobranca.ChaveAutenticacao3;
            ComunicadorWebService.TipoDeAmbiente = RegistroOnlineCobranca.TipoDeAmbiente;
        }

        /// <summary>
        /// Returns null when the cached token is non-empty and still before its expiry. Otherwise
        /// it points the communicator at the token URI, puts the two space-separated scopes into
        /// ChaveAutenticacao3 in place of the configured third key, and requests a token. It
        /// returns a message on failure and null on success.
        /// </summary>
        private string ObterEPreencherTokenSeNecessario()
        {
            if (!string.IsNullOrEmpty(RegistroOnlineCobranca.Token) && RegistroOnlineCobranca.ValidadeToken > DateTime.Now) return null;

            var scope = "cobrancas.boletos-requisicao cobrancas.boletos-info";
            ComunicadorWebService.WsBaseUri = RegistroOnlineCobranca.WsUriToken;
            ComunicadorWebService.ChaveAutenticacao1 = RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = RegistroOnlineCobranca.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = scope;
            ComunicadorWebService.TipoDeAmbiente = RegistroOnlineCobranca.TipoDeAmbiente;

            var resultado = ((IProcessoOnlineComunicador)ComunicadorWebService).ObterToken(null);
            // Any result that is not exactly a TokenBeldeLorApiV20 is cast to the error type.
            // A result of another type would throw here instead of producing a message.
            if (resultado.GetType() != typeof(TokenBeldeLorApiV20))
            {
                var erro = (RetornoErroBeldeLorApiV20)resultado;
                var erroComp = TabelasRegistroBoletoOnlineBeldeLorV20.ObterErroPorCodigo(erro.codigo);
                var erroMensagem = erroComp.Key != null ? erroComp.Key + " - " + erroComp.Value : erro.codigo + " - " + erro.mensagem + " [" + erro.parametro + "]";
                return erroMensagem;
            }

            var token = (TokenBeldeLorApiV20)resultado;
            // Stored as "token_type access_token", for example "Bearer abc", ready to be sent as
            // the authorization value.
            RegistroOnlineCobranca.Token = token.token_type + " " + token.access_token;
            // expires_in is in seconds, so 600 makes the token valid for ten minutes from now,
            // measured with the local clock.
            RegistroOnlineCobranca.ValidadeToken = DateTime.Now.AddSeconds(token.expires_in);
            return null;
        }

        /// <summary>
        /// Builds the registration body in field order: agreement, portfolio and its variation
        /// (from the account's OutrasInformacoes1), modality, dates, amounts, protest, acceptance,
        /// title type, identifiers, discounts, interest, fine, payer, final beneficiary,
        /// negativation and Pix flag. Numeric fields use To&lt;int&gt;, and dates use the dotted
        /// "dd.MM.yyyy" format.
        /// </summary>
        private object ObterJsonCorpoApi(DocumentoCobranca documentoCobranca)
        {
            JsonObject corpoApi = new JsonObject()
            {
                {"numeroConvenio", documentoCobranca.CodigoConvenio.RemovaSimbolos().To<int>()},
                {"numeroCarteira", documentoCobranca.Carteira.To<int>()},
                {"numeroVariacaoCarteira", (this.RegistroOnlineCobranca.ContaCorrenteCobranca.OutrasInformacoes1).To<int>()},
            };
            corpoApi.Add("codigoModalidade", ObterModalidadeDeCobranca());
            corpoApi.Add("dataEmissao", documentoCobranca.DataDocumento.ToString("dd.MM.yyyy"));
            corpoApi.Add("dataVencimento", documentoCobranca.DataVencimento.ToString("dd.MM.yyyy"));
            // Amounts go out as doubles rounded to two decimals. For example, 10.005 rounds to
            // 10.0 under the default banker's rounding.
            corpoApi.Add("valorOriginal", Math.Round(documentoCobranca.ValorDocumento.To<double>(), 2));
            corpoApi.Add("valorAbatimento", Math.Round(documentoCobranca.ValorAbatimento.To<double>(), 2));

            PreencherProtesto(corpoApi, documentoCobranca);

            // Late payment is accepted only when a positive limit of days exists. The day count is
            // sent even when it is 0.
            var aceiteVencido = documentoCobranca.DiaLimitePagamento > 0 ? "S" : "N";
            corpoApi.Add("indicadorAceiteTituloVencido", aceiteVencido);
            corpoApi.Add("numeroDiasLimiteRecebimento", documentoCobranca.DiaLimitePagamento);
            corpoApi.Add("codigoAceite", documentoCobranca.Aceito);
            PreencherTipoDeDocumento(corpoApi, documentoCobranca);

            corpoApi.Add("indicadorPermissaoRecebimentoParcial", "N");
            // The underscore becomes a space, leading zeros are trimmed, and the value is
            // left-padded to eight characters, keeping the first eight. So "0042" becomes
            // "00000042" and "123456789" becomes "12345678". A null document number sends null.
            corpoApi.Add("numeroTituloBeneficiario", documentoCobranca.NumeroDocumento?.Replace("_", " ").TrimStart(new char[] { '0' }).PadLeft(8, '0').Substring(0, 8));
            corpoApi.Add("campoUtilizacaoBeneficiario", "");
            corpoApi.Add("numeroTituloCliente", ObterNumeroTituloCliente(documentoCobranca));
            corpoApi.Add("textoMensagemBloquetoOcorrencia", documentoCobranca.Observacao ?? "");

            PreencherDescontos(corpoApi, documentoCobranca);
            PreencherJuros(corpoApi, documentoCobranca);
            PreencherMulta(corpoApi, documentoCobranca);
            PreencherPagador(corpoApi, documentoCobranca);
            PreencherAvalista(corpoApi, documentoCobranca);
            // Negativation days are sent only when the document is flagged to negativate. In every
            // other case the field is 0.
            var diasProtesto = 0;
            if (documentoCobranca.ProtestoNegativacao == TipoProtestoNegativacaoEnum.Negativar)
            {
                diasProtesto = documentoCobranca.DiasProtesto;
            }

            corpoApi.Add("quantidadeDiasNegativacao", diasProtesto);

            // The agency code "10" is added only when negativation days are positive.
            if (diasProtesto > 0)
            {
                corpoApi.Add("orgaoNegativador", "10");
            }

            var indicadorPix = RegistroOnlineCobranca.GerarQrCodePix == true ? "S" : "N";
            corpoApi.Add("indicadorPix", indicadorPix);

            return corpoApi;
        }

        /// <summary>
        /// Pads the symbol-free NossoNumero to 20 characters with leading zeros. Longer values are
        /// not cut. The same number is used in the body and in the query and alteration paths.
        /// </summary>
        private static string ObterNumeroTituloCliente(DocumentoCobranca documentoCobranca)
        {
            return documentoCobranca.NossoNumero.RemovaSimbolos().PadLeft(20, '0');
        }

        /// <summary>
        /// Leaves out beneficiarioFinal when the guarantor's trimmed name is empty. Type and number
        /// of inscription are added only when a CNPJ/CPF is present.
        /// </summary>
        private void PreencherAvalista(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            if (string.IsNullOrEmpty(documentoCobranca.SacadorAvalista?.Nome?.Trim())) return;
            var avalista = new JsonObject
            {
                { "nome", documentoCobranca.SacadorAvalista?.Nome?.Trim() }
            };
            if (!string.IsNullOrEmpty(documentoCobranca.SacadorAvalista.CnpjCpf))
            {
                avalista.Add("tipoInscricao", ObterTipoDeInscricao(documentoCobranca.SacadorAvalista.TipoDeInscricao));
                avalista.Add("numeroInscricao", documentoCobranca.SacadorAvalista?.CnpjCpf?.RemovaSimbolos());
            }


            objCorpo.Add("beneficiarioFinal", avalista);
        }

        /// <summary>
        /// Cpf gives 1, and any other inscription type gives 2.
        /// </summary>
        private static int ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico tipoDeInscricao)
        {
            return tipoDeInscricao == EnumTipoDeInscricaoGenerico.Cpf ? 1 : 2;
        }

        /// <summary>
        /// A Normal modality account sends 1, and every other modality sends 4.
        /// </summary>
        private int ObterModalidadeDeCobranca()
        {
            return RegistroOnlineCobranca.ContaCorrenteCobranca.ModalidadeDeCobranca == ModalidadeDeBoletoEnum.Normal ? 1 : 4;
        }

        /// <summary>
        /// Uses the first Protesto message meant for the remittance (alone or together with the
        /// slip). The day count is 0 when none exists, and the field is always written.
        /// </summary>
        private static void PreencherProtesto(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            List<DestinoMensagenEnum> tipoDestino = new List<DestinoMensagenEnum>() { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            var protesto = documentoCobranca.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto && tipoDestino.Contains(x.DestinoEnum));
            var diasProtesto = protesto != null ? protesto.DiasAplicar : 0;
            objCorpo.Add("quantidadeDiasProtesto", diasProtesto);
        }

        private void PreencherTipoDeDocumento(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            var codigoTipoDocumento = ObterEspecieDeDocumento(documentoCobranca);
            objCorpo.Add("codigoTipoTitulo", codigoTipoDocumento.Item1);
            objCorpo.Add("descricaoTipoTitulo", codigoTipoDocumento.Item2);
        }

        /// <summary>
        /// Maps in two steps: the layout table turns the local TipoDocumento into an API number,
        /// and ObterEspecieDocumentoApi turns that number into the abbreviation. In a CNAB400
        /// layout, "02" becomes "12" and then "NP". In the 240 table, "03" is missing, so the
        /// default pair has a null Value, "99" is used, and the result is "OUT".
        /// </summary>
        private Tuple<string, string> ObterEspecieDeDocumento(DocumentoCobranca documentoCobranca)
        {
            List<KeyValuePair<string, string>> especieListaDePara = ObterDeParaEspecieDocApi();

            var especie = especieListaDePara.FirstOrDefault(x => x.Key == documentoCobranca.TipoDocumento);

            List<KeyValuePair<string, string>> docApi = ObterEspecieDocumentoApi();
            var Doc = docApi.FirstOrDefault(x => x.Key == (especie.Value ?? "99"));
            // A default KeyValuePair has a null Key, which signals no match. The fallback sends
            // the code for "other".
            if (Doc.Key == null)
            {
                Doc = new KeyValuePair<string, string>("99", "OUT");
            }
            return new Tuple<string, string>(Doc.Key, Doc.Value); 
        }

        /// <summary>
        /// API title-type numbers and abbreviations, built as a Dictionary so that duplicate keys
        /// would fail at construction, then turned into a list for the LINQ lookups.
        /// </summary>
        private static List<KeyValuePair<string, string>> ObterEspecieDocumentoApi()
        {
            var EspecieDocumento = new Dictionary<string, string>
            {
                //https://docs.developers.bb.com.br/cobrancas-V2/reference/emitirboleto
                //Descrição		                Valor
                //Cheque 		                CH
                //Duplicata mercantil 	    DM
                //Duplicata mercantil por indicação	DMI
                //Duplicata de serviço 	    DS
                //Duplicata de serviço por indicação	DSI
                //Duplicata rural       	DR
                //Letra de câmbio	            LC
                //Nota de crédito comercial	NCC
                //Nota de crédito à exportação	NCE
                //Nota de crédito industrial	NCI
                //Nota de crédito rural 	    NCR
                //Nota promissória	        NP
                //Nota promissória rural	    NPR
                //Triplicata mercantil	TM
                //Triplicata de serviço	TS
                //Nota de seguro	            NS
                //Recibo	                    RC
                //Fatura	                    FAT
                //Nota de débito	            ND
                //Apólice de seguro 	        AS
                //Mensalidade escolar	        ME
                //Parcela de consórcio	    PC
                //Diversos	                DAU
                //Diversos - espécie	        DAE
                //Diversos - mercantil	    DAM
                {"1", "CH"},
                {"2", "DM"},
                {"3", "DMI"},
                {"4", "DS"},
                {"5", "DSI"},
                {"6", "DR"},
                {"7", "LC"},
                {"8", "NCC"},
                {"9", "NCE"},
                {"10", "NCI"},
                {"11", "NCR"},
                {"12", "NP"},
                {"13", "NPR"},
                {"14", "TM"},
                {"15", "TS"},
                {"16", "NS"},
                {"17", "RC"},
                {"18", "FAT"},
                {"19", "ND"},
                {"20", "AS"},
                {"21", "ME"},
                {"22", "PC"},
                {"23", "DAU"},
                {"24", "DAE"},
                {"25", "DAM"},
                {"31", "CC"},
                {"32", "BP"},
                {"99", "OUT"},
            }.ToList();
            return EspecieDocumento;
        }

        /// <summary>
        /// Layout codes containing "CNAB400" or "CBR", compared in upper case, use the 400-position
        /// table. Every other layout uses the 240-position table.
        /// </summary>
        private List<KeyValuePair<string, string>> ObterDeParaEspecieDocApi()
        {
            return this.RegistroOnlineCobranca.LayoutCodigo.EmMaiusculo().Contains("CNAB400") || this.RegistroOnlineCobranca.LayoutCodigo.EmMaiusculo().Contains("CBR") ? ObterDeParaEspecie400DocApi() : ObterEspecie240DocApi();
        }

        /// <summary>
        /// Local 400-layout document codes mapped to API title-type numbers. Several local codes
        /// share a target, such as "26" and "27" both mapping to "24".
        /// </summary>
        private static List<KeyValuePair<string, string>> ObterDeParaEspecie400DocApi()
        {
            var EspecieDocumento = new Dictionary<string, string>
            {
                {"01", "2"},  //CH Cheque	DM
                {"02", "12"}, //DM Duplicata Mercantil	DM
                {"03", "16"}, //DS Duplict Serviço	DM	
                {"05", "17"}, //LC Letra Câmbio	LC
                {"08", "7"},  //NP Nota Promissória Não tem no Book tem no JSON
                {"09", "99"}, //NC Nota Comercial Não tem no Book nem no JSON
                {"10", "1"},  //R Recibo representa R$ CH (Cheque)
                {"12", "4"},  //DP Duplicata Mercantil por Indicação	DM	
                {"13", "19"}, //NF Nota Fiscal Fatura  ND
                {"15", "20"}, //AP Apólice de Seguro   AS
                {"25", "23"}, //DAU Diversos - Duplicata de Autônomo	  DAU
                {"26", "24"}, //DAE Diversos - Duplicata de Aluguel	  DAE 
                {"27", "24"}, //DAJ OUTROS
            }.ToList();

            //0?*	Outros
            //DM	Duplicata de venda mercantil
            //RC	Recibo
            //NP	Nota Promissória
            //NS	Nota de seguro
            //NC	Nota de crédito
            //NF	Nota Fiscal
            //NR	Nota de régia (rodovia)
            //FT	Fatura
            //LC	Letra de câmbio
            //CH	Cheque
            //DS	Duplicata de venda de serviços
            //AP	Apólice de seguro
            //ND	Nota de débito
            //CS	Conhecimento de serviço de transporte
            //FD	Fundo de desembaraço/ mercadoria
            //DM	Duplicata de venda mercantil c/ caução

            return EspecieDocumento;
        }

        /// <summary>
        /// Local 240-layout document codes mapped to API title-type numbers. Most keep the same
        /// number, while "26" goes to "99".
        /// </summary>
        private List<KeyValuePair<string, string>> ObterEspecie240DocApi()
        {
            var EspecieDocumento = new Dictionary<string, string>
            {
                {"01", "1"},  //CH Cheque	DM
                {"02", "2"},  //DM Duplicata Mercantil	DM	
                {"04", "4"},  //DP Duplicata Mercantil por Indicação	DM	
                {"06", "6"},  //SD Duplict Serviço	DM
                {"07", "7"},  //LC Letra Câmbio	LC
                {"12", "12"}, //NV Nota de Venda	NC
                {"16", "16"}, //DS Duplicata de Serviço	DS
                {"17", "17"}, //LC Letra de Câmbio	LC
                {"19", "19"}, //NF Nota Fiscal Fatura	ND
                {"20", "20"}, //NPR Nota Promissória Rural	NPR
                {"26", "99"}, //OUTROS
                {"27", "23"}, //DAU Diversos - Duplicata de Autônomo	  DAU
                {"28", "24"}, //DAE Diversos - Duplicata de Aluguel	  DAE 
                {"29", "25"}, //DAM Duplicata de Saúde	DAM
            }.ToList();
            return EspecieDocumento;
        }

        /// <summary>
        /// Collects Desconto messages meant for the remittance, in their stored order. Up to three
        /// become desconto, segundoDesconto and terceiroDesconto, and the fourth and later are
        /// ignored. With none, no discount field is written.
        /// </summary>
        private void PreencherDescontos(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            List<DestinoMensagenEnum> destinoMensagenm = new List<DestinoMensagenEnum>() { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };

            var tiposDesconto = documentoCobranca.Mensagens.Where(x => destinoMensagenm.Contains(x.DestinoEnum) && x.TipoEnum == TipoMensagemEnum.Desconto).ToList();
            if (!tiposDesconto.Any()) return;

            PreencherPrimeiroDesconto(objCorpo, tiposDesconto);
            PreencherSegundoDesconto(objCorpo, tiposDesconto);
            PreencherTerceiroDesconto(objCorpo, tiposDesconto);
        }

        private void PreencherPrimeiroDesconto(JsonObject objCorpo, List<IMensagem> descontos)
        {
            // The first discount sends CodigoInstrucao as its type. Its expiry date is left out
            // only when that code is "3".
            var primeiroDesconto = descontos.FirstOrDefault();
            if (primeiroDesconto == null) return;
            var quotaDesconto = new JsonObject()
            {
                //mesmo sendo do tipo 3 desconto é obrigatório conforme BB
                { "tipo", primeiroDesconto.CodigoInstrucao },
                { "valor", Math.Round(primeiroDesconto.Valor.To<double>(), 2) }
            };
            if (primeiroDesconto.CodigoInstrucao != "3") quotaDesconto.Add("dataExpiracao", primeiroDesconto.Data.ToString("dd.MM.yyyy"));
            objCorpo.Add("desconto", quotaDesconto);
        }

        private void PreencherSegundoDesconto(JsonObject objCorpo, List<IMensagem> descontos)
        {
            // The second and third discounts always send a fixed value type and always include an
            // expiry date, whatever their own instruction code.
            var segundoDesconto = descontos.Skip(1).FirstOrDefault();
            if (segundoDesconto == null) return;

            var quotaDesconto = new JsonObject()
            {
                { "tipo", TipoDescontoGenericoEnum.DescontoValor }, //domínio fixo de acordo com o banco
                { "dataExpiracao", segundoDesconto.Data.ToString("dd.MM.yyyy") },
                { "valor", Math.Round(segundoDesconto.Valor.To<double>(), 2) }
            };
            objCorpo.Add("segundoDesconto", quotaDesconto);
        }

        private void PreencherTerceiroDesconto(JsonObject objCorpo, List<IMensagem> descontos)
        {
            var terceiroDesconto = descontos.Skip(2).FirstOrDefault();
            if (terceiroDesconto == null) return;

            var quotaDesconto = new JsonObject()
            {
                { "tipo", TipoDescontoGenericoEnum.DescontoValor }, //domínio fixo de acordo com o banco
                { "dataExpiracao", terceiroDesconto.Data.ToString("dd.MM.yyyy") },
                { "valor", Math.Round(terceiroDesconto.Valor.To<double>(), 2) }
            };
            objCorpo.Add("terceiroDesconto", quotaDesconto);
        }

        /// <summary>
        /// Uses the first Multa message meant for the remittance. With none, it sends type 0 with
        /// an empty date and zero amounts. Instruction code 2 sends only porcentagem, and any other
        /// code sends only valor. For example, code 2 with 2.5% gives
        /// {"tipo":2,"data":...,"porcentagem":2.5}.
        /// </summary>
        private void PreencherMulta(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            List<DestinoMensagenEnum> destinoMensagenm = new List<DestinoMensagenEnum>() { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };

            var multa = documentoCobranca.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa && (destinoMensagenm).Contains(x.DestinoEnum));

            var objMulta = new JsonObject();
            if (multa == null)
            {
                objMulta.Add("tipo", 0);
                objMulta.Add("data", "");
                objMulta.Add("porcentagem", Math.Round(0M.To<double>(), 2));
                objMulta.Add("valor", Math.Round(0M.To<double>(), 2));
                objCorpo.Add("multa", objMulta);
            }
            else
            {
                var tipoMultaPercentual = multa.CodigoInstrucao.To<int>() == 2;

                var percentualMulta = tipoMultaPercentual ? multa.Percentual : 0M;
                var valorMultaMonetario = !tipoMultaPercentual ? multa.Valor : 0M;

                objMulta.Add("tipo", multa.CodigoInstrucao.To<int>());
                objMulta.Add("data", multa.Data.ToString("dd.MM.yyyy"));
                if(tipoMultaPercentual) objMulta.Add("porcentagem", Math.Round(percentualMulta.To<double>(), 2));
                if(!tipoMultaPercentual) objMulta.Add("valor", Math.Round(valorMultaMonetario.To<double>(), 2));

                objCorpo.Add("multa", objMulta);
            }
        }

        /// <summary>
        /// Uses the first Juros message meant for the remittance. With none, it sends type 3 with
        /// zero percentage and value, and no date field. Code 2 sends only porcentagem, and any
        /// other code sends only valor.
        /// </summary>
        private void PreencherJuros(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            List<DestinoMensagenEnum> destinoMensagenm = new List<DestinoMensagenEnum>() { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };

            var mensagemJuros = documentoCobranca.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && (destinoMensagenm).Contains(x.DestinoEnum));
            var objJuros = new JsonObject();
            if (mensagemJuros == null)
            {
                objJuros.Add("tipo", 3);
                objJuros.Add("porcentagem", Math.Round(0M.To<double>(), 2));
                objJuros.Add("valor", Math.Round(0M.To<double>(), 2));
                objCorpo.Add("jurosMora", objJuros);
            }
            else
            {
                var tipoJurosPercentual = mensagemJuros.CodigoInstrucao.To<int>() == 2;

                var percentualJuros = tipoJurosPercentual ? mensagemJuros.Percentual : 0M;
                var valorJuroMonetario = !tipoJurosPercentual ? mensagemJuros.Valor : 0M;

                objJuros.Add("tipo", mensagemJuros.CodigoInstrucao.To<int>());
                if (tipoJurosPercentual) objJuros.Add("porcentagem", Math.Round(percentualJuros.To<double>(), 2));
                if (!tipoJurosPercentual) objJuros.Add("valor", Math.Round(valorJuroMonetario.To<double>(), 2));
                objCorpo.Add("jurosMora", objJuros);
            }
        }

        /// <summary>
        /// Fields are uppercased and stripped of symbols, then cut to fixed widths by padding and
        /// taking a substring: name 30, city 15, district 12, state 2. So a 35-character name keeps
        /// its first 30. Null inputs stay null because the null-conditional operator stops the
        /// chain.
        /// </summary>
        private void PreencherPagador(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            var objPagador = new JsonObject()

            {
                {"tipoInscricao", ObterTipoDeInscricao(documentoCobranca.Sacado.TipoDeInscricao)},
                {"numeroInscricao", ObterInscricaoPagador(documentoCobranca)},
                {"nome", documentoCobranca.Sacado.Nome?.EmMaiusculo()?.RemovaSimbolos()?.PadRight(30, ' ')?.Substring(0,30)?.Trim()},
            };

            // The four address parts are joined, each followed by a space, so missing parts leave
            // extra spaces. The text is cut to 60 characters and then trimmed.
            var endereco = new StringBuilder();
            endereco.Append($"{documentoCobranca.Sacado.TipoDeEndereco?.EmMaiusculo()?.RemovaSimbolos()} ");
            endereco.Append($"{documentoCobranca.Sacado.Endereco?.EmMaiusculo()?.RemovaSimbolos()} ");
            endereco.Append($"{documentoCobranca.Sacado.NumeroDoEndereco?.EmMaiusculo()?.RemovaSimbolos()} ");
            endereco.Append($"{documentoCobranca.Sacado.ComplementoDoEndereco?.EmMaiusculo()?.RemovaSimbolos()} ");
           
            objPagador.Add("endereco", endereco.ToString().MaxLength(60).Trim().RemovaSimbolos());
            objPagador.Add("cep", documentoCobranca.Sacado.Cep?.RemovaSimbolos().PadLeft(8, '0'));
            objPagador.Add("cidade", documentoCobranca.Sacado.Cidade?.EmMaiusculo()?.RemovaSimbolos()?.PadRight(15,' ')?.Substring(0, 15)?.Trim()?.RemovaSimbolos());
            objPagador.Add("bairro", documentoCobranca.Sacado.BairroDoFavorecido?.EmMaiusculo().RemovaSimbolos().PadRight(12, ' ').Substring(0, 12).Trim()?.RemovaSimbolos());
            objPagador.Add("uf", documentoCobranca.Sacado.Uf?.EmMaiusculo().RemovaSimbolos().PadRight(2, ' ').Substring(0, 2));
            // The phone is left-padded with zeros and cut to 11 digits, so "98765432" becomes
            // "00098765432". A null phone sends eleven zeros.
            var telefone = documentoCobranca.Sacado.Telefone?.RemovaSimbolos().PadLeft(11, '0').Substring(0, 11) ?? "0".PadLeft(11, '0');
            objPagador.Add("telefone", telefone);
            

            //Campos do pagador obrigatórios, caso não possua os dados nos campos, enviar valor vazio(igual ZERO) ou espaço
            objCorpo.Add("pagador", objPagador);
        }

        /// <summary>
        /// Sacado.CnpjCpf is used without a null check, so the payer must have an inscription
        /// number.
        /// </summary>
        private static string ObterInscricaoPagador(DocumentoCobranca documentoCobranca)
        {
            return documentoCobranca.Sacado.CnpjCpf.RemovaSimbolos();
        }

        /// <summary>
        /// The documents were already updated in place during processing, so the shared
        /// RegistroOnlineCobranca is returned as the result.
        /// </summary>
        protected override IRegistroOnlineCobranca ConverterRespostaRegistro(object resposta)
        {
            return RegistroOnlineCobranca;
        }

        /// <summary>
        /// This API has no credentialing step, so any call to it throws.
        /// </summary>
        protected internal override object Credenciamento()
        {
            throw new Exception("API não possuir credecimento!");
        }

        /// <summary>
        /// Deserializes the error body when there is one. With an empty body it builds the error
        /// from the numeric HTTP status and RestSharp's ErrorMessage, which holds transport
        /// failures. The caller then overwrites codigo with the status anyway.
        /// </summary>
        internal static RetornoErroBeldeLorApiV20 ObterErrosConsultaOuAlteracao(IRestResponse restResponse)
        {
            var objErro = new RetornoErroBeldeLorApiV20();
            if (!string.IsNullOrEmpty(restResponse.Content))
            {
                objErro = new JsonDeserializer().Deserialize<RetornoErroBeldeLorApiV20>(restResponse);
            }
            else
            {
                objErro.codigo = restResponse.StatusCode.To<int>().ToString();
                objErro.mensagem = restResponse.ErrorMessage;
            }

            return objErro;
        }

        /// <summary>
        /// Same extraction as ObterErrosConsultaOuAlteracao, used by the batch converter.
        /// </summary>
        internal static RetornoErroBeldeLorApiV20 ObterErrosConsultaEmLote(IRestResponse restResponse)
        {
            var objErro = new RetornoErroBeldeLorApiV20();
            if (!string.IsNullOrEmpty(restResponse.Content))
            {
                objErro = new JsonDeserializer().Deserialize<RetornoErroBeldeLorApiV20>(restResponse);
            }
            else
            {
                objErro.codigo = restResponse.StatusCode.To<int>().ToString();
                objErro.mensagem = restResponse.ErrorMessage;
            }

            return objErro;
        }

        internal static RetornoErroBeldeLorApiV20 ObterErros(IRestResponse restResponse)
        {
            var objErro = new RetornoErroBeldeLorApiV20();
            if (!string.IsNullOrEmpty(restResponse.Content))
            {
                objErro = new JsonDeserializer().Deserialize<RetornoErroBeldeLorApiV20>(restResponse);
                // Some responses fill the alternate Erros list instead of Errors. Copying it when
                // Errors is empty lets PreencherDadosDaResposta read just one list.
                if (objErro.Erros.Any() && !objErro.Errors.Any())
                    objErro.Errors.AddRange(objErro.Erros);
            }
            else
            {
                objErro.codigo = restResponse.StatusCode.To<int>().ToString();
                objErro.mensagem = restResponse.ErrorMessage;
            }

            return objErro;
        }
    }
}

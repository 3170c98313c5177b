/*
 * Builds JSON request bodies for registering a boleto, changing its due date and writing it off,
 * sends them through the web-service communicator, and maps each HTTP reply back onto its
 * DocumentoCobranca. ProcessarNoWebService picks the flow from ProcessoWebService and makes sure a
 * token is available before any document is sent. It then fills the communicator settings and runs
 * one request per document. Each boleto reply goes through
 * ConverteRetornoEmRespostaRegistroOuConsultaOuAlteracao, which turns the status code into a
 * success or error object, and a PreencherDados* method writes status, errors and returned fields
 * onto the document. The token and its expiry are kept on RegistroOnlineCobranca, so later
 * documents in a batch reuse them, and _reenvioAposErroToken, shared by the three flows, limits a
 * 401 to one renewal and one resend.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RestSharp;
using RestSharp.Deserializers;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSicoob.ApiV30.Retornos;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using SimpleJson;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSicoob.ApiV30
{
    /// <summary>
    /// Also serves IVisualizacaoDeJsonCobranca, returning the body a process would send without
    /// sending it.
    /// </summary>
    public class RemessaRegistroBoletoSicoobV30:BaseRegistroOnlineCobranca, IVisualizacaoDeJsonCobranca
    {
        /// <summary>
        /// Only the lookup query string uses this constant; the three JSON body builders write the
        /// literal 1 for codigoModalidade, so changing one leaves the others as they are.
        /// </summary>
        private const int ModalidadeSimplesComRegistro = 1;
        /// <summary>
        /// True only while a request is being resent after a 401. Each resend sets it inside try
        /// and clears it in finally, so an exception thrown by the resend does not leave it set for
        /// the next document.
        /// </summary>
        private bool _reenvioAposErroToken;
        /// <summary>
        /// Maps TipoDocumento codes to the species abbreviation sent as codigoEspecieDocumento.
        /// Several values carry a trailing space, which ObterEspecieTitulo trims away; a code
        /// missing here makes the field null.
        /// </summary>
        private readonly Dictionary<string, string> _listaEspecieTitulo = new Dictionary<string, string>
        {
            {"01", "CH"},//Cheque
            {"02", "DM"},//Duplicata Mercantil
            {"03", "DMI"},//Duplicata Mercantil p/ Indicação
            {"04", "DS "},//Duplicata de Serviço
            {"05", "DSI"},//Duplicata de Serviço p/ Indicação
            {"06", "DR "},//Duplicata Rural
            {"07", "LC "},//Letra de Câmbio
            {"08", "NCC"},//Nota de Crédito Comercial
            {"09", "NCE"},//Nota de Crédito a Exportação
            {"10", "NCI"},//Nota de Crédito Industrial
            {"11", "NCR"},//Nota de Crédito Rural
            {"12", "NP "},//Nota Promissória
            {"13", "NPR"},//Nota Promissória Rural
            {"14", "TM "},//Triplicata Mercantil
            {"15", "TS "},//Triplicata de Serviço
            {"16", "NS "},//Nota de Seguro
            {"17", "RC "},//Recibo
            {"18", "FAT"},//Fatura
            {"19", "ND "},//Nota de Débito
            {"20", "AP "},//Apólice de Seguro
            {"21", "ME "},//Mensalidade Escolar
            {"22", "PC "},//Parcela de Consórcio
            {"23", "NF "},//Nota Fiscal
            {"24", "DD "},//Documento de Dívida
            {"25", "CPR"},//cedula de produto rural
            {"99", "OU "}//Outros
        };

        /// <summary>
        /// Both the communicator and the API object are chosen here, so no other setup is needed
        /// before ProcessarNoWebService is called.
        /// </summary>
        public RemessaRegistroBoletoSicoobV30()
        {
            ProcessoOnlineComunicador = new RegistroBoletoOnlineSicoobComunicadorV30();
            ProcessoOnlineApi = new RegistroBoletoOnlineSicoobApiV30();
        }

        /// <summary>
        /// Returns the body for the current ProcessoWebService without sending it. ConsultarBoleto
        /// has no body, so it reaches the throw below like any other process.
        /// </summary>
        public object ObterCorpoParaVisualizacao(DocumentoCobranca documento)
        {
            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.RegistroBoleto:
                    // ObterJsonCorpoApi also writes the body into documento.JsonEnviadoNaApi, so
                    // previewing a registration changes the document; the alteration and write-off
                    // builders leave it untouched.
                    return ObterJsonCorpoApi(documento);
                case EnumTipoProcessoWebService.AlteracaoCobrancaVencimento:
                    return ObterJsonCorpoApiAlteracao(documento);
                case EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca:
                    return ObterJsonCorpoApiBaixa(documento);
            }

            throw VisualizacaoDeJson.ErroDeProcessoSemVisualizacao(ProcessoWebService, RegistroOnlineCobranca.CodigoApi);
        }

        /// <summary>
        /// Returns the same DocumentosDeCobranca list it received, with each document's status,
        /// errors and JSON texts changed in place. A token failure stops the whole batch before any
        /// request; a failure on one document is recorded on that document and the loop goes on.
        /// </summary>
        protected internal override object ProcessarNoWebService()
        {
            if (ProcessoWebService == EnumTipoProcessoWebService.RegistroBoleto)
            {
                // A null or empty result means a usable token is in place; any other text is the
                // error, copied onto every document in the batch.
                var erroToken = ObterEPreencherTokenSeNecessario();
                if (!string.IsNullOrEmpty(erroToken))
                {
                    RegistroOnlineCobranca.DocumentosDeCobranca.ForEach(d => d.ErrosRegistro.Add(erroToken));
                    return RegistroOnlineCobranca.DocumentosDeCobranca;
                }

                foreach (var documentoCobranca in RegistroOnlineCobranca.DocumentosDeCobranca)
                {
                    // The body is built before the communicator is filled.
                    // PreencherDadosParaComunicacao runs for every document because fetching or
                    // renewing a token points WsBaseUri at the token address and may change the
                    // token, so without this reset later requests would go to the wrong base
                    // address.
                    var objCorpo = ObterJsonCorpoApi(documentoCobranca);
                    PreencherDadosParaComunicacao();
                    RegistrarBoleto(objCorpo, documentoCobranca);
                }
            }
            else if (ProcessoWebService == EnumTipoProcessoWebService.ConsultarBoleto)
            {
                var erroTokenConsultar = ObterEPreencherTokenSeNecessario();
                if (!string.IsNullOrEmpty(erroTokenConsultar))
                {
                    RegistroOnlineCobranca.DocumentosDeCobranca.ForEach(d => d.ErrosRegistro.Add(erroTokenConsultar));
                    return RegistroOnlineCobranca.DocumentosDeCobranca;
                }

                // A lookup has no body; each document gets its own GET.
                foreach (var documentoCobranca in RegistroOnlineCobranca.DocumentosDeCobranca)
                {
                    PreencherDadosParaComunicacao();
                    ConsultarBoleto(documentoCobranca);
                }
            }
            else if (ProcessoWebService == EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca ||
                     ProcessoWebService == EnumTipoProcessoWebService.AlteracaoCobrancaVencimento)
            {
                // Write-off and due-date change share the token check and the loop; they differ
                // only in the body builder and in the route and HTTP method AlteracaoBoleto picks.
                var erroTokenAlteracao = ObterEPreencherTokenSeNecessario();
                if (!string.IsNullOrEmpty(erroTokenAlteracao))
                {
                    RegistroOnlineCobranca.DocumentosDeCobranca.ForEach(d => d.ErrosRegistro.Add(erroTokenAlteracao));
                    return RegistroOnlineCobranca.DocumentosDeCobranca;
                }

                foreach (var documentoCobranca in RegistroOnlineCobranca.DocumentosDeCobranca)
                {
                    var objCorpo = ProcessoWebService == EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca
                        ? ObterJsonCorpoApiBaixa(documentoCobranca)
                        : ObterJsonCorpoApiAlteracao(documentoCobranca);

                    // The body text is stored before sending, so it is present on the document
                    // even when the request fails.
                    documentoCobranca.JsonEnviadoNaApi = objCorpo?.ToString();

                    PreencherDadosParaComunicacao();
                    AlteracaoBoleto(objCorpo, documentoCobranca);
                }
            }
            else
                throw new Exception($"Erro: [{ProcessoWebService.GetDescription()}] não implementada para esse banco!");

            return RegistroOnlineCobranca.DocumentosDeCobranca;
        }

        /// <summary>
        /// Builds the lookup URL from the document's convenio and nosso número. For example
        /// CodigoConvenio "123" and NossoNumero "45" give
        /// "/boletos?numeroCliente=123&amp;codigoModalidade=1&amp;nossoNumero=45".
        /// </summary>
        private void ConsultarBoleto(DocumentoCobranca documentoCobranca)
        {
            var urlConsulta = $"/boletos?numeroCliente={documentoCobranca.CodigoConvenio}&codigoModalidade={ModalidadeSimplesComRegistro}&nossoNumero={documentoCobranca.NossoNumero}";

            // The request carries no body; the parameters travel in the query string.
            var ret = ((IProcessoOnlineComunicador) ComunicadorWebService).ExecutarRequisicao(Method.GET, null, urlConsulta);

            var json = ((IRestResponse) ret)?.Content ?? string.Empty;

            // The raw reply is stored before it is interpreted, so it stays on the document even
            // if the mapping below throws.
            documentoCobranca.JsonRetornoApi = json;

            PreencherDadosDaRespostaConsulta(documentoCobranca, ret);
        }

        /// <summary>
        /// Looks the bank's situation text up in ObterListaMotivoOcorrencia and casts its
        /// StatusTitulo to StatusDeBoletoEnum. For example "Liquidado" gives StatusTitulo 4. Text
        /// not in the list gives status 0.
        /// </summary>
        private StatusDeBoletoEnum ObterStatusRetornoBoleto(RetornoSucessoConsultaSicoobApiV30 sucesso)
        {
            // The match is exact and case-sensitive, so any other spelling finds no entry.
            var reg = ObterListaMotivoOcorrencia().FirstOrDefault(x => x.Codigo == sucesso.resultado.situacaoBoleto);
            // Overwrites the situation in the reply object; an unknown situation becomes null, and
            // the Cancelado message below then reads "Boleto: " with nothing after it.
            sucesso.resultado.situacaoBoleto = reg?.Descricao;
            return (StatusDeBoletoEnum) (reg?.StatusTitulo ?? 0);
        }

        /// <summary>
        /// A new list is built on every call; the codes and descriptions hold the same text.
        /// </summary>
        private List<OcorrenciaBancariaMotivo> ObterListaMotivoOcorrencia()
        {
            return new List<OcorrenciaBancariaMotivo>
            {
                new OcorrenciaBancariaMotivo {Codigo = "Em Aberto", Descricao = "Em Aberto", StatusTitulo = 3 },
                new OcorrenciaBancariaMotivo {Codigo = "Baixado", Descricao = "Baixado", StatusTitulo = 5 },
                new OcorrenciaBancariaMotivo {Codigo = "Liquidado", Descricao = "Liquidado", StatusTitulo = 4 }
            };
        }

        /// <summary>
        /// Maps a lookup reply onto the document. The status is set first from the bank's
        /// situation, and the Cancelado, Baixado and Confirmado blocks below all test that value.
        /// An ErroSicoobApiV30, which comes from an empty 2xx body, matches no case, so the
        /// document keeps its state apart from JsonRetornoApi.
        /// </summary>
        private void PreencherDadosDaRespostaConsulta(DocumentoCobranca documentoCobranca, object retorno)
        {
            var resposta = ConverteRetornoEmRespostaRegistroOuConsultaOuAlteracao(retorno);

            switch (resposta)
            {
                case RetornoSucessoConsultaSicoobApiV30 sucesso:
                {
                    documentoCobranca.StatusRegistro = ObterStatusRetornoBoleto(sucesso);
                    // Only a Cancelado situation is copied into the error list.
                    if (documentoCobranca.StatusRegistro == StatusDeBoletoEnum.Cancelado)
                    {
                        documentoCobranca.ErrosRegistro.Add("Boleto: " + sucesso.resultado.situacaoBoleto);
                    }

                    // A written-off boleto is turned into a settlement record on
                    // OcorrenciaCobranca, using the bank's history for the date and the paid
                    // amount.
                    if (documentoCobranca.StatusRegistro == StatusDeBoletoEnum.Baixado)
                    {
                        // Only history entries with this type count as the settlement.
                        const string ocorrenciaLiquidacao = "6";

                        // A missing history list leads to the same fallbacks as a list with no
                        // type "6" entry.
                        var listaHistorico = sucesso.resultado?.listaHistorico;

                        // Only the newest history entry of type "6" is used. If none exists,
                        // the date falls back to DateTime.MinValue and the paid amount to the
                        // registered value.
                        var historicoBaixa = listaHistorico?
                            .OrderByDescending(x => x.dataHistorico)
                            .FirstOrDefault(x => x.tipoHistorico == ocorrenciaLiquidacao);

                        // DateTime.Parse uses the current culture and throws if the bank's date
                        // text cannot be read.
                        var dataHistorico = historicoBaixa != null ? DateTime.Parse(historicoBaixa.dataHistorico) : DateTime.MinValue;

                        // The amount is read from the description text after its first "$". For
                        // example a description ending in "$ 150.50" gives " 150.50" after the
                        // Replace, which Convert.ToDecimal reads with the current culture. A
                        // description without "$" gives index -1, and Substring then throws
                        // ArgumentOutOfRangeException.
                        var index = historicoBaixa?.descricaoHistorico.IndexOf("$") ?? 0;
                        var valorHistorico = historicoBaixa != null ? Convert.ToDecimal(historicoBaixa.descricaoHistorico.Substring(index).Replace("$", "")) : sucesso.resultado?.valor ?? decimal.Zero;

                        // Compares the history amount with the registered value. With a registered
                        // value of 100, a history amount of 105 gives juros 5 and desconto 0, and
                        // 95 gives desconto 5 and juros 0. A null registered value makes both
                        // comparisons false, so both stay zero.
                        var valorJurosPago = valorHistorico > sucesso.resultado?.valor ? valorHistorico - sucesso.resultado?.valor : decimal.Zero;
                        var valorDesconto = valorHistorico < sucesso.resultado?.valor ? sucesso.resultado?.valor - valorHistorico : decimal.Zero;

                        // With a financial discount, ValorDocumento grows by the discount unless
                        // it already adds up to the bank value. For example ValorDocumento 90,
                        // DescontoFinanceiro 10 and bank value 100 leave it at 90; with bank value
                        // 90 the sum 100 differs, so it becomes 100.
                        if (documentoCobranca.DescontoFinanceiro != decimal.Zero && (documentoCobranca.ValorDocumento + documentoCobranca.DescontoFinanceiro) != sucesso.resultado?.valor)
                            documentoCobranca.ValorDocumento += documentoCobranca.DescontoFinanceiro;

                        // The status is set to Baixado again and the occurrence is marked as a
                        // payment, with fixed code "00".
                        documentoCobranca.OcorrenciaCobranca.Banco = RegistroOnlineCobranca.BancoCodigo;
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Baixado;
                        documentoCobranca.OcorrenciaCobranca.Pagamento = true;
                        // Credit date and occurrence date both come from the same history date;
                        // with no entry, DateTime.MinValue is formatted.
                        documentoCobranca.OcorrenciaCobranca.DataCredito = dataHistorico.ConverteDataParaString();
                        documentoCobranca.OcorrenciaCobranca.DataOcorrencia = dataHistorico.ConverteDataParaString();
                        documentoCobranca.OcorrenciaCobranca.OcorrenciaCodigo = "00";
                        // The paid value comes from ValorDocumento as adjusted above, not from the
                        // amount read from the history.
                        documentoCobranca.OcorrenciaCobranca.ValorPago = documentoCobranca.ValorDocumento;
                        documentoCobranca.OcorrenciaCobranca.ValorJurosPago = valorJurosPago ?? decimal.Zero;
                        documentoCobranca.OcorrenciaCobranca.ValorDesconto = valorDesconto ?? decimal.Zero;
                        // Parsing throws if the bank sends no readable due date.
                        documentoCobranca.OcorrenciaCobranca.DataVencimentoTitulo = DateTime.Parse(sucesso.resultado?.dataVencimento).ConverteDataParaString();
                        documentoCobranca.OcorrenciaCobranca.ModalidadeId = (int)documentoCobranca.ModalidadeDeBoleto;
                        documentoCobranca.OcorrenciaCobranca.NossoNumero = documentoCobranca.NossoNumero;
                        documentoCobranca.OcorrenciaCobranca.NumeroControle = documentoCobranca.NumeroControle;
                        documentoCobranca.OcorrenciaCobranca.QrCodePix = sucesso.resultado?.qrCode;
                        documentoCobranca.OcorrenciaCobranca.NumeroDocumento = documentoCobranca.NumeroDocumento;
                        // The ledger text carries the nosso número so each entry can be matched to
                        // its boleto.
                        documentoCobranca.OcorrenciaCobranca.HistoricoDiario = "CR Boleto API " + documentoCobranca.NossoNumero;
                    }
                    // A confirmed boleto only has its Pix QR code refreshed, and only when the
                    // bank sends a non-empty code that differs from the stored one.
                    if (documentoCobranca.StatusRegistro == StatusDeBoletoEnum.Confirmado)
                    {
                        if (!string.IsNullOrEmpty(sucesso.resultado?.qrCode) && sucesso.resultado?.qrCode != documentoCobranca.QrCodePix)
                            documentoCobranca.QrCodePix = sucesso.resultado?.qrCode;
                    }
                    break;
                }

                case RetornoErroSicoobApiV30 erro:
                    if (erro.ErroToken)
                    {
                        // On a 401 the token is renewed and the same lookup runs once more. A
                        // second 401 during that run is recorded as an error.
                        var erroToken = RenovarTokenRecusado();
                        // An empty result means a new token was stored on RegistroOnlineCobranca.
                        if (string.IsNullOrEmpty(erroToken))
                        {
                            // The token fetch left WsBaseUri on the token address and put a new
                            // token in place, so the communicator is filled again before the
                            // resend.
                            PreencherDadosParaComunicacao();
                            _reenvioAposErroToken = true;
                            try
                            {
                                // This call re-enters PreencherDadosDaRespostaConsulta for the new
                                // reply. With the flag set, a second 401 gets its error text from
                                // RenovarTokenRecusado at once, so there is at most one resend.
                                ConsultarBoleto(documentoCobranca);
                            }
                            finally
                            {
                                _reenvioAposErroToken = false;
                            }
                        }
                        else
                        {
                            // When renewal fails, the error text from the token request is
                            // recorded and the document is marked NaoAlterar.
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                            documentoCobranca.ErrosRegistro.Add(erroToken);
                        }
                    }
                    else if (erro.mensagens.Any())
                    {
                        erro.mensagens.ForEach(mensagem =>
                        {
                            var msgErro = mensagem.Codigo + " - " + mensagem.Mensagem;
                            documentoCobranca.ErrosRegistro.Add(msgErro);
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                        });
                    }
                    else
                    {
                        // With an empty message list the top-level codigo and mensagem fields are
                        // used instead.
                        var msgErro = erro.codigo + " - " + erro.mensagem;
                        documentoCobranca.ErrosRegistro.Add(msgErro);
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                    }
                    break;
            }
        }

        /// <summary>
        /// Picks route and method from the process. For NossoNumero "45", a write-off is POST
        /// "/boletos/45/baixar" and a due-date change is PATCH "/boletos/45". Any other process
        /// leaves the suffix empty and keeps POST on "/boletos".
        /// </summary>
        private void AlteracaoBoleto(object objCorpo, DocumentoCobranca documentoCobranca)
        {
            var urlAlteracao = "";
            var httpMethod = Method.POST;

            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca:
                    urlAlteracao = $"/{documentoCobranca.NossoNumero}/baixar";
                    break;
                case EnumTipoProcessoWebService.AlteracaoCobrancaVencimento:
                    urlAlteracao = $"/{documentoCobranca.NossoNumero}";
                    httpMethod = Method.PATCH;
                    break;
            }

            const string rota = "/boletos";
            var url = string.Concat(rota, urlAlteracao);

            // The JsonObject is serialized with ToString to form the request body.
            var ret = ((IProcessoOnlineComunicador) ComunicadorWebService).ExecutarRequisicao(httpMethod, objCorpo.ToString(), url);

            var json = ((IRestResponse) ret)?.Content ?? string.Empty;
            documentoCobranca.JsonRetornoApi = json;

            PreencherDadosDaRespostaAlteracao(objCorpo, documentoCobranca, ret);
        }

        /// <summary>
        /// A Contains test, so a content type with parameters such as "application/json;
        /// charset=utf-8" also counts as JSON.
        /// </summary>
        private bool ehArquivoJson(IRestResponse restResponse)
        {
            return restResponse.ContentType.Contains("application/json");
        }

        /// <summary>
        /// Turns an IRestResponse into a success or error object according to its HTTP status code
        /// and the current process. Callers tell the results apart by type with switch patterns, so
        /// each object type returned here must be matched there.
        /// </summary>
        private object ConverteRetornoEmRespostaRegistroOuConsultaOuAlteracao(object retorno)
        {
            var restResponse = (IRestResponse) retorno;
            // Status codes not listed below, including other 2xx codes such as 202, fall to the
            // default error conversion.
            switch (restResponse.StatusCode.To<int>())
            {
                case 200:
                case 201:
                case 204:
                case 207:
                    switch (ProcessoWebService)
                    {
                        case EnumTipoProcessoWebService.RegistroBoleto:
                        case EnumTipoProcessoWebService.ConsultarBoleto:
                        {
                            // An empty 2xx body during registration or lookup becomes an
                            // ErroSicoobApiV30 whose code is the HttpStatusCode name, such as
                            // "OK", and whose message is the empty body.
                            if (string.IsNullOrEmpty(restResponse.Content))
                            {
                                var respostaErro = new ErroSicoobApiV30
                                {
                                    Codigo = restResponse.StatusCode.ToString(),
                                    Mensagem = restResponse.Content
                                };
                                return respostaErro;
                            }

                            // Registration and lookup replies are both read into the same success
                            // type.
                            var respostaSucesso =
                                new JsonDeserializer().Deserialize<RetornoSucessoConsultaSicoobApiV30>(restResponse);
                            return respostaSucesso;
                        }
                        case EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca:
                        case EnumTipoProcessoWebService.AlteracaoCobrancaVencimento:
                        {
                            // An empty body counts as success for write-off and due-date change,
                            // which covers a 204 reply.
                            if (restResponse.Content.IsEmpty())
                                return new RetornoSucessoBaixaAlteracaoSicoobApiV30();
                            var respostaSucesso =
                                new JsonDeserializer().Deserialize<RetornoSucessoBaixaAlteracaoSicoobApiV30>(
                                    restResponse);
                            return respostaSucesso;
                        }
                        default:
                            // Any other process has no success mapping here and throws.
                            throw ExcessaoSeNecessarioParaProcessoNaoConfiguradoParaAlteracao();
                    }
                // 400 and 403 are handled like the default case; ErroToken stays false, so no
                // token renewal is tried.
                case 400:
                case 403:
                {
                    var respostaErro = ConverterRespostaErro(restResponse);
                    return respostaErro;
                }
                // Only 401 is flagged as a token error, which is what triggers renewal and a
                // single resend in the callers.
                case 401:
                {
                    var respostaErro = ConverterRespostaErro(restResponse);
                    respostaErro.ErroToken = true;
                    return respostaErro;
                }
                default:
                {
                    var respostaErro = ConverterRespostaErro(restResponse);
                    return respostaErro;
                }
            }
        }

        /// <summary>
        /// Maps a write-off or due-date change reply. On success, a note with the time of day is
        /// added to ErrosRegistro even though nothing failed, and the status is set per process.
        /// </summary>
        private void PreencherDadosDaRespostaAlteracao(object objCorpo, DocumentoCobranca documentoCobranca, object retorno)
        {
            var resposta = ConverteRetornoEmRespostaRegistroOuConsultaOuAlteracao(retorno);

            switch (resposta)
            {
                case RetornoSucessoBaixaAlteracaoSicoobApiV30 sucesso:
                    switch (ProcessoWebService)
                    {
                        case EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca:
                            // A successful write-off marks the document Cancelado.
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Cancelado;
                            documentoCobranca.ErrosRegistro.Add(
                                $"Cobrança baixada/cancelada no Banco em [{DateTime.Now:HH:mm:ss}] pelo processo {ProcessoWebService.GetDescription()} Online por API"
                            );
                            break;
                        case EnumTipoProcessoWebService.AlteracaoCobrancaVencimento:
                            // A successful due-date change marks the document Confirmado and
                            // stores the sent body again.
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Confirmado;
                            documentoCobranca.ErrosRegistro.Add(
                                $"Cobrança alterada no Banco em [{DateTime.Now:HH:mm:ss}] pelo processo {ProcessoWebService.GetDescription()} Online por API"
                            );
                            documentoCobranca.JsonEnviadoNaApi = objCorpo.ToString();
                            break;
                        default:
                            throw ExcessaoSeNecessarioParaProcessoNaoConfiguradoParaAlteracao();
                    }

                    break;
                case RetornoErroSicoobApiV30 erro:
                    if (erro.ErroToken)
                    {
                        // On a 401 the token is renewed and the same write-off or due-date change
                        // is sent once more. As with the lookup, a second 401 is recorded as an
                        // error.
                        var erroToken = RenovarTokenRecusado();
                        if (string.IsNullOrEmpty(erroToken))
                        {
                            PreencherDadosParaComunicacao();
                            _reenvioAposErroToken = true;
                            try
                            {
                                // Re-enters AlteracaoBoleto and so this method for the new reply;
                                // the flag caps it at one resend, as in the lookup.
                                AlteracaoBoleto(objCorpo, documentoCobranca);
                            }
                            finally
                            {
                                _reenvioAposErroToken = false;
                            }
                        }
                        else
                        {
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                            documentoCobranca.ErrosRegistro.Add(erroToken);
                        }
                    }
                    else if (erro.mensagens.Any())
                    {
                        // Every listed message is recorded and sets NaoAlterar.
                        erro.mensagens.ForEach(mensagem =>
                        {
                            var msgErro = mensagem.Codigo + " - " + mensagem.Mensagem;
                            documentoCobranca.ErrosRegistro.Add(msgErro);
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                        });
                    }
                    else
                    {
                        // With an empty message list the top-level codigo and mensagem fields are
                        // used instead.
                        var msgErro = erro.codigo + " - " + erro.mensagem;
                        documentoCobranca.ErrosRegistro.Add(msgErro);
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                    }

                    break;
            }
        }

        /// <summary>
        /// The write-off body holds only the client number and the modality; the nosso número
        /// travels in the URL.
        /// </summary>
        private object ObterJsonCorpoApiBaixa(DocumentoCobranca documentoCobranca)
        {
            var objCorpo = new JsonObject
            {
                {"numeroCliente", documentoCobranca.CodigoConvenio.To<int>()},
                {"codigoModalidade", 1}
            };

            return objCorpo;
        }
        
        /// <summary>
        /// The due-date change body nests the new date, formatted yyyy-MM-dd, under
        /// prorrogacaoVencimento.
        /// </summary>
        private object ObterJsonCorpoApiAlteracao(DocumentoCobranca documentoCobranca)
        {
            var objCorpo = new JsonObject
            {
                {"numeroCliente", documentoCobranca.CodigoConvenio.To<int>()},
                {"codigoModalidade", 1},
                {"prorrogacaoVencimento", new JsonObject {{"dataVencimento", documentoCobranca.DataVencimento.ToString("yyyy-MM-dd")}}}
            };

            return objCorpo;
        }

        /// <summary>
        /// Fills the communicator and then fetches a token if needed. When the stored token is
        /// still valid no request is made at all, and the message shows the stored token.
        /// </summary>
        protected override object TestarComunicacaoComunicacao()
        {
            PreencherDadosParaComunicacao();

            var erroToken = ObterEPreencherTokenSeNecessario();
            return string.IsNullOrEmpty(erroToken) ? "Teste de comunicação realizado com sucesso! Token Gerado:[" + RegistroOnlineCobranca.Token + "]" : erroToken;
        }

        /// <summary>
        /// Sends the registration body with POST to "/boletos", stores the raw reply and hands it
        /// to PreencherDadosDaResposta.
        /// </summary>
        private void RegistrarBoleto(object objCorpo, DocumentoCobranca documentoCobranca)
        {
            const string urlRegistro = "/boletos";
            var ret = ProcessoOnlineComunicador.ExecutarRequisicao(Method.POST, objCorpo.ToString(), urlRegistro);

            var json = ((IRestResponse) ret)?.Content ?? string.Empty;
            documentoCobranca.JsonRetornoApi = json;
            PreencherDadosDaResposta(objCorpo, documentoCobranca, ret);
        }

        /// <summary>
        /// Maps a registration reply. Success marks the document Confirmado and copies nosso
        /// número, barcode, typeable line and Pix QR code when the bank sends a non-empty value
        /// that differs from the stored one.
        /// </summary>
        private void PreencherDadosDaResposta(object objCorpo, DocumentoCobranca documentoCobranca, object retorno)
        {
            var resposta = ConverteRetornoEmRespostaRegistroOuConsultaOuAlteracao(retorno);

            switch (resposta)
            {
                case RetornoSucessoConsultaSicoobApiV30 sucesso:
                {
                    var nossoNumero = sucesso.resultado?.nossoNumero.ToString();
                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Confirmado;
                    // Leading zeros are ignored in the comparison. For example bank 123 against
                    // "00000123" changes nothing, while bank 124 sets "00000124"; PadLeft never
                    // shortens, so a number longer than 8 digits is kept whole.
                    if (!string.IsNullOrEmpty(nossoNumero) && nossoNumero.TrimStart('0') != documentoCobranca.NossoNumero.TrimStart('0'))
                        documentoCobranca.NossoNumero = nossoNumero?.PadLeft(8, '0');

                    if (!string.IsNullOrEmpty(sucesso.resultado?.codigoBarras) && sucesso.resultado?.codigoBarras != documentoCobranca.CodigoDeBarras)
                        documentoCobranca.CodigoDeBarras = sucesso.resultado.codigoBarras;

                    if (!string.IsNullOrEmpty(sucesso.resultado?.linhaDigitavel) && sucesso.resultado?.linhaDigitavel != documentoCobranca.LinhaDigitavel)
                        documentoCobranca.LinhaDigitavel = sucesso.resultado.linhaDigitavel;

                    if (!string.IsNullOrEmpty(sucesso.resultado?.qrCode) && sucesso.resultado?.qrCode != documentoCobranca.QrCodePix)
                        documentoCobranca.QrCodePix = sucesso.resultado.qrCode;
                }
                    break;
                case RetornoErroSicoobApiV30 erroSicoobApi:
                    if (erroSicoobApi.ErroToken)
                    {
                        // Same renewal and single resend as the other flows, but a failed renewal
                        // only adds the error text and leaves StatusRegistro as it was.
                        var erroToken = RenovarTokenRecusado();
                        if (string.IsNullOrEmpty(erroToken))
                        {
                            PreencherDadosParaComunicacao();
                            _reenvioAposErroToken = true;
                            try
                            {
                                RegistrarBoleto(objCorpo, documentoCobranca);
                            }
                            finally
                            {
                                _reenvioAposErroToken = false;
                            }
                            // The break keeps the rejection below from also running after a
                            // resend.
                            break;
                        }

                        documentoCobranca.ErrosRegistro.Add(erroToken);
                        break;
                    }

                    // Any other error marks the document Rejeitado and records only the first bank
                    // message.
                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Rejeitado;
                    documentoCobranca.ErrosRegistro.Add(erroSicoobApi.mensagens.FirstOrDefault().Codigo + " - " +
                                                        erroSicoobApi.mensagens.FirstOrDefault().Mensagem
                    );
                    break;
                // Reached from an empty 2xx body; it is treated as a rejection.
                case ErroSicoobApiV30 error:
                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Rejeitado;
                    documentoCobranca.ErrosRegistro.Add(error.Codigo + " - " + error.Mensagem
                    );
                    break;
            }
        }

        /// <summary>
        /// Copies token, base address, the three authentication keys and the certificate onto the
        /// communicator. It must run again before each request because
        /// ObterEPreencherTokenSeNecessario replaces WsBaseUri with the token address. The
        /// certificate cast throws InvalidCastException if a different certificate type is stored.
        /// </summary>
        private void PreencherDadosParaComunicacao()
        {
            ComunicadorWebService.Token = RegistroOnlineCobranca.Token;
            ComunicadorWebService.WsBaseUri = RegistroOnlineCobranca.WsUriRegistro;
            ComunicadorWebService.ChaveAutenticacao1 = RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = RegistroOnlineCobranca.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = RegistroOnlineCobranca.ChaveAutenticacao3;
            ComunicadorWebService.Certificado = (System.Security.Cryptography.X509Certificates.X509Certificate2) RegistroOnlineCobranca.Certificado;
        }

        /// <summary>
        /// Returns null when a token is ready and otherwise the error text. A stored token is
        /// reused while ValidadeToken is in the future; otherwise a new one is requested and
        /// stored.
        /// </summary>
        private string ObterEPreencherTokenSeNecessario()
        {
            var tokenDisponivel = !string.IsNullOrEmpty(RegistroOnlineCobranca.Token);
            if (tokenDisponivel && RegistroOnlineCobranca.ValidadeToken > DateTime.Now)
                return null;

            PreencherDadosParaComunicacao();
            // The base address is left pointing at the token address afterwards, which is why
            // every request path calls PreencherDadosParaComunicacao again.
            ComunicadorWebService.WsBaseUri = RegistroOnlineCobranca.WsUriToken;
            var token = ((IProcessoOnlineComunicador) ComunicadorWebService).ObterToken(null);

            // Any reply other than TokenSicoobApiV30 is treated as a RetornoErroSicoobApiV30; a
            // reply of a third type would make the cast throw.
            var tipo = token.GetType();
            if (tipo != typeof(TokenSicoobApiV30))
            {
                var respostaErro = (RetornoErroSicoobApiV30) token;
                return FormatarMensagemDeErro(respostaErro);
            }

            var tokenConvertido = (TokenSicoobApiV30) token;
            RegistroOnlineCobranca.Token = tokenConvertido.access_token;
            // Expiry is computed on this machine from expires_in. For example expires_in 3600
            // makes the token valid for one hour from the moment the reply is handled.
            RegistroOnlineCobranca.ValidadeToken = DateTime.Now.AddSeconds(tokenConvertido.expires_in);
            return null;
        }

        /// <summary>
        /// Used only after a 401.
        /// </summary>
        private string RenovarTokenRecusado()
        {
            // A token rejected by the bank is discarded even if it has not expired locally. A
            // second rejection during the resend is reported instead of renewing again.
            if (_reenvioAposErroToken)
                return "Erro: 401 - Token recusado pelo banco";
            // Setting the expiry to DateTime.MinValue pushes ObterEPreencherTokenSeNecessario past
            // its early return even though Token is still filled.
            RegistroOnlineCobranca.ValidadeToken = DateTime.MinValue;
            return ObterEPreencherTokenSeNecessario();
        }

        /// <summary>
        /// Builds the registration body. The fixed fields come first, then Pix, interest and fine,
        /// the species, dates, identifiers, value and discounts. The payer and final beneficiary
        /// objects are filled on the way but only added at the end. The finished text is also
        /// stored in JsonEnviadoNaApi.
        /// </summary>
        private object ObterJsonCorpoApi(DocumentoCobranca documentoCobranca)
        {
            var objCorpo = new JsonObject
            {
                {"nossoNumero", documentoCobranca.NossoNumero.RemovaSimbolos().To<int>()},
                {"numeroCliente", documentoCobranca.CodigoConvenio.To<int>()},
                {"codigoModalidade", 1},
                { "numeroContaCorrente", (documentoCobranca.ContaCorrenteCedente.NumeroDaConta +
                                          documentoCobranca.ContaCorrenteCedente.DigitoVerificadorDaConta)
                                          .To<int>()
                }
            };
            // These nested objects are filled now but added only after the discounts, so they come
            // last in the serialized body.
            var beneficiarioFinal = new JsonObject();
            var pagador = new JsonObject();


            // Only codes 1 and 2 from the list below are ever chosen here; code 3 is never sent.
            var formaCadastroPix = RegistroOnlineCobranca.GerarQrCodePix ? 1 : 2;
            
            /*
             * 1 - CADASTRO COM PIX E COM INCLUSAO AUTOMATICA DE FRAUDE
               2 - CADASTRO SEM PIX
               3 - CADASTRO COM PIX SEM INCLUSAO AUTOMATICA DE FRAUDE
             */
            objCorpo.Add("codigoCadastrarPIX", formaCadastroPix);
            PreencherJuros(objCorpo, documentoCobranca);
            PreencherMulta(objCorpo, documentoCobranca);
            PreencherBeneficiarioFinal(beneficiarioFinal, documentoCobranca);
            PreencherPagador(pagador, documentoCobranca);
            objCorpo.Add("codigoEspecieDocumento", ObterEspecieTitulo(documentoCobranca));
            objCorpo.Add("dataEmissao", documentoCobranca.DataGeracaoBoleto.ToString("yyyy-MM-dd"));
            // Underscores become spaces and leading zeros go, so "0012_A" is sent as "12 A"; a
            // null document number stays null.
            objCorpo.Add("seuNumero", documentoCobranca.NumeroDocumento?.Replace("_", " ").TrimStart('0'));
            objCorpo.Add("numeroParcela", documentoCobranca.NumeroDaParcelaDoCarne);
            // Both fields follow the same choice: 1 when BancoEmiteBoleto is true, otherwise 2.
            objCorpo.Add("identificacaoEmissaoBoleto",
                documentoCobranca.BancoEmiteBoleto ? "1".To<int>() : "2".To<int>()
            );
            objCorpo.Add("identificacaoDistribuicaoBoleto",
                documentoCobranca.BancoEmiteBoleto ? "1".To<int>() : "2".To<int>()
            );
            objCorpo.Add("dataVencimento", documentoCobranca.DataVencimento.ToString("yyyy-MM-dd"));
            // The "F2" format has no group separators, and its decimal mark is removed, since
            // ConvertTo2Decimal reads the last two digits as cents. For example 1234.5 gives
            // "123450", then 1234.50.
            objCorpo.Add("valor", documentoCobranca.ValorDocumento.ToString("F2").RemovaSimbolos().ConvertTo2Decimal());
            // The discount fields come after valor, and only when there is at least one discount
            // message.
            PreencherDescontos(objCorpo, documentoCobranca);
            objCorpo.Add("beneficiarioFinal", beneficiarioFinal);
            objCorpo.Add("pagador", pagador);

            documentoCobranca.JsonEnviadoNaApi = objCorpo?.ToString();

            return objCorpo;
        }

        /// <summary>
        /// A linear search over the table; an unknown code returns the default pair, whose null
        /// Value gives null. For example "04" gives "DS " and then "DS".
        /// </summary>
        private string ObterEspecieTitulo(DocumentoCobranca documentoCobranca)
        {
            return _listaEspecieTitulo.FirstOrDefault(x => x.Key == documentoCobranca.TipoDocumento).Value?.Trim();
        }

        /// <summary>
        /// Takes the first Multa message whatever its destination, unlike interest and discounts,
        /// which keep only messages meant for the remessa. Without one only tipoMulta 0 is sent.
        /// The fixed-value type sends Valor; every other type sends Percentual.
        /// </summary>
        private void PreencherMulta(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            var mensagemMulta = documentoCobranca.Mensagens
                .FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa);

            if (mensagemMulta == null)
            {
                objCorpo.Add("tipoMulta", "0".To<int>());
                return;
            }

            var codigoMultaBanco = mensagemMulta.CodigoInstrucao.To<int>();
            var valorOuPercentualMulta =
                codigoMultaBanco == TipoMultaEnum.ValorFixo.To<int>() ? mensagemMulta.Valor : mensagemMulta.Percentual;

            objCorpo.Add("tipoMulta", codigoMultaBanco.To<int>());
            objCorpo.Add("valorMulta", valorOuPercentualMulta);
            objCorpo.Add("dataMulta", mensagemMulta.Data.ToString("yyyy-MM-dd"));
        }

        /// <summary>
        /// Takes the first Juros message whose destination is BoletoERemessa or Remessa and sends
        /// its type, start date and amount. The per-day check compares CodigoInstrucao as text. The
        /// per-day type sends Valor; any other type sends Percentual. Without a message only
        /// tipoJurosMora is sent, as the string "0".
        /// </summary>
        private void PreencherJuros(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            var destino = new List<DestinoMensagenEnum>
                {DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa};

            var mensagemJuros = documentoCobranca.Mensagens
                .FirstOrDefault(d => d.TipoEnum == TipoMensagemEnum.Juros && destino.Contains(d.DestinoEnum)
                );

            if (mensagemJuros != null)
            {
                objCorpo.Add("tipoJurosMora", mensagemJuros.CodigoInstrucao.To<int>());
                objCorpo.Add("dataJurosMora", mensagemJuros.Data.ToString("yyyy-MM-dd"));
                var valorJurosConvertido = mensagemJuros.CodigoInstrucao ==
                                           TipoJurosPorAtrasoEnum.ValorPorDia.To<int>().ToString()
                    ? mensagemJuros.Valor
                    : mensagemJuros.Percentual;
                objCorpo.Add("valorJurosMora", valorJurosConvertido);
            }
            else
            {
                objCorpo.Add("tipoJurosMora", "0");
            }
        }

        /// <summary>
        /// Sends up to three discounts, taken from messages meant for the remessa and ordered by
        /// Codigo; a fourth and any later ones are dropped. The type comes from the first discount
        /// only: per-day stays per-day, and every other code is sent as DescontoValor.
        /// </summary>
        private void PreencherDescontos(JsonObject objCorpo, DocumentoCobranca documento)
        {
            var destino = new List<DestinoMensagenEnum>
                {DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa};
            
            var mensagemDesconto = documento.Mensagens
                .Where(x => x.TipoEnum == TipoMensagemEnum.Desconto && destino.Contains(x.DestinoEnum))
                .OrderBy(x => x.Codigo)
                .ToList();

            var primeiroDesconto = mensagemDesconto.FirstOrDefault();
            if (primeiroDesconto == null)
            {
                objCorpo.Add("tipoDesconto", 0);
            }
            else
            {
                var tipoDesconto = primeiroDesconto.CodigoInstrucao.To<int>() ==
                                   TipoDescontoGenericoEnum.DescontoValorPorDiaCorrido.To<int>()
                    ? TipoDescontoGenericoEnum.DescontoValorPorDiaCorrido.To<int>()
                    : TipoDescontoGenericoEnum.DescontoValor.To<int>();

                objCorpo.Add("tipoDesconto", tipoDesconto);
                objCorpo.Add("dataPrimeiroDesconto", primeiroDesconto.Data.ToString("yyyy-MM-dd"));
                // Math.Round on a decimal rounds a midpoint to the even digit, so 10.005 becomes
                // 10.00 and 10.015 becomes 10.02.
                objCorpo.Add("valorPrimeiroDesconto", Math.Round(primeiroDesconto.Valor, 2));

                // The second and third discounts are sent only if present; a missing third ends
                // the method here.
                var segundoDesconto = mensagemDesconto.Skip(1).FirstOrDefault();
                if (segundoDesconto != null)
                {
                    objCorpo.Add("dataSegundoDesconto", segundoDesconto.Data.ToString("yyyy-MM-dd"));
                    objCorpo.Add("valorSegundoDesconto", Math.Round(segundoDesconto.Valor, 2));
                }

                var tercerioDesconto = mensagemDesconto.Skip(2).FirstOrDefault();
                if (tercerioDesconto == null) return;

                objCorpo.Add("dataTerceiroDesconto", tercerioDesconto.Data.ToString("yyyy-MM-dd"));
                objCorpo.Add("valorTerceiroDesconto", Math.Round(tercerioDesconto.Valor, 2));
            }
        }

        /// <summary>
        /// The document is left-padded with zeros to 11 digits for a CPF and 14 otherwise. The name
        /// is uppercased, stripped of symbols, padded and cut to 30 characters, then trimmed;
        /// padding first keeps Substring from throwing on short names. For example a 35-character
        /// name keeps its first 30. A null name gives null.
        /// </summary>
        private void PreencherBeneficiarioFinal(JsonObject objBeneficiario, DocumentoCobranca documentoCobranca)
        {
            var numeroBeneficiario = documentoCobranca.Cedente.TipoDeInscricao == EnumTipoDeInscricaoGenerico.Cpf
                ? documentoCobranca.Cedente.CnpjCpf.RemovaSimbolos().PadLeft(11, '0').MaxLength(11)
                : documentoCobranca.Cedente.CnpjCpf.RemovaSimbolos().PadLeft(14, '0').MaxLength(14);

            objBeneficiario.Add("numeroCpfCnpj", numeroBeneficiario);
            objBeneficiario.Add("nome",
                documentoCobranca.Cedente.Nome?.EmMaiusculo().RemovaSimbolos().PadRight(30, ' ').Substring(0, 30)
                    .Trim()
            );
        }

        /// <summary>
        /// Fills the payer with the same rules as the beneficiary. The address is cut to 40
        /// characters, the district to 30, the city to 25 and the state to 2 without trimming; the
        /// postal code is left-padded with zeros to 8 digits.
        /// </summary>
        private void PreencherPagador(JsonObject objPagador, DocumentoCobranca documentoCobranca)
        {
            var numeroSacado = documentoCobranca.Sacado.TipoDeInscricao == EnumTipoDeInscricaoGenerico.Cpf
                ? documentoCobranca.Sacado.CnpjCpf.RemovaSimbolos().PadLeft(11, '0').MaxLength(11)
                : documentoCobranca.Sacado.CnpjCpf.RemovaSimbolos().PadLeft(14, '0').MaxLength(14);

            objPagador.Add("numeroCpfCnpj", numeroSacado);
            objPagador.Add("nome",
                documentoCobranca.Sacado.Nome?.EmMaiusculo().RemovaSimbolos().PadRight(30, ' ').Substring(0, 30)
                    .Trim()
            );

            var enderecoPagador =
                documentoCobranca.Sacado.Endereco?.EmMaiusculo().RemovaSimbolos();

            objPagador.Add("endereco", enderecoPagador?.PadRight(40, ' ').Substring(0, 40).Trim());
            objPagador.Add("bairro",
                documentoCobranca.Sacado.BairroDoFavorecido?.EmMaiusculo().RemovaSimbolos().PadRight(30, ' ')
                    .Substring(0, 30).Trim()
            );
            objPagador.Add("cidade",
                documentoCobranca.Sacado.Cidade?.EmMaiusculo().RemovaSimbolos().PadRight(25, ' ').Substring(0, 25)
                    .Trim()
            );
            objPagador.Add("uf",
                documentoCobranca.Sacado.Uf?.EmMaiusculo().RemovaSimbolos().PadRight(2, ' ').Substring(0, 2));
            objPagador.Add("cep",
                documentoCobranca.Sacado.Cep.RemovaSimbolos().PadLeft(8, '0'));

            // Without an e-mail the field is left out entirely.
            if (string.IsNullOrEmpty(documentoCobranca.Sacado.EnderecoDeEmail)) return;
            // Commas, semicolons and spaces all count as separators and only the first piece is
            // sent, so "p1; p2" gives "p1".
            var email = documentoCobranca.Sacado.EnderecoDeEmail.Replace(",", "#").Replace(";", "#").Replace(" ", "#");
            var enderecoMail = email.Split('#');
            if (!enderecoMail.IsEmpty())
                objPagador.Add("email", enderecoMail[0]);
        }

        /// <summary>
        /// Hands back RegistroOnlineCobranca unchanged; the response argument is not read.
        /// </summary>
        protected override IRegistroOnlineCobranca ConverterRespostaRegistro(object resposta)
        {
            return RegistroOnlineCobranca;
        }

        /// <summary>
        /// Only builds the exception; callers throw it.
        /// </summary>
        private Exception ExcessaoSeNecessarioParaProcessoNaoConfiguradoParaAlteracao()
        {
            return new Exception($"Processo [{ProcessoWebService.GetDescription()}] não implementado para alteraçao de cobrança nesse banco/Layout");
        }

        /// <summary>
        /// Any call throws, since this API has no credentialing step.
        /// </summary>
        protected internal override object Credenciamento()
        {
            throw new Exception("API não possuir credecimento!");
        }

        /// <summary>
        /// Uses the first bank message as "code - text" when the list has any entry, and the
        /// top-level codigo and mensagem otherwise, always prefixed with "Erro: ".
        /// </summary>
        private string FormatarMensagemDeErro(RetornoErroSicoobApiV30 retornoErro)
        {
            var msgErro = retornoErro.mensagens.Any()
                ? retornoErro.mensagens.FirstOrDefault().Codigo + " - " + retornoErro.mensagens.FirstOrDefault().Mensagem
                : retornoErro.mensagens.Any()
                    ? retornoErro.mensagens.FirstOrDefault().Code + " - " + retornoErro.mensagens.FirstOrDefault().message
                    : retornoErro.codigo + " - " + retornoErro.mensagem;

            return "Erro: " + msgErro;
        }

        /// <summary>
        /// Builds the error object from a failed reply. A non-empty JSON body is deserialized; if
        /// it holds an empty message list, one entry with the status code and the raw body is added
        /// so callers have something to report. A non-JSON or empty body yields one entry with the
        /// status code and ErrorMessage, or StatusDescription when there is no ErrorMessage.
        /// </summary>
        private RetornoErroSicoobApiV30 ConverterRespostaErro(IRestResponse restResponse)
        {
            var respostaErro = new RetornoErroSicoobApiV30();
            if (!string.IsNullOrEmpty(restResponse.Content) && ehArquivoJson(restResponse))
            {
                respostaErro = new JsonDeserializer().Deserialize<RetornoErroSicoobApiV30>(restResponse);
                if (respostaErro.mensagens?.Any() == false)
                {
                    respostaErro.mensagens.Add(new ErroSicoobApiV30
                    {
                        Codigo = restResponse.StatusCode.To<int>().ToString(),
                        Mensagem = restResponse.Content
                    });
                    return respostaErro;
                }
            }
            else
            {
                respostaErro.mensagens.Add(new ErroSicoobApiV30
                {
                    Codigo = restResponse.StatusCode.To<int>().ToString(),
                    Mensagem = restResponse.ErrorMessage ?? restResponse.StatusDescription
                });
            }

            return respostaErro;
        }
    }
}

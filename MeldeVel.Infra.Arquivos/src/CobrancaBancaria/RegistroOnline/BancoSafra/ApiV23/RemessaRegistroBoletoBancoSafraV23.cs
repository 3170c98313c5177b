/*
 * Registers bank collection slips, queries them and changes their due date through the Banco Safra
 * REST API, one DocumentoCobranca at a time. ProcessarNoWebService picks the flow from
 * ProcessoWebService. It first makes sure RegistroOnlineCobranca holds a usable token, then for
 * each document copies the connection settings into the shared ComunicadorWebService, sends the
 * request and maps the HTTP response to a success or error type. Results are written back into
 * each document: StatusRegistro, ErrosRegistro, the raw JSON and, for a settled slip,
 * OcorrenciaCobranca. Token retrieval and the query and change calls each rewrite
 * ComunicadorWebService.WsBaseUri, so PreencherDadosParaComunicacao has to run again before every
 * request. A token error clears the stored token, fetches a new one and repeats the same request.
 */
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSafra.ApiV23.Retornos;
using MeldeVel.Infra.Arquivos.NotasFiscais;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using RestSharp;
using SimpleJson;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSafra.ApiV23
{
    /// <summary>
    /// Declares no fields of its own: all state lives in the inherited RegistroOnlineCobranca
    /// (token, its validity, addresses, keys, documents) and ComunicadorWebService, which the
    /// methods below read and overwrite in turn.
    /// </summary>
    public class RemessaRegistroBoletoBancoSafraV23 : BaseRegistroOnlineCobranca
    {
        public RemessaRegistroBoletoBancoSafraV23()
        {
            // Every request in this class goes through this one communicator instance, so settings
            // written by one call stay in place until the next call overwrites them.
            ComunicadorWebService = new RegistroBoletoOnlineBancoSafraComunicadorV23();
            RegistroOnlineCobrancaApi = new RegistroBoletoOnlineBancoSafraApiV23();
        }

        /// <summary>
        /// Returns the same DocumentosDeCobranca list it received, with each document updated in
        /// place, so callers read the outcome from the documents themselves.
        /// </summary>
        protected internal override object ProcessarNoWebService()
        {
            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.RegistroBoleto:
                {
                    // If no token can be obtained, nothing is sent: the same error text is
                    // appended to every document and the list is returned with StatusRegistro
                    // untouched.
                    var erroToken = ObterEPreencherTokenSeNecessario();
                    if (!string.IsNullOrEmpty(erroToken))
                    {
                        RegistroOnlineCobranca.DocumentosDeCobranca.ForEach(d => d.ErrosRegistro.Add(erroToken));
                        return RegistroOnlineCobranca.DocumentosDeCobranca;
                    }

                    var invoicesBancoSafra = RegistroOnlineCobranca.DocumentosDeCobranca;
                    foreach (var invoiceBancoSafra in invoicesBancoSafra)
                    {
                        object objContentEnvio = ObterJsonCorpoApi(invoiceBancoSafra);
                        // Keeps the request body's text on the document next to JsonRetornoApi; it
                        // is null only if the body builder returned null.
                        invoiceBancoSafra.JsonEnviadoNaApi = objContentEnvio?.ToString();
                        // Must follow the token step, because ObterEPreencherTokenSeNecessario
                        // points WsBaseUri at the token address; this call restores the
                        // registration address and sets Identificador from this document's
                        // cedente.
                        PreencherDadosParaComunicacao(invoiceBancoSafra);
                        RegistrarBoleto(objContentEnvio, invoiceBancoSafra);
                    }

                    return invoicesBancoSafra;
                }
                case EnumTipoProcessoWebService.ConsultarBoleto:
                {
                    var erroToken = ObterEPreencherTokenSeNecessario();
                    if (!string.IsNullOrEmpty(erroToken))
                    {
                        RegistroOnlineCobranca.DocumentosDeCobranca.ForEach(d => d.ErrosRegistro.Add(erroToken));
                        return RegistroOnlineCobranca.DocumentosDeCobranca;
                    }

                    var invoicesBancoSafra = RegistroOnlineCobranca.DocumentosDeCobranca;
                    foreach (var bancoSafra in RegistroOnlineCobranca.DocumentosDeCobranca)
                    {
                        // A query sends an empty placeholder body; the slip is identified only by
                        // the query string that ConsultarBoleto builds.
                        var objContent = new object();
                        PreencherDadosParaComunicacao(bancoSafra);
                        ConsultarBoleto(objContent, bancoSafra);
                    }

                    return invoicesBancoSafra;
                }
                case EnumTipoProcessoWebService.AlteracaoCobrancaVencimento:
                {
                    var erroToken = ObterEPreencherTokenSeNecessario();
                    if (!string.IsNullOrEmpty(erroToken))
                    {
                        RegistroOnlineCobranca.DocumentosDeCobranca.ForEach(d => d.ErrosRegistro.Add(erroToken));
                        return RegistroOnlineCobranca.DocumentosDeCobranca;
                    }

                    var invoicesBancoSafra = RegistroOnlineCobranca.DocumentosDeCobranca;
                    foreach (var bancoSafra in invoicesBancoSafra)
                    {
                        // The body depends only on the document, so it can be built before the
                        // communicator settings are filled.
                        object objContent = ObterJsonCorpoApiAlteracao(bancoSafra);
                        PreencherDadosParaComunicacao(bancoSafra);
                        AlteracaoBoleto(objContent, bancoSafra);
                    }

                    return invoicesBancoSafra;
                }
                default:
                    // Any other process type fails with an exception that names the process.
                    throw new Exception("Erro: [" + ProcessoWebService.GetDescription() + "] não implementada para esse banco!");
            }
        }

        private void AlteracaoBoleto(object objCorpo, DocumentoCobranca documentoCobranca)
        {
            // Switches the registration path to the instruction endpoint; if WsUriRegistro lacks
            // that path, Replace leaves the address unchanged.
            ComunicadorWebService.WsBaseUri = ComunicadorWebService.WsBaseUri.Replace("cobrancas/v1/boletos", "cobrancas-instrucao/v1/realizarInstrucaoBoleto");
            // Agency is the text before the first hyphen followed by the separate check digit,
            // e.g. NumeroDaAgencia "0123-9" with DigitoVerificadorDaAgencia "4" gives "01234"; the
            // account is built the same way.
            string agenciaSafra = documentoCobranca.ContaCorrenteCedente.NumeroDaAgencia.Split('-')[0] + documentoCobranca.ContaCorrenteCedente.DigitoVerificadorDaAgencia;
            string contaSafra = documentoCobranca.ContaCorrenteCedente.NumeroDaConta.Split('-')[0] + documentoCobranca.ContaCorrenteCedente.DigitoVerificadorDaConta;
            string nossoNumero = documentoCobranca.NossoNumero.RemovaSimbolos();
            // Split() with no arguments splits on whitespace, so "1234 A" yields "1234"; a null
            // NumeroDocumento yields null, which concatenates as an empty seuNumero.
            string seuNumero = documentoCobranca.NumeroDocumento?.Split()[0];
            string parametros = "?agencia=" + agenciaSafra + "&conta=" + contaSafra + "&numeroDoBoleto=" + nossoNumero + "&seuNumero="+seuNumero;

            // The same identifiers travel both in the query string as text and in the body from
            // ObterJsonCorpoApiAlteracao as integers.
            var retornoAlteracao = ComunicadorWebService.ExecutarRequisicao(Method.PUT, objCorpo, parametros);

            PreencherDadosDaRespostaAlteracao(objCorpo, documentoCobranca, retornoAlteracao);
        }

        private void PreencherDadosDaRespostaAlteracao(object objCorpo, DocumentoCobranca documentoCobranca, object retorno)
        {
            // Yields a success or error object, or throws when the process is neither query nor
            // change.
            var respostaConsultaOuAlteracao = ConverteRetornoEmRespostaConsultaOuAlteracao(retorno);
            switch (respostaConsultaOuAlteracao)
            {
                case RetornoSucessoAlteracaoBancoSafraApiV23 respostaSucessoAlteracao:
                {
                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Confirmado;
                    // The confirmation goes into ErrosRegistro even though it reports success,
                    // built from the change date and time the bank returned.
                    documentoCobranca.ErrosRegistro.Add("Cobrança alterada no Banco em [" + respostaSucessoAlteracao.data.dadosInstrucao.dataAlt + " " + respostaSucessoAlteracao.data.dadosInstrucao.horarioAlt + "] pelo processo " + ProcessoWebService.GetDescription() + " Online por API");
                    break;
                }

                case RetornoErroBancoSafraApiV23 ativo_erro:
                {
                    // Only a 401 sets ErroToken on this path. The stored token is cleared so that
                    // a new one is fetched whatever its recorded validity, and then the change is
                    // repeated; the repeated call handles its own response, so another 401 starts
                    // another refresh.
                    if (ativo_erro.ErroToken)
                    {
                        RegistroOnlineCobranca.Token = string.Empty;
                        var erroTokenConsulta = ObterEPreencherTokenSeNecessario();
                        if (string.IsNullOrEmpty(erroTokenConsulta))
                        {
                            // Needed because the token fetch moved WsBaseUri to the token address,
                            // and AlteracaoBoleto replaces a path within the registration address.
                            PreencherDadosParaComunicacao(documentoCobranca);
                            AlteracaoBoleto(objCorpo, documentoCobranca);
                            break;
                        }

                        // A failed refresh leaves the change marked NaoAlterar, with the token
                        // error text as its reason.
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                        documentoCobranca.ErrosRegistro.Add(erroTokenConsulta);
                    }

                    else if(ativo_erro.fields.Any())
                    {
                        // Adds one entry per field error in the form "name - message"; the status
                        // is set inside the loop, so it ends as NaoAlterar whenever the list has
                        // entries.
                        ativo_erro.fields.ForEach(erro =>
                        {
                            string mensagem = erro.name + " - " + erro.message;
                            documentoCobranca.ErrosRegistro.Add(mensagem);
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                        });
                    }

                    else
                    {
                        // Without field details, the top-level code (the HTTP status written by
                        // the converter), message and details are joined; a missing part shows as
                        // empty text between the separators.
                        string mensagemErro = ativo_erro.code + " - " + ativo_erro.message + " - " + ativo_erro.details;
                        documentoCobranca.ErrosRegistro.Add(mensagemErro);
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Builds the due-date change body, with the new date formatted as yyyy-MM-dd and the
        /// change flagged with indicadorNovaDataVencimento "S".
        /// </summary>
        private object ObterJsonCorpoApiAlteracao(DocumentoCobranca documentoCobranca)
        {
            var objAlteracao = new JsonObject()
            {
                { "novaDataVencimento", documentoCobranca.DataVencimento.ConverteDataParaString("yyyy-MM-dd") }
            };

            var objInstrucao = new JsonObject()
            {
                { "indicadorNovaDataVencimento", "S" },
                { "alteracaoData", objAlteracao },
            };

            // Agency, account and slip number are sent as integers after keeping only digits, so
            // leading zeros are lost: "01234" becomes 1234. seuNumero uses the same
            // first-whitespace-token rule as the query string.
            JsonObject objCorpoAlteracao = new JsonObject ()
            {
                { "agencia", (documentoCobranca.ContaCorrenteCedente.NumeroDaAgencia.Split('-')[0] + documentoCobranca.ContaCorrenteCedente.DigitoVerificadorDaAgencia).SomenteNumeros().To<int>()},
                { "conta", (documentoCobranca.ContaCorrenteCedente.NumeroDaConta.Split('-')[0] + documentoCobranca.ContaCorrenteCedente.DigitoVerificadorDaConta).SomenteNumeros().To<int>()},
                { "numeroDoBoleto", documentoCobranca.NossoNumero.RemovaSimbolos().SomenteNumeros().To<int>()},
                { "seuNumero", documentoCobranca.NumeroDocumento?.Split()[0]},
                { "dadosInstrucao", objInstrucao}
            };

            return objCorpoAlteracao;
        }

        private void ConsultarBoleto(object objCorpo, DocumentoCobranca documentoCobranca)
        {
            // This swaps only the path segment of the address PreencherDadosParaComunicacao just
            // set, so that call must come first and the configured host is kept.
            ComunicadorWebService.WsBaseUri = ComunicadorWebService.WsBaseUri.Replace("cobrancas/v1/boletos", "cobrancas-consulta/v1/consultarBoleto");
            // Agency, account and number follow the same rules as in AlteracaoBoleto.
            string agenciaSafra = documentoCobranca.ContaCorrenteCedente.NumeroDaAgencia.Split('-')[0] + documentoCobranca.ContaCorrenteCedente.DigitoVerificadorDaAgencia;
            string contaSafra = documentoCobranca.ContaCorrenteCedente.NumeroDaConta.Split('-')[0] + documentoCobranca.ContaCorrenteCedente.DigitoVerificadorDaConta;
            string nossoNumero = documentoCobranca.NossoNumero.RemovaSimbolos();
            string seuNumero = documentoCobranca.NumeroDocumento?.Split()[0];
            string parametros = "?agencia=" + agenciaSafra + "&conta=" + contaSafra + "&numeroDoBoleto=" + nossoNumero + "&seuNumero="+seuNumero;

            var retornoConsulta = ComunicadorWebService.ExecutarRequisicao(Method.GET, objCorpo, parametros);

            // The raw body is stored before it is interpreted, so JsonRetornoApi holds the bank's
            // answer even when the status ends as NaoAlterar; a null response gives an empty
            // string.
            var respostaApi = ((IRestResponse)retornoConsulta)?.Content ?? string.Empty;
            documentoCobranca.JsonRetornoApi = respostaApi;
            PreencherDadosDaRespostaConsulta(objCorpo, documentoCobranca, retornoConsulta);
        }

        /// <summary>
        /// Maps a query response onto the document. Only a slip read as Baixado fills
        /// OcorrenciaCobranca; other outcomes set the status and, for Cancelado, add a message.
        /// </summary>
        private void PreencherDadosDaRespostaConsulta(object objCorpo, DocumentoCobranca documentoCobranca, object retorno)
        {
            var respostaConsultaOuAlteracao = ConverteRetornoEmRespostaConsultaOuAlteracao(retorno);
            switch (respostaConsultaOuAlteracao)
            {
                case RetornoSucessoConsultaBancoSafraApiV23 respostaSucessoConsulta:
                {
                    // ObterStatusRetornoBoleto turns the bank's situacao text into a status; the
                    // checks below depend on that mapping.
                    documentoCobranca.StatusRegistro = ObterStatusRetornoBoleto(respostaSucessoConsulta);
                    var dadosRetorno = respostaSucessoConsulta.data.dadosConsulta;

                    if (documentoCobranca.StatusRegistro == StatusDeBoletoEnum.Cancelado)
                    {
                        // The bank's situacao text itself, e.g. "BAIXADO PIX", is recorded as the
                        // reason.
                        documentoCobranca.ErrosRegistro.Add("Boleto: " + respostaSucessoConsulta.data.dadosConsulta.dadosBoleto.situacao);
                    }

                    // Baixado comes from situacao "LIQUIDADO", and this block records it as a
                    // payment occurrence with Pagamento set to true.
                    if (documentoCobranca.StatusRegistro == StatusDeBoletoEnum.Baixado)
                    {
                        documentoCobranca.OcorrenciaCobranca.Banco = RegistroOnlineCobranca.BancoCodigo;
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Baixado;
                        documentoCobranca.OcorrenciaCobranca.Pagamento = true;

                        // Dots are removed before ConverteStringParaData parses the value, and the
                        // result is reformatted as dd/MM/yyyy; the credit date comes from the
                        // settlement data.
                        documentoCobranca.OcorrenciaCobranca.DataCredito = dadosRetorno.dadosLiquidacaoBaixado.dataLiquidacaoBaixa.Replace(".", "").ConverteStringParaData().ConverteDataParaString("dd/MM/yyyy");
                        // The occurrence date comes from the last entry of instrucoesOcorrencias;
                        // with no entries it is null.
                        documentoCobranca.OcorrenciaCobranca.DataOcorrencia = dadosRetorno.instrucoesOcorrencias.LastOrDefault()?.data.Replace(".", "").ConverteStringParaData().ConverteDataParaString("dd/MM/yyyy");
                        documentoCobranca.OcorrenciaCobranca.OcorrenciaCodigo = "00";

                        // Credit and paid values are both the slip's face value from the response,
                        // not a separate paid amount.
                        documentoCobranca.OcorrenciaCobranca.ValorCredito = dadosRetorno.dadosBoleto.valorBoleto;
                        documentoCobranca.OcorrenciaCobranca.ValorPago = dadosRetorno.dadosBoleto.valorBoleto;
                        documentoCobranca.OcorrenciaCobranca.ValorJurosPago = dadosRetorno.dadosBoleto.valorJuros;
                        documentoCobranca.OcorrenciaCobranca.ValorMultaPaga = dadosRetorno.dadosBoleto.valorMulta;
                        // The three discount slots are summed, e.g. 10 + 5 + 0 gives 15.
                        documentoCobranca.OcorrenciaCobranca.ValorDesconto = dadosRetorno.dadosBoleto.valorDesconto1 + dadosRetorno.dadosBoleto.valorDesconto2 + dadosRetorno.dadosBoleto.valorDesconto3;
                        documentoCobranca.OcorrenciaCobranca.ValorAbatimento = dadosRetorno.dadosBoleto.valorAbatimento;

                        // Modality, identifiers and Pix data are copied from the document itself,
                        // not from the response.
                        documentoCobranca.OcorrenciaCobranca.ModalidadeId = (int)documentoCobranca.ModalidadeDeBoleto;
                        documentoCobranca.OcorrenciaCobranca.NossoNumero = documentoCobranca.NossoNumero;
                        documentoCobranca.OcorrenciaCobranca.NumeroControle = documentoCobranca.NumeroControle;
                        documentoCobranca.OcorrenciaCobranca.LinkUrlPix = documentoCobranca.LinkUrlPix;
                        documentoCobranca.OcorrenciaCobranca.QrCodePix = documentoCobranca.QrCodePix;
                        documentoCobranca.OcorrenciaCobranca.TxIdPix = documentoCobranca.TxIdPix;
                        documentoCobranca.OcorrenciaCobranca.NumeroDocumento = documentoCobranca.NumeroDocumento;
                        // The history text is a fixed prefix followed by the nosso número.
                        documentoCobranca.OcorrenciaCobranca.HistoricoDiario = "CR Boleto API " + documentoCobranca.NossoNumero;
                    }

                    break;
                }

                case RetornoErroBancoSafraApiV23 RespostaErro:
                {
                    // Same refresh-and-repeat as in the change handling; a failed refresh leaves
                    // NaoAlterar.
                    if (RespostaErro.ErroToken)
                    {
                        RegistroOnlineCobranca.Token = string.Empty;
                        var erroTokenConsulta = ObterEPreencherTokenSeNecessario();
                        if (string.IsNullOrEmpty(erroTokenConsulta))
                        {
                            PreencherDadosParaComunicacao(documentoCobranca);
                            ConsultarBoleto(objCorpo, documentoCobranca);
                            break;
                        }

                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                        documentoCobranca.ErrosRegistro.Add(erroTokenConsulta);
                    }

                    else if (RespostaErro.fields.Any())
                    {
                        // Each field error becomes its own "name - message" entry, and the status
                        // ends as NaoAlterar.
                        RespostaErro.fields.ForEach(erro =>
                        {
                            string mensagem = erro.name + " - " + erro.message;
                            documentoCobranca.ErrosRegistro.Add(mensagem);
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                        });
                    }

                    else
                    {
                        string mensagemErro = RespostaErro.code + " - " + RespostaErro.message + " - " + RespostaErro.details;
                        documentoCobranca.ErrosRegistro.Add(mensagemErro);
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Turns the raw IRestResponse into a typed result by HTTP status. Only 200 and 201 count
        /// as success, and the success type depends on ProcessoWebService. Here only 401 is treated
        /// as a token error; 403 is handled like 400.
        /// </summary>
        private object ConverteRetornoEmRespostaConsultaOuAlteracao(object retorno)
        {
            IRestResponse response = (IRestResponse)retorno;
            // Any status not listed, including 0, goes to the default branch, where
            // ObterRespostaErro falls back to ErrorMessage when there is no body.
            switch ((int)response.StatusCode)
            {
                case 200:
                case 201:
                {
                    switch (ProcessoWebService)
                    {
                        case EnumTipoProcessoWebService.ConsultarBoleto:
                        {
                            var jsonDeserializerConsulta = new RestSharp.Deserializers.JsonDeserializer();
                            var respostaErroBancoSafraConsulta = jsonDeserializerConsulta.Deserialize<RetornoSucessoConsultaBancoSafraApiV23>(response);
                            return respostaErroBancoSafraConsulta;
                        }

                        case EnumTipoProcessoWebService.AlteracaoCobrancaVencimento:
                        {
                            var jsonDeserializerAlteracao = new RestSharp.Deserializers.JsonDeserializer();
                            var respostaErroBancoSafraAlteracao = jsonDeserializerAlteracao.Deserialize<RetornoSucessoAlteracaoBancoSafraApiV23>(response);
                            return respostaErroBancoSafraAlteracao;
                        }

                        default:
                            // The callers in this class reach this converter only during a query
                            // or a change, so this branch covers any other process.
                            throw ExcessaoSeNecessarioParaProcessoNaoConfiguradoParaAlteracao();
                    }
                }
                case 400:
                case 403:
                {
                    var respostaErroBancoSafra400 = ObterRespostaErro(response);
                    // code is overwritten with the HTTP status, replacing any code in the body, so
                    // messages built from it show e.g. "400".
                    respostaErroBancoSafra400.code = ((int)response.StatusCode).ToString();
                    return respostaErroBancoSafra400;
                }

                case 401:
                {
                    var respostaErroBancoSafra401 = ObterRespostaErro(response);
                    respostaErroBancoSafra401.ErroToken = true;
                    respostaErroBancoSafra401.code = ((int)response.StatusCode).ToString();
                    return respostaErroBancoSafra401;
                }

                default:
                {
                    var respostaErroBancoSafra = ObterRespostaErro(response);
                    respostaErroBancoSafra.code = ((int)response.StatusCode).ToString();
                    return respostaErroBancoSafra;
                }
            }
        }

        /// <summary>
        /// Builds the exception without throwing it; the caller throws.
        /// </summary>
        private Exception ExcessaoSeNecessarioParaProcessoNaoConfiguradoParaAlteracao()
        {
            return new Exception("Processo [" + ProcessoWebService.GetDescription() + "] não implementado para alteraçao de cobrança nesse banco/Layout");
        }

        /// <summary>
        /// "BAIXADO", "BAIXADO PIX" and any text starting with "BAIXADO EM" map to Cancelado;
        /// "LIQUIDADO" maps to Baixado; any other text, including null, maps to NaoAlterar. The
        /// comparisons are exact and case-sensitive.
        /// </summary>
        private StatusDeBoletoEnum ObterStatusRetornoBoleto(RetornoSucessoConsultaBancoSafraApiV23 sucesso)
        {
            switch (sucesso.data.dadosConsulta.dadosBoleto.situacao)
            {
                case "BAIXADO":
                case "BAIXADO PIX":
                case string baixado when baixado.StartsWith("BAIXADO EM"):
                    return StatusDeBoletoEnum.Cancelado;

                case "LIQUIDADO":
                    return StatusDeBoletoEnum.Baixado;

                default:
                    return StatusDeBoletoEnum.NaoAlterar;
            }
        }

        /// <summary>
        /// Clears both token and validity so the check in ObterEPreencherTokenSeNecessario cannot
        /// reuse a stored token. A failure surfaces as an exception carrying the bank's code and
        /// message; a success returns text that includes the new token.
        /// </summary>
        protected override object TestarComunicacaoComunicacao()
        {
            RegistroOnlineCobranca.Token = string.Empty;
            RegistroOnlineCobranca.ValidadeToken = DateTime.MinValue;

            var msgErro = ObterEPreencherTokenSeNecessario();
            if (!string.IsNullOrEmpty(msgErro))
                throw new Exception(msgErro);

            return "Teste de comunicação realizado com sucesso! Token Gerado:[" + RegistroOnlineCobranca.Token + "]";
        }

        private void RegistrarBoleto(object objCorpo, DocumentoCobranca documentoCobranca)
        {
            // The POST goes to WsBaseUri exactly as PreencherDadosParaComunicacao set it, with no
            // query string.
            var retornoRegistro = ComunicadorWebService.ExecutarRequisicao(Method.POST, objCorpo, null);

            var respostaApi = ((IRestResponse)retornoRegistro)?.Content ?? string.Empty;
            documentoCobranca.JsonRetornoApi = respostaApi;
            PreencherDadosDaResposta(objCorpo, documentoCobranca, retornoRegistro);
        }

        /// <summary>
        /// Maps a registration response: a success confirms the slip, and an error rejects it
        /// unless its code is in codigosJaVinculados.
        /// </summary>
        private void PreencherDadosDaResposta(object objCorpo, DocumentoCobranca documentoCobranca, object respostaApi)
        {
            var respostaBoleto = ConverteRetornoEmRespostaSafra(respostaApi);
            // Codes listed here end as NaoAlterar instead of Rejeitado. The codes compared are the
            // HTTP status strings set by ConverteRetornoEmRespostaSafra, so "500" matches an HTTP
            // 500 response.
            var codigosJaVinculados = new List<string> { "500" };

            switch (respostaBoleto)
            {
                case RetornoSucessoEmissaoBancoSafraApiV23 sucesso:
                {
                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Confirmado;
                    break;
                }
                case RetornoErroBancoSafraApiV23 erro:
                {
                    // Set for both 401 and 403. The token is refreshed and the POST repeated as in
                    // the other flows; if the refresh fails, the slip is Rejeitado.
                    if (erro.ErroToken)
                    {
                        RegistroOnlineCobranca.Token = string.Empty;
                        var erroTokenRegistro = ObterEPreencherTokenSeNecessario();
                        if (string.IsNullOrEmpty(erroTokenRegistro))
                        {
                            PreencherDadosParaComunicacao(documentoCobranca);
                            RegistrarBoleto(objCorpo, documentoCobranca);
                            break;
                        }

                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Rejeitado;
                        documentoCobranca.ErrosRegistro.Add(erroTokenRegistro);
                    }
                    else
                    {
                        // Only the first field error is reported. The main message prefers
                        // mensagem.message and falls back to message, e.g. code "422", message "X"
                        // and field message "Y" give "422 - X - Y".
                        var erroFieldsMessage = erro.fields?.FirstOrDefault()?.message;
                        var erroMensagemMessage = erro.mensagem?.message ?? erro.message;
                        string mensagemErro = erro.code + " - " + erroMensagemMessage + " - " + erroFieldsMessage;

                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Rejeitado;

                        if (codigosJaVinculados.Contains(erro.code))
                        {
                            // For listed codes the message uses mensagem.message alone, without
                            // the fallback to message.
                            mensagemErro = erro.code + " - " + erro.mensagem?.message + " - " + erroFieldsMessage;
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                        }

                        documentoCobranca.ErrosRegistro.Add(mensagemErro);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Every non-success status is deserialized straight into RetornoErroBancoSafraApiV23 and
        /// given the status as its code. 401 and 403 both set ErroToken, so a 403 on registration
        /// also triggers a token refresh and a repeated POST.
        /// </summary>
        private object ConverteRetornoEmRespostaSafra(object retorno)
        {
            IRestResponse response = (IRestResponse)retorno;
            switch ((int)response.StatusCode)
            {
                case 200:
                case 201:
                {
                    var jsonDeserializer = new RestSharp.Deserializers.JsonDeserializer();
                    var respostaSucessoBancoSafra = jsonDeserializer.Deserialize<RetornoSucessoEmissaoBancoSafraApiV23>(response);
                    return respostaSucessoBancoSafra;
                }
                case 403:
                {
                    var jsonDeserializerSafra = new RestSharp.Deserializers.JsonDeserializer();
                    var respostaErroBancoSafra403 = jsonDeserializerSafra.Deserialize<RetornoErroBancoSafraApiV23>(response);
                    respostaErroBancoSafra403.ErroToken = true;
                    respostaErroBancoSafra403.code = ((int)response.StatusCode).ToString();
                    return respostaErroBancoSafra403;
                }

                case 401:
                {
                    var jsonDeserializerSafra = new RestSharp.Deserializers.JsonDeserializer();
                    var respostaErroBancoSafra401 = jsonDeserializerSafra.Deserialize<RetornoErroBancoSafraApiV23>(response);
                    respostaErroBancoSafra401.ErroToken = true;
                    respostaErroBancoSafra401.code = ((int)response.StatusCode).ToString();
                    return respostaErroBancoSafra401;
                }

                case 422:
                {
                    var jsonDeserializerSafra = new RestSharp.Deserializers.JsonDeserializer();
                    var respostaErroBancoSafra = jsonDeserializerSafra.Deserialize<RetornoErroBancoSafraApiV23>(response);
                    respostaErroBancoSafra.code = ((int)response.StatusCode).ToString();
                    return respostaErroBancoSafra;
                }
                default:
                {
                    var jsonDeserializerSafra = new RestSharp.Deserializers.JsonDeserializer();
                    var respostaErroBancoSafra = jsonDeserializerSafra.Deserialize<RetornoErroBancoSafraApiV23>(response);
                    respostaErroBancoSafra.code = ((int)response.StatusCode).ToString();
                    return respostaErroBancoSafra;
                }
            }
        }

        /// <summary>
        /// Copies the connection settings from RegistroOnlineCobranca into the shared communicator
        /// and resets WsBaseUri to the registration address. Identificador is the cedente's
        /// CNPJ/CPF without symbols, left-padded with zeros to 14, so an 11-digit CPF gets three
        /// leading zeros.
        /// </summary>
        private void PreencherDadosParaComunicacao(DocumentoCobranca documentoCobranca)
        {
            ComunicadorWebService.Token = RegistroOnlineCobranca.Token;
            ComunicadorWebService.WsBaseUri = RegistroOnlineCobranca.WsUriRegistro;
            ComunicadorWebService.ChaveAutenticacao1 = RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = RegistroOnlineCobranca.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = RegistroOnlineCobranca.ChaveAutenticacao3;
            ComunicadorWebService.TipoDeAmbiente = RegistroOnlineCobranca.TipoDeAmbiente;
            ComunicadorWebService.Identificador = documentoCobranca.Cedente.CnpjCpf.RemovaSimbolos().PadLeft(14, '0');
        }

        /// <summary>
        /// Returns null when a usable token exists or was just obtained, otherwise the error text
        /// "code - message". A token is reused only while it is non-empty and its validity lies in
        /// the future; otherwise the communicator is pointed at WsUriToken and a new token is
        /// requested.
        /// </summary>
        private string ObterEPreencherTokenSeNecessario()
        {
            if (!string.IsNullOrEmpty(RegistroOnlineCobranca.Token) && RegistroOnlineCobranca.ValidadeToken > DateTime.Now)
                return null;

            ComunicadorWebService.WsBaseUri = RegistroOnlineCobranca.WsUriToken;
            ComunicadorWebService.ChaveAutenticacao1 = RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = RegistroOnlineCobranca.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = RegistroOnlineCobranca.ChaveAutenticacao3;
            ComunicadorWebService.TipoDeAmbiente = RegistroOnlineCobranca.TipoDeAmbiente;

            var retornoToken = ComunicadorWebService.ObterToken(null);
            // Any result other than TokenBancoSafraApiV23 is cast to the error type.
            if (retornoToken.GetType() != typeof(TokenBancoSafraApiV23))
            {
                var erroBancoSafra = (RetornoErroBancoSafraApiV23)retornoToken;
                var mensErroToken = erroBancoSafra.mensagem?.message ?? erroBancoSafra.message;
                string erroRetornoToken = erroBancoSafra.code + " - " + mensErroToken;
                return erroRetornoToken;
            }

            var tokenBancoSafra = (TokenBancoSafraApiV23)retornoToken;
            // Stored as the token type and access token separated by a space, e.g. "Bearer abc".
            // Validity is now plus expires_in seconds, so 3600 gives one hour.
            RegistroOnlineCobranca.Token = tokenBancoSafra.token_type + " " + tokenBancoSafra.access_token;
            RegistroOnlineCobranca.ValidadeToken = DateTime.Now.AddSeconds(tokenBancoSafra.expires_in);
            return null;
        }

        /// <summary>
        /// Fixed-point with en-US culture, so the decimal separator is always a dot and no
        /// thousands separator appears: 1234.5 gives "1234.50" whatever the machine's culture.
        /// </summary>
        private static string FormatarValor(decimal valor, int casasDecimais = 2)
        {
            return valor.ToString(string.Format("F{0}", casasDecimais), CultureInfo.CreateSpecificCulture("en-US"));
        }

        /// <summary>
        /// Builds the registration body: an outer object with agency, account, fidc and the first
        /// invoice's key (empty when there is none), wrapping a "documento" object that holds the
        /// slip data and the sections added by the Preencher helpers.
        /// </summary>
        private object ObterJsonCorpoApi(DocumentoCobranca documentoCobranca)
        {
            string agenciaSafra = documentoCobranca.ContaCorrenteCedente.NumeroDaAgencia.Split('-')[0] + documentoCobranca.ContaCorrenteCedente.DigitoVerificadorDaAgencia;
            string contaSafra = documentoCobranca.ContaCorrenteCedente.NumeroDaConta.Split('-')[0] + documentoCobranca.ContaCorrenteCedente.DigitoVerificadorDaConta;

            var nfe = documentoCobranca.NotasFiscais.FirstOrDefault();
            var danfe = nfe?.Chave ?? "";

            // Sent as codigoMoeda for every slip.
            int codeMoedaReal = 9;

            var objDoc = new JsonObject()
            {
                { "agencia", agenciaSafra },
                { "conta", contaSafra },
                { "fidc", 0 },
                { "danfe", danfe }
            };

            // Amounts go as strings from FormatarValor and dates as yyyy-MM-dd; numero is the
            // nosso número without symbols, and campoLivre is NumeroControle as it stands.
            JsonObject objCorpo = new JsonObject()
            {
                { "numero", documentoCobranca.NossoNumero.RemovaSimbolos() },
                { "numeroCliente", documentoCobranca.NumeroDocumento?.Split()[0] },
                { "diasDevolucao", documentoCobranca.DiasParaBaixaDevolucao },
                { "especie", documentoCobranca.TipoDocumento },
                { "dataVencimento", documentoCobranca.DataVencimento.ToString("yyyy-MM-dd") },
                { "valor", FormatarValor(documentoCobranca.ValorDocumento, 2) },
                { "codigoMoeda", codeMoedaReal },
                { "campoLivre", documentoCobranca.NumeroControle },
                { "valorAbatimento", FormatarValor(documentoCobranca.ValorAbatimento, 2) }
            };

            // Each helper adds its own key to the document object. Desconto, multa and mensagens
            // are left out when no matching message exists, while the protest days are always
            // sent.
            PreencherDescontos(objCorpo, documentoCobranca);
            PreencherMultaEJuros(objCorpo, documentoCobranca);
            PreencherPagador(objCorpo, documentoCobranca);
            PreencherBeneficiario(objCorpo, documentoCobranca);
            PreencherProtesto(objCorpo, documentoCobranca);
            PreencherMensagens(objCorpo, documentoCobranca);

            objDoc.Add("documento", objCorpo);

            return objDoc;
        }

        private void PreencherMensagens(JsonObject objDoc, DocumentoCobranca documentoCobranca)
        {
            // Every message for BoletoERemessa or Remessa, of any type including discounts and
            // fines, is listed in date order with posicao numbered from 1 and passed through
            // RemoverTagHtml; with none, no mensagens key is added.
            var tipoDestino = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            var msgs = documentoCobranca.Mensagens.Where(x => tipoDestino.Contains(x.DestinoEnum)).OrderBy(x => x.Data).ToList();
            if (!msgs.Any()) return;

            var objMensagem = new JsonArray();
            var msgIndex = 0;
            msgs.ForEach(m =>
            {
                msgIndex++;
                var msg = new JsonObject()
                {
                    { "posicao", msgIndex },
                    { "descricao", m.Descricao.RemoverTagHtml()}
                };
                objMensagem.Add(msg);
            });
            objDoc.Add("mensagens", objMensagem);
        }

        private string ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico tipoDeInscricao)
        {
            // Cpf gives "F"; any other inscription type gives "J".
            return tipoDeInscricao == EnumTipoDeInscricaoGenerico.Cpf ? "F" : "J";
        }

        /// <summary>
        /// Uses DiasAplicar from the first matching protest message; with none, 0 days are sent.
        /// </summary>
        private static void PreencherProtesto(JsonObject objDoc, DocumentoCobranca documentoCobranca)
        {
            var tipoDestino = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            var protestarMsg = documentoCobranca.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto && tipoDestino.Contains(x.DestinoEnum));

            int diasProtesto = protestarMsg != null ? protestarMsg.DiasAplicar : 0;
            objDoc.Add("quantidadeDiasProtesto", diasProtesto);
        }

        /// <summary>
        /// Up to three discount messages, in date order, fill data/valor, data2/valor2 and
        /// data3/valor3; a fourth or later one is not sent. Two discounts produce only the first
        /// four keys.
        /// </summary>
        private void PreencherDescontos(JsonObject objDoc, DocumentoCobranca documentoCobranca)
        {
            var tipoDestino = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            var msgs = documentoCobranca.Mensagens.Where(x => tipoDestino.Contains(x.DestinoEnum) &&
                                                              x.TipoEnum == TipoMensagemEnum.Desconto)
                .OrderBy(x => x.Data).ToList();
            if (!msgs.Any()) return;

            var msg1 = msgs.FirstOrDefault();
            if (msg1 == null) return;

            var msgDescont = new JsonObject()
            {
                { "data", msg1.Data.ToString("yyyy-MM-dd")},
                { "valor", FormatarValor(msg1.Valor, 2) }
            };

            var msg2 = msgs.Skip(1).FirstOrDefault();
            if (msg2 == null)
            {
                objDoc.Add("desconto", msgDescont);
                return;
            }

            msgDescont.Add("data2", msg2.Data.ToString("yyyy-MM-dd"));
            msgDescont.Add("valor2", FormatarValor(msg2.Valor, 2));

            var msg3 = msgs.Skip(2).FirstOrDefault();
            if (msg3 == null)
            {
                objDoc.Add("desconto", msgDescont);
                return;
            }

            msgDescont.Add("data3", msg3.Data.ToString("yyyy-MM-dd"));
            msgDescont.Add("valor3", FormatarValor(msg3.Valor, 2));
            objDoc.Add("desconto", msgDescont);
        }

        private void PreencherMultaEJuros(JsonObject objDoc, DocumentoCobranca documentoCobranca)
        {
            var tipoDestino = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            // Only the first fine message and the first interest message in list order are used,
            // whatever their Data.
            var msgMulta = documentoCobranca.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa && tipoDestino.Contains(x.DestinoEnum));
            var msgJuros = documentoCobranca.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && tipoDestino.Contains(x.DestinoEnum));
            if (msgJuros == null && msgMulta == null) return;

            // Fine and interest share one object under the key multa, and each pair is added only
            // when its message exists.
            JsonObject objMoraMulta = new JsonObject();

            if (msgMulta != null)
            {
                objMoraMulta.Add("dataMulta", msgMulta.Data.ToString("yyyy-MM-dd"));
                // Percentual is sent as a number rounded to five places, e.g. 2.1234567 becomes
                // 2.12346.
                objMoraMulta.Add("taxaMulta", Math.Round(msgMulta.Percentual.To<double>(), 5));
            }

            if (msgJuros != null)
            {
                objMoraMulta.Add("dataJuros", msgJuros.Data.ToString("yyyy-MM-dd"));
                objMoraMulta.Add("taxaJuros", Math.Round(msgJuros.Percentual.To<double>(), 5));
            }

            objDoc.Add("multa", objMoraMulta);
        }

        private void PreencherPagador(JsonObject objDoc, DocumentoCobranca documentoCobranca)
        {
            // Names are upper-cased, stripped of symbols, cut to 30 characters and trimmed;
            // padding before Substring keeps short text from going out of range. A null name stays
            // null.
            JsonObject objPagador = new JsonObject ()
            {
                { "nome", documentoCobranca.Sacado.Nome?.ToUpper().RemovaSimbolos().PadRight(30, ' ').Substring(0, 30).Trim() },
                { "tipoPessoa", ObterTipoDeInscricao(documentoCobranca.Sacado.TipoDeInscricao) },
                { "numeroDocumento", documentoCobranca.Sacado.CnpjCpf.RemovaSimbolos().PadLeft(14, '0') }
            };

            // Uses the same cut-and-trim rule with limits of 40, 10 and 15; a null logradouro
            // becomes empty rather than null. uf is cut to 2 but not trimmed, so a single letter
            // keeps a trailing space. The CEP is left-padded with zeros to 8 digits.
            JsonObject objEndereco = new JsonObject()
            {
                { "logradouro", (documentoCobranca.Sacado.Endereco?.ToUpper().RemovaSimbolos() ?? "").PadRight(40, ' ').Substring(0, 40).Trim() },
               { "bairro", documentoCobranca.Sacado.BairroDoFavorecido?.ToUpper().RemovaSimbolos().PadRight(10, ' ').Substring(0, 10).Trim() },
               { "cidade", documentoCobranca.Sacado.Cidade?.ToUpper().RemovaSimbolos().PadRight(15, ' ').Substring(0, 15).Trim() },
               { "uf", documentoCobranca.Sacado.Uf?.ToUpper().RemovaSimbolos().PadRight(2, ' ').Substring(0, 2)},
               { "cep", documentoCobranca.Sacado.Cep.RemovaSimbolos().PadLeft(8, '0') }
            };

            objPagador.Add("endereco", objEndereco);

            objDoc.Add("pagador", objPagador);
        }

        private void PreencherBeneficiario(JsonObject objDoc, DocumentoCobranca documentoCobranca)
        {
            // Built with the same truncation, padding and inscription rules as the pagador.
            JsonObject objBeneficiario = new JsonObject()
                {
                    { "nome", documentoCobranca.Cedente.Nome?.ToUpper().RemovaSimbolos().PadRight(30, ' ').Substring(0, 30).Trim() },
                    {"tipoPessoa", ObterTipoDeInscricao(documentoCobranca.Cedente.TipoDeInscricao) },
                    { "numeroDocumento", documentoCobranca.Cedente.CnpjCpf.RemovaSimbolos().PadLeft(14, '0') }
                };

            JsonObject objEndereco = new JsonObject ()
                {
                    { "logradouro", (documentoCobranca.Cedente.Endereco?.ToUpper().RemovaSimbolos() ?? "").PadRight(40, ' ').Substring(0, 40).Trim() },
                    { "bairro", documentoCobranca.Cedente.BairroDoFavorecido?.ToUpper().RemovaSimbolos().PadRight(10, ' ').Substring(0, 10).Trim() },
                    { "cidade", documentoCobranca.Cedente.Cidade?.ToUpper().RemovaSimbolos().PadRight(15, ' ').Substring(0, 15).Trim() },
                    { "uf" , documentoCobranca.Cedente.Uf?.ToUpper().RemovaSimbolos().PadRight(2, ' ').Substring(0, 2)},
                    { "cep", documentoCobranca.Cedente.Cep.RemovaSimbolos().PadLeft(8, '0') }
                };

            objBeneficiario.Add("endereco", objEndereco);
            objDoc.Add("beneficiario", objBeneficiario);
        }

        /// <summary>
        /// Ignores the response and returns the shared RegistroOnlineCobranca, whose documents were
        /// already updated in place.
        /// </summary>
        protected override IRegistroOnlineCobranca ConverterRespostaRegistro(object response)
        {
            return RegistroOnlineCobranca;
        }

        protected internal override object Credenciamento()
        {
            // Throws on every call.
            throw new Exception("API não possuir credecimento!");
        }

        /// <summary>
        /// With a body, the error is deserialized from it. With an empty body, code becomes the
        /// numeric status and message the RestSharp ErrorMessage. Callers in this class then
        /// overwrite code with the status either way.
        /// </summary>
        internal static RetornoErroBancoSafraApiV23 ObterRespostaErro(IRestResponse restResponse)
        {
            RetornoErroBancoSafraApiV23 respostaErroSafra = new RetornoErroBancoSafraApiV23();
            if (!string.IsNullOrEmpty(restResponse.Content))
            {
                var jsonDeserializer = new RestSharp.Deserializers.JsonDeserializer();
                respostaErroSafra = jsonDeserializer.Deserialize<RetornoErroBancoSafraApiV23>(restResponse);
            }
            else
            {
                respostaErroSafra.code = restResponse.StatusCode.To<int>().ToString();
                respostaErroSafra.message = restResponse.ErrorMessage;
            }
            return respostaErroSafra;
        }
    }
}

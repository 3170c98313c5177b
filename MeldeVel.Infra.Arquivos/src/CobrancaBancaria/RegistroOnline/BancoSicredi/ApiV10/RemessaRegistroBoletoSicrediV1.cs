/*
 * Registers, queries, cancels and reschedules bank slips through a JSON REST API, and fetches the
 * slips settled on each day of a date range. ProcessarNoWebService is the entry point. It picks a
 * flow from ProcessoWebService, makes sure a bearer token is present, and then builds a request
 * body or URI for each DocumentoCobranca. It loads the shared ComunicadorWebService with base URI,
 * keys and the posto/cooperativa parameters, sends the request, and maps the reply back onto the
 * document's status, error list and settlement data. Token renewal overwrites the communicator's
 * base URI, so every resend first calls PreencherDadosParaComunicacao again. The token retry
 * counter is shared by all documents of one run.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSicredi.ApiV10.Retornos;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using Newtonsoft.Json;
using RestSharp;
using RestSharp.Deserializers;
using SimpleJson;
using Ocorrencias = MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSicredi.ApiV10
{
    /// <summary>
    /// Holds no per-document state: apart from the token retry counter, everything it reads or
    /// writes lives on RegistroOnlineCobranca, its documents or the communicators inherited from
    /// the base class.
    /// </summary>
    public class RemessaRegistroBoletoSicrediV1 : BaseRegistroOnlineCobranca
    {
        /// <summary>
        /// Literal values sent in the pagador and beneficiarioFinal tipoPessoa field; CPF
        /// registrations map to the first, every other inscription type to the second.
        /// </summary>
        private const string PessoaJuridica = "PESSOA_JURIDICA";
        private const string PessoaFisica = "PESSOA_FISICA";

        private const string TipoCobrancaNormal = "NORMAL";
        private const string TipoCobrancaHibrido = "HIBRIDO";

        /// <summary>
        /// Upper bound for token renewals after a 401 reply. The single-document flows retry while
        /// the counter is at most this value, which allows four renewals per run. The daily
        /// settlement query retries while it is strictly below it, which allows three.
        /// </summary>
        private const int MaximoErroToken = 3;

        /// <summary>
        /// Counts token renewals across every document of one ProcessarNoWebService call; it is
        /// reset only at the start of that call, so renewals spent on earlier documents reduce
        /// those left for later ones.
        /// </summary>
        private int _contadorErroToken;

        /// <summary>
        /// Both communicators are built here; registration posts through ProcessoOnlineComunicador,
        /// while queries, changes, token requests and the settlement query use
        /// ComunicadorWebService.
        /// </summary>
        public RemessaRegistroBoletoSicrediV1()
        {
            ProcessoOnlineComunicador = new RegistroBoletoOnlineSicrediComunicadorV1();
            ProcessoOnlineApi = new RegistroBoletoOnlineSicrediApiV1();
        }

        /// <summary>
        /// Dispatches on ProcessoWebService and always returns
        /// RegistroOnlineCobranca.DocumentosDeCobranca, updated in place. When the first token
        /// request fails, no call reaches the bank and the token error text is written on every
        /// document, or for the batch query on one new error document. Any process type not listed
        /// throws.
        /// </summary>
        protected internal override object ProcessarNoWebService()
        {
            _contadorErroToken = 0;

            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.RegistroBoleto:
                    // Fetched once before the loop; while the stored token stays valid this makes
                    // no request, and documents later in the loop reuse it.
                    var erroToken = ObterEPreencherTokenSeNecessario();
                    if (!String.IsNullOrEmpty(erroToken))
                    {
                        RegistroOnlineCobranca.DocumentosDeCobranca.ForEach(d => d.ErrosRegistro.Add(erroToken));

                        return RegistroOnlineCobranca.DocumentosDeCobranca;
                    }

                    // The same list instance is returned, so results are read from each document's
                    // StatusRegistro, ErrosRegistro and JSON fields rather than from a separate
                    // result set.
                    var registrosCorretos = RegistroOnlineCobranca.DocumentosDeCobranca;
                    foreach (DocumentoCobranca documentoCobranca in registrosCorretos)
                    {
                        // A document with a ChavePix is sent as a hybrid slip with Pix; the same
                        // test later decides which reply type is deserialized, so ChavePix must
                        // not change between building the body and reading the reply.
                        var objCorpo = String.IsNullOrEmpty(documentoCobranca.ChavePix) ? ObterJsonCorpoApi(documentoCobranca) : ObterJsonCorpoBolePixApi(documentoCobranca) ;
                        PreencherDadosParaComunicacao(documentoCobranca);

                        RegistrarBoleto(objCorpo, documentoCobranca);
                    }

                    return registrosCorretos;
                case EnumTipoProcessoWebService.ConsultarBoleto:
                    var erroTokenConsultar = ObterEPreencherTokenSeNecessario();
                    if (!String.IsNullOrEmpty(erroTokenConsultar))
                    {
                        RegistroOnlineCobranca.DocumentosDeCobranca.ForEach(d => d.ErrosRegistro.Add(erroTokenConsultar));

                        return RegistroOnlineCobranca.DocumentosDeCobranca;
                    }

                    var registrosParaConsulta = RegistroOnlineCobranca.DocumentosDeCobranca;
                    foreach (DocumentoCobranca documentoCobranca in registrosParaConsulta)
                    {
                        PreencherDadosParaComunicacao(documentoCobranca);

                        ConsultarBoleto(documentoCobranca);
                    }

                    return registrosParaConsulta;
                case EnumTipoProcessoWebService.ConsultarBoletoEmLote:
                    var erroTokenConsultarEmLote = ObterEPreencherTokenSeNecessario();
                    if (!String.IsNullOrEmpty(erroTokenConsultarEmLote))
                    {
                        AdicionarErroConsultaEmLote(erroTokenConsultarEmLote);

                        return RegistroOnlineCobranca.DocumentosDeCobranca;
                    }

                    // Adds one new DocumentoCobranca per settled slip to DocumentosDeCobranca, so
                    // the returned list holds whatever it held before plus the settlements found.
                    ConsultarBoletoEmLote();

                    return RegistroOnlineCobranca.DocumentosDeCobranca;
                // Cancellation and due-date change share the same flow and body; AlteracaoBoleto
                // picks the URI suffix from ProcessoWebService.
                case EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca:
                case EnumTipoProcessoWebService.AlteracaoCobrancaVencimento:
                    var erroTokenAlteracao = ObterEPreencherTokenSeNecessario();
                    if (!String.IsNullOrEmpty(erroTokenAlteracao))
                    {
                        RegistroOnlineCobranca.DocumentosDeCobranca.ForEach(d => d.ErrosRegistro.Add(erroTokenAlteracao));

                        return RegistroOnlineCobranca.DocumentosDeCobranca;
                    }

                    var registrosAlteracao = RegistroOnlineCobranca.DocumentosDeCobranca;
                    foreach (DocumentoCobranca documentoCobranca in registrosAlteracao)
                    {
                        var objCorpo = ObterJsonCorpoApiAlteracao(documentoCobranca);

                        documentoCobranca.JsonEnviadoNaApi = objCorpo?.ToString();

                        PreencherDadosParaComunicacao(documentoCobranca);

                        AlteracaoBoleto(objCorpo, documentoCobranca);
                    }

                    return registrosAlteracao;
                // Reached by every process type without a case above, including values the base
                // class may define for other banks.
                default:
                    throw new Exception("Erro: [" + ProcessoWebService.GetDescription() + "] não implementada para esse banco!");
            }
        }
        
        /// <summary>
        /// Sends a PATCH to "/{NossoNumero}" plus a suffix chosen by process: with NossoNumero 1234
        /// a cancellation goes to "/1234/baixa" and a due-date change to "/1234/data-vencimento".
        /// Another process leaves the suffix empty. The URI is relative to WsBaseUri, so
        /// PreencherDadosParaComunicacao must have run just before.
        /// </summary>
        private void AlteracaoBoleto(object objCorpo, DocumentoCobranca documentoCobranca)
        {
            var complementoUri = "";
            var method = Method.PATCH;

            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca:
                    complementoUri = "/baixa";
                    break;
                case EnumTipoProcessoWebService.AlteracaoCobrancaVencimento:
                    complementoUri = "/data-vencimento";
                    break;
            }

            var uri = "/" + documentoCobranca.NossoNumero + complementoUri;

            var retorno = ComunicadorWebService.ExecutarRequisicao(method, objCorpo, uri);

            PreencherDadosDaRespostaAlteracao(objCorpo, documentoCobranca, retorno);
        }

        /// <summary>
        /// Only a 202 reply deserializes to RetornoSucessoAlteracaoSicrediApiV10. A 200, 201 or 204
        /// reply gives a consultation type that no case here matches, so the document is left
        /// unchanged. On success a cancellation marks the slip Cancelado and a due-date change
        /// marks it Confirmado. Either way a timestamped note goes into ErrosRegistro.
        /// </summary>
        private void PreencherDadosDaRespostaAlteracao(object objCorpo, DocumentoCobranca documentoCobranca, object retorno)
        {
            var resposta = ConverteRetornoEmRespostaRegistroOuConsultaOuAlteracao(retorno, documentoCobranca);

            switch (resposta)
            {
                case RetornoSucessoAlteracaoSicrediApiV10 _:
                    switch (ProcessoWebService)
                    {
                        case EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca:
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Cancelado;
                            documentoCobranca.ErrosRegistro.Add(string.Format("Cobrança baixada/cancelada no Banco em [{0:HH:mm:ss}] pelo processo {1} Online por API", DateTime.Now, ProcessoWebService.GetDescription()));

                            break;
                        case EnumTipoProcessoWebService.AlteracaoCobrancaVencimento:
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Confirmado;
                            documentoCobranca.ErrosRegistro.Add(string.Format("Cobrança alterada no Banco em [{0:HH:mm:ss}] pelo processo {1} Online por API", DateTime.Now, ProcessoWebService.GetDescription()));
                            documentoCobranca.JsonEnviadoNaApi = objCorpo.ToString();

                            break;
                        default:
                            throw ExcessaoSeNecessarioParaProcessoNaoConfiguradoParaAlteracao();
                    }
                    break;
                case RetornoErroSicrediApiV10 erroRetorno:
                    // A 401 reply resets ValidadeToken so that ObterEPreencherTokenSeNecessario
                    // asks for a new token even if the stored one has not expired. The call then
                    // repeats itself recursively through AlteracaoBoleto. The recursion stops once
                    // the shared counter passes MaximoErroToken or renewal fails.
                    if (erroRetorno.ErroToken && _contadorErroToken <= MaximoErroToken)
                    {
                        _contadorErroToken++;
                        RegistroOnlineCobranca.ValidadeToken = DateTime.MinValue;
                        var erroToken = ObterEPreencherTokenSeNecessario();
                        if (String.IsNullOrEmpty(erroToken))
                        {
                            // Token renewal pointed WsBaseUri at the token endpoint, so the
                            // registration URI and parameters are loaded again before the resend.
                            PreencherDadosParaComunicacao(documentoCobranca);
                            AlteracaoBoleto(objCorpo, documentoCobranca);
                        }
                        else
                        {
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                            documentoCobranca.ErrosRegistro.Add(erroToken);
                        }
                    }
                    else
                    {
                        // The text shown is message when present, otherwise error, prefixed by
                        // code or, if code is null, status; the document is then marked
                        // NaoAlterar.
                        var detalheErro = erroRetorno.message ?? erroRetorno.error;
                        if (!String.IsNullOrEmpty(erroRetorno.message))
                        {
                            var mensagem = (erroRetorno.code ?? erroRetorno.status) + " - " + detalheErro;
                            documentoCobranca.ErrosRegistro.Add(mensagem);
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                        }
                        else
                        {
                            var mensagem = (erroRetorno.code ?? erroRetorno.status) + " - " + detalheErro;
                            documentoCobranca.ErrosRegistro.Add(mensagem);
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Builds the same body for both processes, holding only dataVencimento in yyyy-MM-dd form;
        /// for a cancellation the current due date is therefore also sent.
        /// </summary>
        private object ObterJsonCorpoApiAlteracao(DocumentoCobranca documentoCobranca)
        {
            var jsonObject = new JsonObject
            {
                {"dataVencimento", documentoCobranca.DataVencimento.ToString("yyyy-MM-dd")}
            };

            return jsonObject;
        }

        /// <summary>
        /// Checks only token retrieval. If a valid token is already stored, no request is made and
        /// the success text is returned.
        /// </summary>
        protected override object TestarComunicacaoComunicacao()
        {
            var erroToken = ObterEPreencherTokenSeNecessario();

            return string.IsNullOrEmpty(erroToken) ? "Teste de comunicação realizado com sucesso!" : erroToken;
        }

        /// <summary>
        /// Posts the body through ProcessoOnlineComunicador with no URI suffix. The request JSON
        /// and the cleaned response text are stored on the document before the reply is mapped.
        /// </summary>
        private void RegistrarBoleto(object objCorpo, DocumentoCobranca documentoCobranca)
        {
            documentoCobranca.JsonEnviadoNaApi = objCorpo.ToString();

            var retorno = ProcessoOnlineComunicador.ExecutarRequisicao(Method.POST, objCorpo);

            // Trims surrounding double quotes and removes the two-character sequence backslash-n
            // and every backslash, so a quoted, escaped body such as "{\"a\":1}" is stored as
            // {"a":1}.
            var retornoFormatado = ((IRestResponse)retorno)?.Content.TrimStart('"').TrimEnd('"').Replace(@"\n", "").Replace(@"\", "") ?? string.Empty;
            documentoCobranca.JsonRetornoApi = retornoFormatado;

            // Registration replies never set ErroToken, so a 401 here is recorded as a rejection
            // and no token retry happens.
            var resposta = ConverteRetornoEmResposta(retorno, documentoCobranca);

            PreencherDadosDaResposta(documentoCobranca, resposta);
        }

        /// <summary>
        /// Queries one slip by beneficiary code and nosso número as query-string parameters. The
        /// full URI is kept in JsonEnviadoNaApi because a GET has no body to store.
        /// </summary>
        private void ConsultarBoleto(DocumentoCobranca documentoCobranca)
        {
            var uri = "?codigoBeneficiario=" + documentoCobranca.CodigoConvenio + "&nossoNumero=" + documentoCobranca.NossoNumero;

            documentoCobranca.JsonEnviadoNaApi = RegistroOnlineCobranca.WsUriRegistro + uri;

            var retorno = ComunicadorWebService.ExecutarRequisicao(Method.GET, null, uri);

            var retornoFormatado = ((IRestResponse)retorno)?.Content.TrimStart('"').TrimEnd('"').Replace(@"\n", "").Replace(@"\", "") ?? string.Empty;
            documentoCobranca.JsonRetornoApi = retornoFormatado;

            PreencherDadosDaRespostaConsulta(documentoCobranca, retorno);
        }

        /// <summary>
        /// Reads the range and account data from the ApiParametros list: DATA_INICIAL and
        /// DATA_FINAL in dd/MM/yyyy form, AGENCIA as cooperativa, DIGITO_AGENCIA as posto and
        /// CONVENIO as beneficiary code.
        /// </summary>
        private void ConsultarBoletoEmLote()
        {
            var dataInicial = ObterParametro("DATA_INICIAL").ConverteStringParaData("dd/MM/yyyy");
            var dataFinal = ObterParametro("DATA_FINAL").ConverteStringParaData("dd/MM/yyyy");
            var agencia = ObterParametro("AGENCIA");
            var posto = ObterParametro("DIGITO_AGENCIA");
            var convenio = ObterParametro("CONVENIO");

            PreencherDadosParaComunicacaoEmLote(agencia, posto);

            // Both ends are inclusive and compared by date only, so a range from the 1st to the
            // 3rd of a month queries three days; a start later than the end queries nothing.
            for (var dia = dataInicial.Date; dia <= dataFinal.Date; dia = dia.AddDays(1))
                ConsultarBoletosLiquidadosNoDia(convenio, dia);
        }

        /// <summary>
        /// Pages through one day starting at page 0 and stops when a reply reports hasNext false.
        /// Each successful page adds its items to DocumentosDeCobranca. A non-token error, or a
        /// failed token renewal, adds one error document and ends only this day; the caller's loop
        /// still goes on to the next day.
        /// </summary>
        private void ConsultarBoletosLiquidadosNoDia(string codigoBeneficiario, DateTime dia)
        {
            var pagina = 0;
            var hasNext = true;

            while (hasNext)
            {
                var uri = ObterUrlConsultaEmLote(codigoBeneficiario, dia, pagina);

                var retorno = ComunicadorWebService.ExecutarRequisicao(Method.GET, null, uri);

                var resposta = ConverteRetornoEmRespostaConsultaEmLote((IRestResponse)retorno);

                switch (resposta)
                {
                    case RetornoSucessoConsultaEmLoteSicrediApiV10 sucesso:
                        PreencherDadosDaRespostaConsultaEmLote(sucesso);
                        // The page index only advances on success; after a token renewal the break
                        // leaves pagina unchanged, so the same page is requested again with the
                        // new token.
                        hasNext = sucesso.hasNext;
                        pagina++;
                        break;
                    default:
                        var erro = (RetornoErroSicrediApiV10)resposta;
                        if (erro.ErroToken && _contadorErroToken < MaximoErroToken)
                        {
                            _contadorErroToken++;
                            RegistroOnlineCobranca.ValidadeToken = DateTime.MinValue;
                            var erroToken = ObterEPreencherTokenSeNecessario();
                            if (String.IsNullOrEmpty(erroToken))
                            {
                                // Token renewal replaced WsBaseUri with the token endpoint;
                                // reloading from AGENCIA and DIGITO_AGENCIA restores the query
                                // base URI and the new token before the loop repeats.
                                PreencherDadosParaComunicacaoEmLote(ObterParametro("AGENCIA"), ObterParametro("DIGITO_AGENCIA"));
                                break;
                            }

                            AdicionarErroConsultaEmLote(erroToken);

                            return;
                        }

                        // Built as "code - message [error]", with status standing in for a null
                        // code and an empty string for a null error.
                        AdicionarErroConsultaEmLote((erro.code ?? erro.status) + " - " + erro.message + " [" + (erro.error ?? string.Empty) + "]");

                        return;
                }
            }
        }

        /// <summary>
        /// The day is sent in dd/MM/yyyy form and the page as a plain integer, for example
        /// "/liquidados/dia?codigoBeneficiario=123&amp;dia=&lt;dd/MM/yyyy&gt;&amp;pagina=2".
        /// </summary>
        private static string ObterUrlConsultaEmLote(string codigoBeneficiario, DateTime dia, int pagina) =>
            "/liquidados/dia?codigoBeneficiario=" + codigoBeneficiario
                                                      + "&dia=" + dia.ToString("dd/MM/yyyy") + $"&pagina={pagina}";

        /// <summary>
        /// Creates a new DocumentoCobranca for each returned item. It marks the document as
        /// Baixado, identified by nosso número, with occurrence code "00", and copies the settled
        /// amounts from the item. A null items list is treated as empty. The whole item is
        /// serialized into JsonRetornoApi so that fields not mapped here stay available.
        /// </summary>
        private void PreencherDadosDaRespostaConsultaEmLote(RetornoSucessoConsultaEmLoteSicrediApiV10 resposta)
        {
            (resposta.items ?? new List<ItemConsultaEmLoteSicrediApiV10>()).ForEach(item =>
            {
                // Leading zeros are dropped, so "000123" becomes "123"; a value of only zeros
                // would become empty, so the original such as "000" is kept instead.
                var nossoNumero = item.nossoNumero?.TrimStart('0');
                if (string.IsNullOrEmpty(nossoNumero))
                    nossoNumero = item.nossoNumero;

                var documentoCobranca = new DocumentoCobranca
                {
                    NossoNumero = nossoNumero,
                    NumeroControle = item.seuNumero,
                    NumeroBanco = RegistroOnlineCobranca.BancoCodigo,
                    CodigoConvenio = item.codigoBeneficiario,
                    StatusRegistro = StatusDeBoletoEnum.Baixado,
                    BoletoIdentificadoPor = BoletoIdentificadoPorEnum.NossoNumero,
                    JsonRetornoApi = JsonConvert.SerializeObject(item)
                };
                // A payment date that cannot be parsed throws FormatException here; nothing in
                // this class catches it, so it leaves ConsultarBoletoEmLote and the remaining
                // pages and days are not queried.
                var dataPagamento = ConverterDataPagamento(item.dataPagamento);
                documentoCobranca.OcorrenciaCobranca.Banco = RegistroOnlineCobranca.BancoCodigo;
                documentoCobranca.OcorrenciaCobranca.DataOcorrencia = dataPagamento;
                documentoCobranca.OcorrenciaCobranca.Pagamento = true;
                documentoCobranca.OcorrenciaCobranca.DataCredito = dataPagamento;
                documentoCobranca.OcorrenciaCobranca.OcorrenciaCodigo = "00";
                documentoCobranca.OcorrenciaCobranca.ValorPago = item.valorLiquidado;
                documentoCobranca.OcorrenciaCobranca.ValorCredito = item.valorLiquidado;
                documentoCobranca.OcorrenciaCobranca.ValorJurosPago = item.jurosLiquido;
                documentoCobranca.OcorrenciaCobranca.ValorDesconto = item.descontoLiquido;
                documentoCobranca.OcorrenciaCobranca.ValorMultaPaga = item.multaLiquida;
                documentoCobranca.OcorrenciaCobranca.ValorAbatimento = item.abatimentoLiquido;
                documentoCobranca.OcorrenciaCobranca.NossoNumero = nossoNumero;
                documentoCobranca.OcorrenciaCobranca.NumeroControle = item.seuNumero;
                documentoCobranca.OcorrenciaCobranca.HistoricoDiario = $"CR Boleto API {nossoNumero}";

                RegistroOnlineCobranca.DocumentosDeCobranca.Add(documentoCobranca);
            });
        }

        /// <summary>
        /// Accepts any form DateTime.TryParse understands under the invariant culture, surrounding
        /// white space included, and returns it as dd/MM/yyyy; the time part is dropped from the
        /// text.
        /// </summary>
        public static string ConverterDataPagamento(string valor)
        {
            if (DateTime.TryParse(valor,
                CultureInfo.InvariantCulture,
                DateTimeStyles.AllowWhiteSpaces,
                out var parsedDate))
            {
                return parsedDate.ToString("dd/MM/yyyy");
            }

            throw new FormatException($"Data de pagamento inválida: '{valor}'");
        }

        /// <summary>
        /// 200 and 201 deserialize to the paged result. Every other status becomes an error whose
        /// code is the numeric status, and only 401 sets ErroToken, which is what lets
        /// ConsultarBoletosLiquidadosNoDia renew the token.
        /// </summary>
        private object ConverteRetornoEmRespostaConsultaEmLote(IRestResponse resposta)
        {
            switch ((int)resposta.StatusCode)
            {
                case 200:
                case 201:
                    var jsonDeserializer = new JsonDeserializer();
                    var retornoSucessoConsultaSicrediApiV10 = jsonDeserializer.Deserialize<RetornoSucessoConsultaEmLoteSicrediApiV10>(resposta);

                    return retornoSucessoConsultaSicrediApiV10;
                default:
                    var retorno = ConverteErro(resposta);
                    retorno.code = ((int)resposta.StatusCode).ToString();
                    retorno.ErroToken = resposta.StatusCode == HttpStatusCode.Unauthorized;

                    return retorno;
            }
        }
        
        /// <summary>
        /// Same loading as PreencherDadosParaComunicacao but from batch parameters instead of a
        /// document, and without codigoBeneficiario, since the settlement URI already carries it.
        /// </summary>
        private void PreencherDadosParaComunicacaoEmLote(string cooperativa, string posto)
        {
            ComunicadorWebService.Token = RegistroOnlineCobranca.Token;

            ComunicadorWebService.WsBaseUri = RegistroOnlineCobranca.WsUriRegistro;

            ComunicadorWebService.ChaveAutenticacao1 = RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = RegistroOnlineCobranca.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = RegistroOnlineCobranca.ChaveAutenticacao3;
            ComunicadorWebService.ParametrosApi = new List<IParametroApi>
            {
                new ParametroApi
                {
                    Nome = "posto",
                    Valor = posto
                },
                new ParametroApi
                {
                    Nome = "cooperativa",
                    Valor = cooperativa
                }
            };
        }

        /// <summary>
        /// Batch errors cannot be tied to an existing slip, so each is reported as a new document
        /// that carries only NaoAlterar and the message.
        /// </summary>
        private void AdicionarErroConsultaEmLote(string mensagem)
        {
            RegistroOnlineCobranca.DocumentosDeCobranca.Add(new DocumentoCobranca
            {
                StatusRegistro = StatusDeBoletoEnum.NaoAlterar,
                ErrosRegistro = new List<string> { mensagem }
            });
        }

        /// <summary>
        /// Used only for registration. 200 and 201 deserialize to the plain or Pix success type
        /// according to ChavePix; every other status is converted by ConverteErro with the code
        /// taken from the body when it has one.
        /// </summary>
        private object ConverteRetornoEmResposta(object retorno, DocumentoCobranca documentoCobranca)
        {
            var resposta = (IRestResponse)retorno;

            switch ((int)resposta.StatusCode)
            {
                case 200:
                case 201:
                    var jsonDeserializer = new JsonDeserializer();
                    if(string.IsNullOrEmpty(documentoCobranca.ChavePix))
                    {
                        var retornoSucesso = jsonDeserializer.Deserialize<RetornoSucessoSicrediApiV10>(resposta);

                        return retornoSucesso;
                    }

                    var retornoSucessoBolePix = jsonDeserializer.Deserialize<RetornoSucessoBolePixSicrediApiV10>(resposta);

                    return retornoSucessoBolePix;
                case 400:
                    var retornoErroSicrediApiV10 = ConverteErro(resposta);
                    // For body code "E2001" the error field is replaced with the status name
                    // "BadRequest", so the stored message reads "E2001 - BadRequest [message]".
                    if ("E2001".Equals(retornoErroSicrediApiV10.code))
                    {
                        retornoErroSicrediApiV10.error = HttpStatusCode.BadRequest.ToString();
                    }

                    return retornoErroSicrediApiV10;
                case 403:
                    var retornoErro = ConverteErro(resposta);

                    return retornoErro;
                default:
                    var retornoPadraoErro = ConverteErro(resposta);

                    return retornoPadraoErro;
            }
        }

        /// <summary>
        /// Success stores the nosso número and linha digitável returned by the bank, plus the Pix
        /// QR code and txid for hybrid slips; an error marks the document Rejeitado and adds "code
        /// - error [message]".
        /// </summary>
        private void PreencherDadosDaResposta(DocumentoCobranca documentoCobranca, object resposta)
        {
            switch (resposta)
            {
                case RetornoSucessoSicrediApiV10 sucesso:
                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Confirmado;
                    documentoCobranca.NossoNumero = sucesso.nossoNumero;
                    documentoCobranca.LinhaDigitavel = sucesso.linhaDigitavel;

                    break;
                case RetornoSucessoBolePixSicrediApiV10 sucesso:
                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Confirmado;
                    documentoCobranca.NossoNumero = sucesso.nossoNumero;
                    documentoCobranca.QrCodePix = sucesso.qrCode;
                    documentoCobranca.TxIdPix = sucesso.txid;
                    documentoCobranca.LinhaDigitavel = sucesso.linhaDigitavel;

                    break;
                case RetornoErroSicrediApiV10 erroRetorno:
                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Rejeitado;
                    documentoCobranca.ErrosRegistro.Add((erroRetorno.code ?? erroRetorno.status) + " - " + erroRetorno.error + " [" + erroRetorno.message + "]");

                    break;
            }
        }

        /// <summary>
        /// The situacao text is mapped to a status through ObterListaMotivoOcorrencia. A cancelled
        /// slip gets its situacao noted, and a settled one gets its settlement data filled in. Any
        /// other status is stored and the method returns with nothing more added.
        /// </summary>
        private void PreencherDadosDaRespostaConsulta(DocumentoCobranca documentoCobranca, object retorno)
        {
            var resposta = ConverteRetornoEmRespostaRegistroOuConsultaOuAlteracao(retorno, documentoCobranca);

            switch (resposta)
            {
                case RetornoSucessoConsultaSicrediApiV10 _:
                case RetornoSucessoConsultaBolePixSicrediApiV10 _:
                    var sucesso = resposta as RetornoSucessoConsultaSicrediApiV10;
                    var sucessoBolePix = resposta as RetornoSucessoConsultaBolePixSicrediApiV10;

                    // Exactly one of the two casts succeeds, depending on which type ChavePix
                    // selected when the reply was converted.
                    var situacao = sucesso?.situacao ?? sucessoBolePix?.situacao;

                    documentoCobranca.StatusRegistro = ObterStatusRetornoBoleto(situacao);

                    if (documentoCobranca.StatusRegistro == StatusDeBoletoEnum.Cancelado)
                    {
                        documentoCobranca.ErrosRegistro.Add("Boleto: " + situacao);
                        
                        return;
                    }

                    // When ChavePix is empty the reply was deserialized as
                    // RetornoSucessoConsultaSicrediApiV10, so sucesso is not null and the plain
                    // variant is used; otherwise the Pix variant receives sucessoBolePix.
                    if (documentoCobranca.StatusRegistro == StatusDeBoletoEnum.Baixado)
                    {
                       {
                        if (String.IsNullOrEmpty(documentoCobranca.ChavePix) && sucesso != null)
                            PreencherRegistrosBaixados(documentoCobranca, sucesso);
                        else
                            PreencherRegistrosBaixadosBolepix(documentoCobranca, sucessoBolePix);

                        return;
                      }
                    }

                    break;
                default:
                    var erro = (RetornoErroSicrediApiV10)resposta;
                    // Retries the query recursively after renewing the token. This path resets
                    // ValidadeToken, so a new token is requested even if the stored one has not
                    // yet expired. If renewal fails, the token error is recorded on the document.
                    if (erro.ErroToken && _contadorErroToken <= MaximoErroToken)
                    {
                        _contadorErroToken++;
                        RegistroOnlineCobranca.ValidadeToken = DateTime.MinValue;
                        var erroToken = ObterEPreencherTokenSeNecessario();
                        if (String.IsNullOrEmpty(erroToken))
                        {
                            PreencherDadosParaComunicacao(documentoCobranca);
                            ConsultarBoleto(documentoCobranca);
                        }
                        else
                        {
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                            documentoCobranca.ErrosRegistro.Add(erroToken);
                        }
                    }
                    else
                    {
                        var erroMensagem = (erro.code ?? erro.status) + " - " + erro.message + "[" + erro.error + "]";
                        documentoCobranca.ErrosRegistro.Add(erroMensagem);
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                    }

                    break;
            }
        }

        /// <summary>
        /// Dates arrive as yyyy-MM-dd and are stored as dd/MM/yyyy. A missing expected credit date
        /// or settlement date falls back to the due date, and missing settlement amounts become 0.
        /// The occurrence's nosso número comes from the reply, while the history text uses the one
        /// already on the document.
        /// </summary>
        private void PreencherRegistrosBaixados(DocumentoCobranca documentoCobranca, RetornoSucessoConsultaSicrediApiV10 sucesso)
        {
            var dataCredito = sucesso.dataPrevisaoPagamento?.ConverteStringParaData("yyyy-MM-dd").ConverteDataParaString("dd/MM/yyyy");
            // Only the part before 'T' is kept, so a timestamp such as "yyyy-MM-ddThh:mm:ss" is
            // read by its date alone.
            var dataOcorrencia = sucesso.dadosLiquidacao?.data?.Split('T')[0]?.ConverteStringParaData("yyyy-MM-dd").ConverteDataParaString("dd/MM/yyyy");
            var dataVencimentoTitulo = sucesso.dataVencimento?.ConverteStringParaData("yyyy-MM-dd").ConverteDataParaString("dd/MM/yyyy");

            documentoCobranca.OcorrenciaCobranca.Banco = RegistroOnlineCobranca.BancoCodigo;
            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Baixado;
            documentoCobranca.OcorrenciaCobranca.Pagamento = true;
            documentoCobranca.OcorrenciaCobranca.DataCredito = dataCredito ?? dataVencimentoTitulo;
            documentoCobranca.OcorrenciaCobranca.DataVencimentoTitulo = dataVencimentoTitulo;
            documentoCobranca.OcorrenciaCobranca.DataOcorrencia = dataOcorrencia ?? dataVencimentoTitulo;
            documentoCobranca.OcorrenciaCobranca.OcorrenciaCodigo = "00";
            documentoCobranca.OcorrenciaCobranca.ValorPago = sucesso.dadosLiquidacao?.valor ?? 0;
            documentoCobranca.OcorrenciaCobranca.ValorJurosPago = sucesso.dadosLiquidacao?.juros ?? 0;
            documentoCobranca.OcorrenciaCobranca.ValorMultaPaga = sucesso.dadosLiquidacao?.multa ?? 0;
            documentoCobranca.OcorrenciaCobranca.ValorDesconto = sucesso.dadosLiquidacao?.desconto ?? 0;
            documentoCobranca.OcorrenciaCobranca.ValorAbatimento = sucesso.dadosLiquidacao?.abatimento ?? 0;
            documentoCobranca.OcorrenciaCobranca.ModalidadeId = (int) documentoCobranca.ModalidadeDeBoleto;
            documentoCobranca.OcorrenciaCobranca.NossoNumero = sucesso.nossoNumero;
            documentoCobranca.OcorrenciaCobranca.NumeroControle = documentoCobranca.NumeroControle;
            documentoCobranca.OcorrenciaCobranca.NumeroDocumento = documentoCobranca.NumeroDocumento;
            documentoCobranca.OcorrenciaCobranca.HistoricoDiario = $"CR Boleto API {documentoCobranca.NossoNumero}";
        }

        /// <summary>
        /// Same mapping as PreencherRegistrosBaixados for the Pix reply type. It also copies the
        /// txid and QR code already stored on the document at registration into the occurrence,
        /// since they are not taken from this reply.
        /// </summary>
        private void PreencherRegistrosBaixadosBolepix(DocumentoCobranca documentoCobranca, RetornoSucessoConsultaBolePixSicrediApiV10 sucesso)
        {
            var dataCredito = sucesso.dataPrevisaoPagamento?.ConverteStringParaData("yyyy-MM-dd").ConverteDataParaString("dd/MM/yyyy");
            var dataOcorrencia = sucesso.dadosLiquidacao?.data?.Split('T')[0]?.ConverteStringParaData("yyyy-MM-dd").ConverteDataParaString("dd/MM/yyyy");
            var dataVencimentoTitulo = sucesso.dataVencimento?.ConverteStringParaData("yyyy-MM-dd").ConverteDataParaString("dd/MM/yyyy");

            documentoCobranca.OcorrenciaCobranca.Banco = RegistroOnlineCobranca.BancoCodigo;
            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Baixado;
            documentoCobranca.OcorrenciaCobranca.Pagamento = true;
            documentoCobranca.OcorrenciaCobranca.DataCredito = dataCredito ?? dataVencimentoTitulo;
            documentoCobranca.OcorrenciaCobranca.DataVencimentoTitulo = dataVencimentoTitulo;
            documentoCobranca.OcorrenciaCobranca.DataOcorrencia = dataOcorrencia ?? dataVencimentoTitulo;
            documentoCobranca.OcorrenciaCobranca.OcorrenciaCodigo = "00";
            documentoCobranca.OcorrenciaCobranca.ValorPago = sucesso.dadosLiquidacao?.valor ?? 0;
            documentoCobranca.OcorrenciaCobranca.ValorJurosPago = sucesso.dadosLiquidacao?.juros ?? 0;
            documentoCobranca.OcorrenciaCobranca.ValorMultaPaga = sucesso.dadosLiquidacao?.multa ?? 0;
            documentoCobranca.OcorrenciaCobranca.ValorDesconto = sucesso.dadosLiquidacao?.desconto ?? 0;
            documentoCobranca.OcorrenciaCobranca.ValorAbatimento = sucesso.dadosLiquidacao?.abatimento ?? 0;
            documentoCobranca.OcorrenciaCobranca.ModalidadeId = (int) documentoCobranca.ModalidadeDeBoleto;
            documentoCobranca.OcorrenciaCobranca.NossoNumero = sucesso.nossoNumero;
            documentoCobranca.OcorrenciaCobranca.NumeroControle = documentoCobranca.NumeroControle;
            documentoCobranca.OcorrenciaCobranca.NumeroDocumento = documentoCobranca.NumeroDocumento;
            documentoCobranca.OcorrenciaCobranca.TxIdPix = documentoCobranca.TxIdPix;
            documentoCobranca.OcorrenciaCobranca.QrCodePix = documentoCobranca.QrCodePix;
            documentoCobranca.OcorrenciaCobranca.HistoricoDiario = $"CR Boleto API {documentoCobranca.NossoNumero}";
        }
        
        /// <summary>
        /// Matches situacao against the table ignoring letter case through EmMaiusculo, so
        /// "liquidado pix" matches "Liquidado PIX" and yields 4. A text not in the table yields the
        /// enum value 0.
        /// </summary>
        private StatusDeBoletoEnum ObterStatusRetornoBoleto(string situacao)
        {
            var ocorrencia = ObterListaMotivoOcorrencia().FirstOrDefault(x => x.Codigo.EmMaiusculo() == situacao.EmMaiusculo());

            return (StatusDeBoletoEnum) (ocorrencia?.StatusTitulo ?? 0);
        }

        /// <summary>
        /// The list is rebuilt on each call; Codigo must equal the bank's situacao text exactly
        /// apart from case, and StatusTitulo is cast straight to StatusDeBoletoEnum by the caller.
        /// </summary>
        private List<Ocorrencias.OcorrenciaBancariaMotivo> ObterListaMotivoOcorrencia()
        {
            return new List<Ocorrencias.OcorrenciaBancariaMotivo>
            {
                new Ocorrencias.OcorrenciaBancariaMotivo(){ Codigo = "Em Aberto", Descricao = "Em Aberto", StatusTitulo = 3 },
                new Ocorrencias.OcorrenciaBancariaMotivo(){ Codigo = "Baixado", Descricao = "Baixado", StatusTitulo = 5 },
                new Ocorrencias.OcorrenciaBancariaMotivo(){ Codigo = "Baixado por Solicitacao", Descricao = "Baixado por Solicitacao", StatusTitulo = 5 },
                new Ocorrencias.OcorrenciaBancariaMotivo(){ Codigo = "Em Carteira", Descricao = "Em Carteira", StatusTitulo = 3 },
                new Ocorrencias.OcorrenciaBancariaMotivo(){ Codigo = "Em Carteira PIX", Descricao = "Em Carteira PIX", StatusTitulo = 3 },
                new Ocorrencias.OcorrenciaBancariaMotivo(){ Codigo = "Vencido", Descricao = "Vencido", StatusTitulo = 3 },
                new Ocorrencias.OcorrenciaBancariaMotivo(){ Codigo = "Liquidado Cartorio", Descricao = "Liquidado Cartorio", StatusTitulo = 11 },
                new Ocorrencias.OcorrenciaBancariaMotivo(){ Codigo = "Liquidado Rede", Descricao = "Liquidado Rede", StatusTitulo = 4  },
                new Ocorrencias.OcorrenciaBancariaMotivo(){ Codigo = "Liquidado COMPE", Descricao = "Liquidado COMPE", StatusTitulo = 4 },
                new Ocorrencias.OcorrenciaBancariaMotivo(){ Codigo = "Liquidado PIX", Descricao = "Liquidado PIX", StatusTitulo = 4  },
                new Ocorrencias.OcorrenciaBancariaMotivo(){ Codigo = "Liquidado Cheque", Descricao = "Liquidado Cheque", StatusTitulo = 4 },
                new Ocorrencias.OcorrenciaBancariaMotivo(){ Codigo = "Liquidado", Descricao = "Liquidado", StatusTitulo = 4 },
                new Ocorrencias.OcorrenciaBancariaMotivo(){ Codigo = "Protestado", Descricao = "Protestado", StatusTitulo = 3 },
                new Ocorrencias.OcorrenciaBancariaMotivo(){ Codigo = "Em Cartorio", Descricao = "Em Cartorio", StatusTitulo = 10 },
                new Ocorrencias.OcorrenciaBancariaMotivo(){ Codigo = "Negativado", Descricao = "Negativado", StatusTitulo = 10 },
                new Ocorrencias.OcorrenciaBancariaMotivo(){ Codigo = "Aguardando Entrada em Cartorio" , Descricao = "Aguardando Entrada em Cartorio", StatusTitulo = 10 },
                new Ocorrencias.OcorrenciaBancariaMotivo(){ Codigo = "Aguardando Sustacao de Cartorio", Descricao = "Aguardando Sustacao de Cartorio", StatusTitulo = 10 },
                new Ocorrencias.OcorrenciaBancariaMotivo(){ Codigo = "Rejeitado", Descricao = "Rejeitado", StatusTitulo = 6 },
            };
        }

        /// <summary>
        /// Used by both consultation and change replies. For 200, 201 and 204, ChavePix picks the
        /// plain or Pix consultation type, and 202 gives the change success type. Every error
        /// status overwrites code with the numeric HTTP status, so "401" replaces any body code.
        /// Only 401 sets ErroToken, which drives the retry in the callers.
        /// </summary>
        private object ConverteRetornoEmRespostaRegistroOuConsultaOuAlteracao(object retorno, DocumentoCobranca documentoCobranca)
        {
            var resposta = (IRestResponse)retorno;

            switch ((int) resposta.StatusCode)
            {
                case 200:
                case 201:
                case 204:
                    var jsonDeserializer = new JsonDeserializer();
                    if (string.IsNullOrEmpty(documentoCobranca.ChavePix))
                    {
                        var retornoSucessoConsultaSicrediApiV10 = jsonDeserializer.Deserialize<RetornoSucessoConsultaSicrediApiV10>(resposta);

                        return retornoSucessoConsultaSicrediApiV10;
                    }

                    var retornoSucessoConsultaBolePixSicrediApiV10 = jsonDeserializer.Deserialize<RetornoSucessoConsultaBolePixSicrediApiV10>(resposta);

                    return retornoSucessoConsultaBolePixSicrediApiV10;
                case 202:
                    var retornoSucessoAlteracaoSicrediApiV10 = new JsonDeserializer().Deserialize<RetornoSucessoAlteracaoSicrediApiV10>(resposta);

                    return retornoSucessoAlteracaoSicrediApiV10;
                case 400:
                    var retornoErroSicrediApiV10 = ConverteErro(resposta);
                    retornoErroSicrediApiV10.code = ((int)resposta.StatusCode).ToString();

                    return retornoErroSicrediApiV10;
                case 401:
                    var retornoErroToken = ConverteErro(resposta);
                    retornoErroToken.ErroToken = true;
                    retornoErroToken.code = ((int)resposta.StatusCode).ToString();

                    return retornoErroToken;
                case 403:
                    var retornoErro = ConverteErro(resposta);
                    retornoErro.code = ((int)resposta.StatusCode).ToString();

                    return retornoErro;
                case 402:
                case 203:
                default:
                    var retornoPadraoErro = ConverteErro(resposta);
                    retornoPadraoErro.code = ((int)resposta.StatusCode).ToString();

                    return retornoPadraoErro;
            }
        }

        /// <summary>
        /// A body containing '{' is treated as a JSON error object; an empty or non-JSON body is
        /// turned into an error built from the HTTP response itself.
        /// </summary>
        private static RetornoErroSicrediApiV10 ConverteErro(IRestResponse restResponse)
        {
            RetornoErroSicrediApiV10
                retornoErroSicrediApiV10;
            if (!string.IsNullOrEmpty(restResponse.Content))
                retornoErroSicrediApiV10 = restResponse.Content.Contains("{")
                    ? new JsonDeserializer().Deserialize<RetornoErroSicrediApiV10>(restResponse)
                    : ConverteEmRetornoErroSicredi(restResponse);
            else
            {
                retornoErroSicrediApiV10 = ConverteEmRetornoErroSicredi(restResponse);
            }

            return retornoErroSicrediApiV10;
        }

        /// <summary>
        /// code holds the numeric status, for example "500". error takes the body text when it is
        /// not null, otherwise the transport error message, otherwise the status description.
        /// </summary>
        private static RetornoErroSicrediApiV10 ConverteEmRetornoErroSicredi(IRestResponse restResponse)
        {
            var retornoErroSicrediApiV10 = new RetornoErroSicrediApiV10
            {
                code = Convert.ToInt32(restResponse.StatusCode).ToString(),
                error = restResponse.Content ?? restResponse.ErrorMessage ?? restResponse.StatusDescription,
                message = string.IsNullOrEmpty(restResponse.Content)
                    ? restResponse.Content
                    : restResponse.ErrorMessage ?? restResponse.StatusDescription
            };
            return retornoErroSicrediApiV10;
        }

        /// <summary>
        /// Adds a splitBoleto section with one recipient only when ApiParametros is not empty and
        /// valorPercentualRateio is present and greater than zero. Every other split field is read
        /// from ApiParametros by name, and the recipient's document and name come from the Cedente.
        /// </summary>
        private void PreencherSplitSeNecessario(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            if (!RegistroOnlineCobranca.ParametrosApi.Any()) return;

            var valorPercentualRateio = ObterParametro("valorPercentualRateio");

            if (string.IsNullOrEmpty(valorPercentualRateio)) return;
            if (valorPercentualRateio.To<decimal>() <= 0) return;

            var destinatarios = new JsonArray();

            var destinatario = new JsonObject
            {
                {"codigoBanco", RegistroOnlineCobranca.BancoCodigo},
                {"codigoAgencia", ObterParametro("AgenciaDestinataria").PadLeft(4, '0').Substring(0,4)},
                {"numeroContaCorrente", ObterParametro("contaDestinataria")},
                {"numeroCpfCnpj", documentoCobranca.Cedente.CnpjCpf.RemovaSimbolos().RemovaEspacos()},
                {"nomeDestinatario", documentoCobranca.Cedente.Nome?.EmMaiusculo().RemovaSimbolos()?.MaxLength(40)},
                {"parcelaRateio", 1.To<int>()},
                {"valorPercentualRateio", valorPercentualRateio},
                {"floatSplit", ObterParametro("diasParaRateio")}
            };

            destinatarios.Add(destinatario);

            var splitBoleto = new JsonObject
            {
                {"repasseAutomaticoSplit", ObterParametro("repasseAutomaticoSplit")},
                {"tipoValorRateio", ObterParametro("tipoValorRateio")},
                {"regraRateio", ObterParametro("regraRateio")},
                {"destinatarios", destinatarios}
            };

            objCorpo.Add("splitBoleto", splitBoleto);
        }


        /// <summary>
        /// Matches the name exactly and case-sensitively and returns the first match, or null when
        /// no parameter has that name.
        /// </summary>
        private string ObterParametro(string nome) =>
            RegistroOnlineCobranca.ParametrosApi.FirstOrDefault(p => p.Nome == nome)?.Valor;

        /// <summary>
        /// Overwrites token, base URI, keys and parameters on the shared ComunicadorWebService, so
        /// it must run after any token request and before each request for this document. The posto
        /// is the agency check digit cut to two digits, so "1" becomes "01". The cooperativa is the
        /// agency number cut to four digits, so "305" becomes "0305".
        /// </summary>
        private void PreencherDadosParaComunicacao(DocumentoCobranca documentoCobranca)
        {
            var parametrosApi = new List<IParametroApi>
                {
                    new ParametroApi
                    {
                        Nome = "posto",
                        Valor = documentoCobranca.ContaCorrenteCedente.DigitoVerificadorDaAgencia.RemovaSimbolos().PadLeft(2, '0').Substring(0, 2)
                    },
                    new ParametroApi
                    {
                        Nome = "cooperativa",
                        Valor = documentoCobranca.ContaCorrenteCedente.NumeroDaAgencia.RemovaSimbolos().PadLeft(4, '0').Substring(0, 4)
                    }
                };

            // Only change and cancellation add codigoBeneficiario as a communicator parameter;
            // registration sends it in the body and the single-slip query in the URI.
            if (ProcessoWebService == EnumTipoProcessoWebService.AlteracaoCobrancaVencimento ||
                ProcessoWebService == EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca)
                parametrosApi.Add(new ParametroApi
                {
                    Nome = "codigoBeneficiario",
                    Valor = documentoCobranca.CodigoConvenio
                });

            ComunicadorWebService.Token = RegistroOnlineCobranca.Token;

            ComunicadorWebService.WsBaseUri = RegistroOnlineCobranca.WsUriRegistro;

            ComunicadorWebService.ChaveAutenticacao1 = RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = RegistroOnlineCobranca.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = RegistroOnlineCobranca.ChaveAutenticacao3;
            ComunicadorWebService.ParametrosApi = parametrosApi;
        }

        /// <summary>
        /// Returns null when a token is ready and an error text when it could not be obtained. A
        /// stored token is reused while ValidadeToken is still ahead of DateTime.Now. Setting
        /// ValidadeToken to DateTime.MinValue forces a new request.
        /// </summary>
        private string ObterEPreencherTokenSeNecessario()
        {
            if (!String.IsNullOrEmpty(RegistroOnlineCobranca.Token) && RegistroOnlineCobranca.ValidadeToken > DateTime.Now)
                return null;

            // Points the shared communicator at the token endpoint, which leaves it unusable for
            // business calls until PreencherDadosParaComunicacao or
            // PreencherDadosParaComunicacaoEmLote resets WsBaseUri.
            ComunicadorWebService.WsBaseUri = RegistroOnlineCobranca.WsUriToken;

            ComunicadorWebService.ChaveAutenticacao1 = RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = RegistroOnlineCobranca.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = RegistroOnlineCobranca.ChaveAutenticacao3;
            ComunicadorWebService.TipoDeAmbiente = RegistroOnlineCobranca.TipoDeAmbiente;

            var retorno = ComunicadorWebService.ObterToken();

            var tipoRetorno = retorno.GetType();
            // Any result other than TokenSicrediApi is cast to RetornoErroSicrediApiV10 and
            // formatted as "code - error [message]", with status used when code is null.
            if (tipoRetorno != typeof(TokenSicrediApi))
            {
                var retornoErro = (RetornoErroSicrediApiV10) retorno;

                return (retornoErro.code ?? retornoErro.status) + " - " + retornoErro.error + " [" + retornoErro.message + "]";
            }
            var tokenSicrediApi = (TokenSicrediApi)retorno;

            RegistroOnlineCobranca.Token = tokenSicrediApi.access_token;
            // Expiry is counted from the local clock when the reply is handled, so an expires_in
            // of 300 keeps the token in use for five minutes from now.
            RegistroOnlineCobranca.ValidadeToken = DateTime.Now.AddSeconds(tokenSicrediApi.expires_in);

            return null;
        }

        /// <summary>
        /// Builds the body for a NORMAL slip. It then adds discounts, interest, fine and automatic
        /// protest or negative listing, and finally the split section when configured.
        /// </summary>
        private object ObterJsonCorpoApi(DocumentoCobranca documentoCobranca)
        {
            var objCorpo = new JsonObject
            {
                {"codigoBeneficiario", documentoCobranca.CodigoConvenio},
                {"dataVencimento", documentoCobranca.DataVencimento.ConverteDataParaString("yyyy-MM-dd")},
                {"seuNumero", documentoCobranca.NumeroControle},
                {"especieDocumento", ObterEspecieDeDocumento(documentoCobranca)},
                {"pagador", PreencherPagador(documentoCobranca)},
                {"tipoCobranca", TipoCobrancaNormal},
                {"valor", documentoCobranca.ValorDocumento.FormatarValorEmFormatoCulturaEnUsComDecimais(2)},
            };

            PreencherDescontos(objCorpo, documentoCobranca);
            PreencherInstrucaoJuros(objCorpo, documentoCobranca);
            PreencherInstrucaoMulta(objCorpo, documentoCobranca);
            PreencherProtestoNegativacaoSeNecessario(objCorpo, documentoCobranca);
            
            PreencherSplitSeNecessario(objCorpo, documentoCobranca);

            return objCorpo;
        }

        /// <summary>
        /// Nothing is added when DiasProtesto is zero or negative, or when ProtestoNegativacao is
        /// neither Protestar nor Negativar; the same day count feeds whichever field applies.
        /// </summary>
        private void PreencherProtestoNegativacaoSeNecessario(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            if (documentoCobranca.DiasProtesto <= 0) return;

            switch (documentoCobranca.ProtestoNegativacao)
            {
                case TipoProtestoNegativacaoEnum.Protestar:
                    objCorpo.Add("diasProtestoAuto", documentoCobranca.DiasProtesto);
                    break;
                case TipoProtestoNegativacaoEnum.Negativar:
                    objCorpo.Add("diasNegativacaoAuto", documentoCobranca.DiasProtesto);
                    break;
            }
        }

        /// <summary>
        /// Builds the body for a HIBRIDO slip. Unlike ObterJsonCorpoApi it left-pads the value to
        /// sixteen characters, adds a final beneficiary when a SacadorAvalista document is present,
        /// and never adds protest fields.
        /// </summary>
        private object ObterJsonCorpoBolePixApi(DocumentoCobranca documentoCobranca)
        {
            var objCorpo = new JsonObject
            {
                {"codigoBeneficiario", documentoCobranca.CodigoConvenio},
                {"dataVencimento", documentoCobranca.DataVencimento.ConverteDataParaString("yyyy-MM-dd")},
                {"especieDocumento", ObterEspecieDeDocumento(documentoCobranca)},
                {"pagador", PreencherPagador(documentoCobranca)},
                {"tipoCobranca", TipoCobrancaHibrido},
                {"seuNumero", documentoCobranca.NumeroControle},
                {"valor", documentoCobranca.ValorDocumento.FormatarValorEmFormatoCulturaEnUsComDecimais(2).PadLeft(16, '0')},
            };

            PreencherDescontos(objCorpo, documentoCobranca);
            PreencherInstrucaoJuros(objCorpo, documentoCobranca);
            PreencherInstrucaoMulta(objCorpo, documentoCobranca);
            PreencherBeneficiarioFinalSeNecessario(objCorpo, documentoCobranca);
            PreencherSplitSeNecessario(objCorpo, documentoCobranca);

            return objCorpo;
        }

        /// <summary>
        /// Skipped when SacadorAvalista is null or has no CnpjCpf; the null-conditional keeps a
        /// missing SacadorAvalista from throwing here.
        /// </summary>
        private void PreencherBeneficiarioFinalSeNecessario(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            if (string.IsNullOrEmpty(documentoCobranca.SacadorAvalista?.CnpjCpf)) return;

            objCorpo.Add("beneficiarioFinal", ObterBeneficiarioFinal(documentoCobranca));
        }

        /// <summary>
        /// Name, city and state are upper-cased with symbols removed, and the document and postal
        /// code lose their symbols. A Sacado whose inscription type is CPF is sent as
        /// PESSOA_FISICA; every other type is sent as PESSOA_JURIDICA.
        /// </summary>
        private object PreencherPagador(DocumentoCobranca documentoCobranca)
        {
            var tipoPessoa = (int)documentoCobranca.Sacado.TipoDeInscricao == (int)EnumTipoDeInscricaoGenerico.Cpf ? PessoaFisica : PessoaJuridica;

            // The neighbourhood is appended after a comma as it stands, so a null Endereco still
            // yields a string that starts with the comma.
            var endereco = documentoCobranca.Sacado.Endereco?.EmMaiusculo().RemovaSimbolos() + "," + documentoCobranca.Sacado.BairroDoFavorecido;

            var pagador = new JsonObject
            {
                { "nome", documentoCobranca.Sacado.Nome?.EmMaiusculo().RemovaSimbolos() },
                { "documento", documentoCobranca.Sacado.CnpjCpf.RemovaSimbolos() },
                { "tipoPessoa", tipoPessoa },
                { "endereco", endereco},
                { "cidade", documentoCobranca.Sacado.Cidade.EmMaiusculo().RemovaSimbolos() },
                { "cep", documentoCobranca.Sacado.Cep.RemovaSimbolos() },
                { "uf", documentoCobranca.Sacado.Uf?.EmMaiusculo().RemovaSimbolos()}
            };

            return pagador;
        }

        /// <summary>
        /// Same shaping as PreencherPagador applied to SacadorAvalista, except that the address and
        /// neighbourhood go into numeroEndereco.
        /// </summary>
        private object ObterBeneficiarioFinal(DocumentoCobranca documentoCobranca)
        {
            var tipoPessoa = (int)documentoCobranca.SacadorAvalista.TipoDeInscricao == (int)EnumTipoDeInscricaoGenerico.Cpf ? PessoaFisica : PessoaJuridica;

            var endereco = documentoCobranca.SacadorAvalista.Endereco?.EmMaiusculo().RemovaSimbolos() + "," + documentoCobranca.SacadorAvalista.BairroDoFavorecido;

            var beneficiarioFinal = new JsonObject
            {
                { "nome", documentoCobranca.SacadorAvalista.Nome?.EmMaiusculo().RemovaSimbolos() },
                { "documento", documentoCobranca.SacadorAvalista.CnpjCpf.RemovaSimbolos() },
                { "tipoPessoa", tipoPessoa },
                { "numeroEndereco", endereco.MaxLength(20).Trim() },
                { "cidade", documentoCobranca.SacadorAvalista.Cidade.EmMaiusculo().RemovaSimbolos() },
                { "cep", documentoCobranca.SacadorAvalista.Cep.RemovaSimbolos() },
                { "uf", documentoCobranca.SacadorAvalista.Uf?.EmMaiusculo().RemovaSimbolos()}
            };

            return beneficiarioFinal;
        }

        /// <summary>
        /// Translates TipoDocumento through the table by exact key, so "12" yields
        /// "NOTA_PROMISSORIA" and "A" yields "DUPLICATA_MERCANTIL_INDICACAO"; an unknown or null
        /// code falls back to "OUTROS".
        /// </summary>
        private string ObterEspecieDeDocumento(DocumentoCobranca documentoCobranca)
        {
            var deParaEspecieDocApi = ObterDeParaEspecieDocApi();

            var keyValuePair = deParaEspecieDocApi.FirstOrDefault(x => x.Key == documentoCobranca.TipoDocumento);

            // FirstOrDefault on a list of KeyValuePair returns the default pair, whose Key is
            // null, when nothing matched, which is how a miss is detected here.
            if (keyValuePair.Key == null)
            {
                keyValuePair = new KeyValuePair<string, string>("K", "OUTROS");
            }

            return keyValuePair.Value;
        }


        /// <summary>
        /// Both the one-letter codes and the two-digit codes map to the same API names, so either
        /// numbering can be stored in TipoDocumento.
        /// </summary>
        private static List<KeyValuePair<string, string>> ObterDeParaEspecieDocApi()
        {
            var deParaEspecieDocumento = new Dictionary<string, string>
            {
                {"A", "DUPLICATA_MERCANTIL_INDICACAO"},
                {"B", "DUPLICATA_RURAL"},
                {"C", "NOTA_PROMISSORIA"},
                {"D", "NOTA_PROMISSORIA_RURAL"},
                {"E", "NOTA_DE_SEGUROS"},
                {"G", "RECIBO"},
                {"H", "LETRA_DE_CAMBIO"},
                {"I", "NOTA_DE_DEBITO"},
                {"J", "DUPLICATA_DE_SERVICO_INDICACAO"},
                {"K", "OUTROS"},
                {"O", "BOLETO_PROPOSTA"},
                {"P", "CARTAO_DE_CREDITO"},
                {"Q", "BOLETO_DEPOSITO"},
                {"03", "DUPLICATA_MERCANTIL_INDICACAO"},
                {"05", "DUPLICATA_DE_SERVICO_INDICACAO"},
                {"06", "DUPLICATA_RURAL"},
                {"07", "LETRA_DE_CAMBIO"},
                {"12", "NOTA_PROMISSORIA"},
                {"13", "NOTA_PROMISSORIA_RURAL"},
                {"16", "NOTA_DE_SEGUROS"},
                {"17", "RECIBO"},
                {"19", "NOTA_DE_DEBITO"},
                {"32", "BOLETO_PROPOSTA"},
                {"99", "OUTROS"}
            };

            var deParaEspecieDocApi = deParaEspecieDocumento.ToList();
            return deParaEspecieDocApi;
        }

        /// <summary>
        /// Only discount messages destined for BoletoERemessa or Remessa are sent. When at least
        /// one exists, tipoDesconto is fixed to VALOR, and each message adds its own value and date
        /// pair.
        /// </summary>
        private void PreencherDescontos(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            var destinos = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            var mensagens = documentoCobranca.Mensagens.Where(x => destinos.Contains(x.DestinoEnum) && x.TipoEnum == TipoMensagemEnum.Desconto).ToList();

            if (!mensagens.Any()) return;

            objCorpo.Add("tipoDesconto", "VALOR");

            foreach (var mensagem in mensagens)
            {
                // The key is "valorDesconto1" or "dataDesconto1" followed by the message's Codigo,
                // so Codigo decides which discount slot the pair fills.
                objCorpo.Add($"valorDesconto1{mensagem.Codigo}", mensagem.Valor.FormatarValorEmFormatoCulturaEnUsComDecimais(2));
                objCorpo.Add($"dataDesconto1{mensagem.Codigo}", mensagem.Data.ConverteDataParaString("yyyy-MM-dd"));
            }
        }

        /// <summary>
        /// Only the first fine message is used, whatever its destination, and its Percentual is
        /// sent formatted with two decimals.
        /// </summary>
        private void PreencherInstrucaoMulta(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            var instrucaoMulta = documentoCobranca.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa);

            if (instrucaoMulta == null) return;

            var multa = instrucaoMulta.Percentual.FormatarValorEmFormatoCulturaEnUsComDecimais(2);

            objCorpo.Add("multa", multa);
        }

        /// <summary>
        /// Only the first interest message is used. JurosEmPercentul chooses between sending its
        /// Valor as VALOR and its Percentual as PERCENTUAL, and the type and amount are always
        /// added together.
        /// </summary>
        private void PreencherInstrucaoJuros(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            var instrucaoJuros = documentoCobranca.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros);

            if (instrucaoJuros == null) return;

            var tipoJuros = !documentoCobranca.JurosEmPercentul ? "VALOR" : "PERCENTUAL";

            var juros = !documentoCobranca.JurosEmPercentul
                ? instrucaoJuros.Valor.FormatarValorEmFormatoCulturaEnUsComDecimais(2)
                : instrucaoJuros.Percentual.FormatarValorEmFormatoCulturaEnUsComDecimais(2);

            objCorpo.Add("tipoJuros", tipoJuros);
            objCorpo.Add("juros", juros);
        }

        /// <summary>
        /// Returned rather than thrown, so the caller writes the throw and the compiler can see
        /// that the switch branch ends.
        /// </summary>
        private Exception ExcessaoSeNecessarioParaProcessoNaoConfiguradoParaAlteracao()
        {
            return new Exception($"Processo [{ProcessoWebService.GetDescription()}] não implementado para alteraçao de cobrança nesse banco/Layout");
        }

        /// <summary>
        /// Ignores its argument; results are already written onto RegistroOnlineCobranca and its
        /// documents by ProcessarNoWebService.
        /// </summary>
        protected override IRegistroOnlineCobranca ConverterRespostaRegistro(object resposta)
        {
            return RegistroOnlineCobranca;
        }

        /// <summary>
        /// This bank flow has no accreditation step, so any call throws at once.
        /// </summary>
        protected internal override object Credenciamento()
        {
            throw new Exception("API não possuir credecimento!");
        }
    }
}

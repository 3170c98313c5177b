using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Schema;
using MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Enums;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using Newtonsoft.Json;
using RestSharp;
using RestSharp.Deserializers;
using EnumExtention = MeldeVel.Infra.Tipos.Extensoes.EnumExtention;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.OnlineApis.Serasa.V14
{
    /// <summary>
    /// Implements the base online credit-analysis flow for one report API version.
    /// ProcessoWebService, IntegracaoAdminCreditoOnline and ComunicadorWebService are inherited
    /// from the base class, and the methods here read and overwrite them. The retry flag is
    /// instance state, so every call on the same object shares it.
    /// </summary>
    public class ProcessamentoAdminCreditoOnlineSerasaV14 : BaseAdminCreditoOnline
    {
        /// <summary>
        /// Name of the property on the deserialized success type that receives the cleaned response
        /// text. It is looked up by reflection, so renaming that property on the type stops
        /// JsonDeRetorno from being filled without any compile error.
        /// </summary>
        private const string PropriedadeJsonRetornoConsulta = "JsonRetorno";
        /// <summary>
        /// Digit count that marks a CPF once symbols are stripped. Any other length, including a
        /// missing document, is treated as a business document: ObterComplementoUrl picks the
        /// business URL and only the CNPJ fill method acts.
        /// </summary>
        private const int TamanhoCpf = 11;
        private const int ZeroPontosDeScore = 0;
        /// <summary>
        /// Compared with the upper-cased kindPerson of a QSA partner or administrator; when it
        /// matches, the document is assembled with its branch part, otherwise without it.
        /// </summary>
        private const string TipoDeSocioJuridico = "J";
        /// <summary>
        /// Multiplier for score parameters that the API gives in thousands, e.g. a parameter value
        /// of 150 becomes 150000.
        /// </summary>
        private static readonly decimal CasaDeMilhares = 1000;
        /// <summary>
        /// True only while the single retry after a token check runs. A 401 during that retry is
        /// then recorded as an ordinary error instead of triggering another retry, which stops
        /// endless recursion. It is reset in a finally block so an exception inside the retry does
        /// not leave it set.
        /// </summary>
        private bool _consultaRepetidaAposToken;

        /// <summary>
        /// Wires the version-specific API and communicator objects into the base class. Every later
        /// request goes through ComunicadorWebService, whose settings the methods below overwrite
        /// before each call.
        /// </summary>
        public ProcessamentoAdminCreditoOnlineSerasaV14()
        {
            IntegracaoAdminCreditoOnlineApi = new IntegracaoAdminCreditoOnlineSerasaApiV14();
            ComunicadorWebService = new IntegracaoAdminCreditoOnlineSerasaComunicadorV14();
        }

        /// <summary>
        /// Entry point called by the base flow. Only score queries are supported; any other
        /// ProcessoWebService value throws. The token is checked once before the loop. If that
        /// fails, the same error text is added to every transaction and no report request is made.
        /// Otherwise each transaction's Score or ErrosProcessamento is filled in place and the same
        /// list object is returned.
        /// </summary>
        protected internal override object ProcessarNoWebService()
        {
            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.ConsultarScore:

                    var erroToken = ObterEPreencherTokenSeNecessario();
                    if (!string.IsNullOrEmpty(erroToken))
                    {
                        // The token error goes to every transaction because none of them can be
                        // queried without a token.
                        IntegracaoAdminCreditoOnline.TransacoesAnaliseCredito
                            .ForEach(_ => _.ErrosProcessamento.Add(erroToken));

                        return IntegracaoAdminCreditoOnline.TransacoesAnaliseCredito;
                    }

                    var transacoesAnaliseCredito = IntegracaoAdminCreditoOnline.TransacoesAnaliseCredito;
                    foreach (var transacaoAnaliseCredito in transacoesAnaliseCredito)
                    {
                        // Copies token, registration URI and keys into the communicator before
                        // each transaction. This is needed because a token request points
                        // WsBaseUri at the token endpoint, and such a request can happen inside
                        // the previous transaction's 401 retry.
                        PreencherDadosParaComunicacao();
                        ConsultarRelatorioAvancado(transacaoAnaliseCredito);
                    }

                    return transacoesAnaliseCredito;

                default:
                    // The exception is not caught here, so an unsupported process stops the whole
                    // call.
                    throw new Exception($"Erro: [{ProcessoWebService.GetDescription()}] não implementada para esse banco!");
            }
        }

        /// <summary>
        /// Runs one report request for a transaction. The document is stripped of symbols, the URL
        /// suffix is built from its length and the configured report type, a GET is sent and the
        /// HTTP result is converted. Both fill methods receive the result; each checks the document
        /// length itself, so exactly one of them writes to the transaction. This method is
        /// re-entered from those fill methods for the single retry after a 401.
        /// </summary>
        private void ConsultarRelatorioAvancado(TransacaoAnaliseCredito transacaoAnaliseCredito)
        {
            var cpfCnpjConsulta = transacaoAnaliseCredito.Sacado.CnpjCpf?.RemovaSimbolos();
            var complementoUrl = ObterComplementoUrl(cpfCnpjConsulta);

            var respostaWebService = ComunicadorWebService.ExecutarRequisicao(Method.GET, cpfCnpjConsulta, complementoUrl);

            var resposta = ConverteRetornoEmResposta<RetornoSucessoSerasaApiV14>(respostaWebService);

            // Order does not matter between these two calls, since their length checks are
            // mutually exclusive.
            PreencherDadosDaRespostaScoreCnpj(transacaoAnaliseCredito, resposta);
            PreencherDadosDaRespostaScoreCpf(transacaoAnaliseCredito, resposta);
        }

        /// <summary>
        /// Builds the path and query appended to the base URI. An 11-digit document selects the
        /// person report endpoint and anything else, including null, the business report endpoint.
        /// The report name comes from ObterTipoRelatorioEnum, which throws for unmapped types
        /// before any request is sent.
        /// </summary>
        private string ObterComplementoUrl(string cpfCnpjConsulta)
        {
            var tipoRelatorioEnum = ObterTipoRelatorioEnum();

            var complementoUrl = cpfCnpjConsulta?.Length == TamanhoCpf
                                     ? $"/credit-services/person-information-report/v1/creditreport?reportName={tipoRelatorioEnum}"
                                     : $"/credit-services/business-information-report/v1/reports?reportName={tipoRelatorioEnum}";
            // When ChaveAutenticacao3 is set, its text is appended unchanged as the
            // optionalFeatures parameter; e.g. a value K turns ...reports?reportName=N into
            // ...reports?reportName=N&optionalFeatures=K. An empty or null key leaves the URL as
            // built above.
            var complementoUrlComais = !string.IsNullOrEmpty(IntegracaoAdminCreditoOnline.ChaveAutenticacao3)
                ? complementoUrl + "&optionalFeatures=" + IntegracaoAdminCreditoOnline.ChaveAutenticacao3
                : complementoUrl;
                                                        
            return complementoUrlComais;

        }

        /// <summary>
        /// Maps the internal report type to the report name sent in the query string, one case per
        /// value. Any TipoRelatorioEnum value without a case throws, and since nothing above
        /// catches it, the whole batch stops.
        /// </summary>
        private string ObterTipoRelatorioEnum()
        {
            switch (IntegracaoAdminCreditoOnline.TipoRelatorio)
            {
                case TipoRelatorioEnum.RelatorioAvancadoTopScorePj:
                    return TiposDeRelatorioSerasa.RelatorioAvancadoTopScorePj;
                case TipoRelatorioEnum.RelatorioAvancadoPj:
                    return TiposDeRelatorioSerasa.RelatorioAvancadoPj;
                case TipoRelatorioEnum.RelatorioAvancadoPjPme:
                    return TiposDeRelatorioSerasa.RelatorioAvancadoPjPme;
                case TipoRelatorioEnum.RelatorioIntermediarioTopScorePf:
                    return TiposDeRelatorioSerasa.RelatorioIntermediarioTopScorePf;
                case TipoRelatorioEnum.RelatorioAvancadoPjAnalitico:
                    return TiposDeRelatorioSerasa.RelatorioAvancadoPjAnalitico;
                case TipoRelatorioEnum.RelatorioAvancadoTopScorePjAnalitico:
                    return TiposDeRelatorioSerasa.RelatorioAvancadoTopScorePjAnalitico;
                case TipoRelatorioEnum.RelatorioAvancadoPjPmeAnalitico:
                    return TiposDeRelatorioSerasa.RelatorioAvancadoPjPmeAnalitico;
                case TipoRelatorioEnum.RelatorioIntermediarioPj:
                    return TiposDeRelatorioSerasa.RelatorioIntermediarioPj;
                default:
                    throw new Exception("O tipo de relatório informado não foi encontrado");
            }
        }

        /// <summary>
        /// Turns the raw communicator result into one of three shapes that the fill methods switch
        /// on: a deserialized T for 200, a RetornoErroSerasaApiV14 for 400, 401, 412, 422 and 500,
        /// or a plain string for any other status. The cast assumes the communicator returned an
        /// IRestResponse. T is used only on the success path.
        /// </summary>
        private object ConverteRetornoEmResposta<T>(object retorno)
        {
            var resposta = (IRestResponse) retorno;

            // The enum is cast to its numeric value so the cases can use plain status numbers.
            switch ((int) resposta.StatusCode)
            {
                case 200:
                    // The body is cleaned before parsing: surrounding double quotes are trimmed,
                    // literal backslash-n pairs are removed, then every remaining backslash is
                    // dropped. A body like "{\"a\":1}" (a JSON document sent as a quoted, escaped
                    // string) thus becomes {"a":1}. Backslashes that belong to the data itself are
                    // removed as well.
                    var content = resposta.Content.TrimStart('"').TrimEnd('"')
                        .Replace("\\n", "").Replace("\\", "");

                    var retornoSucesso = JsonConvert.DeserializeObject<T>(content);

                    // The cleaned text is stored on the result through reflection when the type
                    // has a JsonRetorno property, so callers keep the exact text that was parsed.
                    // For a type without it, propertyInfo is null and nothing is set.
                    var propertyInfo = retornoSucesso.GetType().GetProperty(PropriedadeJsonRetornoConsulta);
                    propertyInfo?.SetValue(retornoSucesso, content);

                    return retornoSucesso;
                case 401:
                    // A 401 is flagged with ErroToken so the fill methods can check the token and
                    // retry once.
                    var retornoErroToken = DeserializaRetornoDeErro<T>(resposta);
                    retornoErroToken.ErroToken = true;

                    return retornoErroToken;
                // These statuses carry an error body, which is read as an error object with no
                // retry.
                case 400:
                case 412:
                case 422:
                case 500:
                    var retornoErro = DeserializaRetornoDeErro<T>(resposta);
                    return retornoErro;
                default:
                    // Any other status gives text such as "NotFound - " followed by ErrorMessage;
                    // the fill methods add it to ErrosProcessamento through ToString.
                    string mensagem = $"{resposta.StatusCode} - {resposta.ErrorMessage}";
                    return mensagem;
            }
        }

        /// <summary>
        /// Fills the transaction for person documents only. It returns at once when the stripped
        /// document does not have 11 digits, leaving every other case to
        /// PreencherDadosDaRespostaScoreCnpj. Only the first report in the response is read.
        /// </summary>
        private void PreencherDadosDaRespostaScoreCpf(TransacaoAnaliseCredito transacaoAnaliseCredito, object resposta)
        {
            var cpfCnpjConsulta = transacaoAnaliseCredito.Sacado.CnpjCpf?.RemovaSimbolos();
            if (cpfCnpjConsulta?.Length != TamanhoCpf) return;

            Report primeiroRetorno;
            DateTime dataConsulta;
            TipoRiscoCreditoEnum tipoRiscoCredito;
            AnaliseCreditoScore score;
            string descricaoErro;

            switch (resposta)
            {
                case RetornoSucessoSerasaApiV14 retornoSucesso:
                    primeiroRetorno = retornoSucesso.reports?.FirstOrDefault();

                    // The query date is the report's updateDate in yyyy-MM-dd form when present,
                    // otherwise the current time.
                    dataConsulta = primeiroRetorno?.identificationReport?.updateDate?.ConverteStringParaData("yyyy-MM-dd") ?? DateTime.Now;

                    // A missing score counts as 0, which ObterRiscoCredito maps to NaoInformado.
                    tipoRiscoCredito = ObterRiscoCredito(primeiroRetorno?.score?.score ?? 0);

                    // An existing Score object on the transaction is reused and its fields
                    // overwritten, so list sections such as Protestos keep earlier items and new
                    // ones are appended after them.
                    score = transacaoAnaliseCredito.Score ?? new AnaliseCreditoScore();

                    score.Pontos = primeiroRetorno?.score?.score ?? 0;
                    score.Risco = tipoRiscoCredito;
                    score.DataConsulta = dataConsulta;
                    score.ParceiroDocumento = ObterCpfCnpj(transacaoAnaliseCredito, primeiroRetorno);
                    score.ParceiroNome = ObterNome(transacaoAnaliseCredito, primeiroRetorno);
                    score.PessoaFisica = ObterTipoInscricao(transacaoAnaliseCredito, primeiroRetorno);
                    score.RiscoDescricao = primeiroRetorno?.registration.statusRegistration;
                    score.ParceiroCodigo = transacaoAnaliseCredito.ParceiroCodigo;

                    // Person reports fill only registration data and protests; the other sections
                    // used for businesses are not read on this path.
                    PreencherDadosCadastroCpf(retornoSucesso, score, cpfCnpjConsulta);

                    PreencherProtesto(primeiroRetorno, score);

                    score.JsonDeRetorno = retornoSucesso.JsonRetorno;
                    transacaoAnaliseCredito.Score = score;
                    break;
                case RetornoErroSerasaApiV14 retornoErro:

                    // Only the first 401 for this transaction is handled here.
                    // ObterEPreencherTokenSeNecessario requests a new token only when the stored
                    // one is empty or past ValidadeToken; otherwise the retry reuses the same
                    // token. The flag is set around the nested ConsultarRelatorioAvancado call, so
                    // a 401 inside it skips this block and is recorded below as an ordinary error.
                    // When the token step returns error text, that text is recorded and no retry
                    // happens.
                    if (retornoErro.ErroToken && !_consultaRepetidaAposToken)
                    {
                        var erroToken = ObterEPreencherTokenSeNecessario();

                        if (string.IsNullOrEmpty(erroToken))
                        {
                            // The token step may have pointed the communicator at the token URI,
                            // so the registration settings are copied back before repeating the
                            // query.
                            PreencherDadosParaComunicacao();

                            _consultaRepetidaAposToken = true;
                            try
                            {
                                ConsultarRelatorioAvancado(transacaoAnaliseCredito);
                            }
                            finally
                            {
                                _consultaRepetidaAposToken = false;
                            }
                        }
                        else
                        {
                            transacaoAnaliseCredito.ErrosProcessamento.Add(erroToken);
                        }

                        break;
                    }

                    // Error text prefers message and falls back to fault.faultstring, so either
                    // error body layout produces text; when both are empty, a null or empty entry
                    // is added.
                    descricaoErro = string.IsNullOrEmpty(retornoErro.message)
                                        ? retornoErro.fault?.faultstring
                                        : retornoErro.message;

                    transacaoAnaliseCredito.ErrosProcessamento.Add(descricaoErro);

                    break;
                default:
                    // Receives the status text built in the default case of
                    // ConverteRetornoEmResposta.
                    transacaoAnaliseCredito.ErrosProcessamento.Add(resposta.ToString());
                    break;
            }
        }

        /// <summary>
        /// Builds the registration block for a person from the first report's registration section
        /// and sets nothing when that section is missing. Dates use yyyy-MM-dd and empty strings
        /// become null. The same consumer name fills Nome, RazaoSocial and NomeFantasia; Cnpj is
        /// empty and Cpf is the queried document, not one read from the response.
        /// </summary>
        private static void PreencherDadosCadastroCpf(
            RetornoSucessoSerasaApiV14 retornoSucesso, AnaliseCreditoScore score, string cpfCnpjConsulta)
        {
            var registration = retornoSucesso?.reports?.FirstOrDefault()?.registration;

            if (registration == null) return;

            var situacaoCadastralConsumidorDate = string.IsNullOrEmpty(registration.statusDate)
                                                      ? null
                                                      : registration.statusDate?.ConverteStringParaData("yyyy-MM-dd");
            var dataNascimento = string.IsNullOrEmpty(registration.birthDate)
                                     ? null
                                     : registration.birthDate?.ConverteStringParaData("yyyy-MM-dd");
            // The status text is split on ':' and the part after the first colon is kept when
            // there is one, else the whole text: "X:Y" gives "Y", "Y" gives "Y", and "X:Y:Z" gives
            // only "Y".
            var situacaoCadastral = registration?.statusRegistration.Split(':').Length > 1m
                                            ? registration?.statusRegistration.Split(':')[1]
                                            : registration?.statusRegistration.Split(':')[0];

            // Idade is the age in whole years computed from the birth date, or 0 when there is
            // none.
            var dadosCadastro = new AnaliseCreditoScoreCadastro
                                    {
                                        Cnpj = string.Empty,
                                        Cpf = cpfCnpjConsulta,
                                        Nome = registration.consumerName,
                                        RazaoSocial = registration.consumerName,
                                        NomeFantasia = registration.consumerName,
                                        DataSituacaoCadastral = situacaoCadastralConsumidorDate,
                                        DataNascimento = dataNascimento,
                                        SituacaoCadastral = situacaoCadastral,
                                        NomeMae = registration.motherName,
                                        Idade = ObterIdadeCalculada(dataNascimento)
                                    };

            score.DadosCadastro = dadosCadastro;
        }

        /// <summary>
        /// Fills the transaction for business documents. It returns at once for an 11-digit
        /// document and runs in every other case, including a missing document. From a success
        /// result it reads the first report plus the optionalFeatures section, sets the headline
        /// score fields, then calls the section fillers in a fixed order. The error branches behave
        /// like the person method.
        /// </summary>
        private void PreencherDadosDaRespostaScoreCnpj(TransacaoAnaliseCredito transacaoAnaliseCredito, object resposta)
        {
            var cpfCnpjConsulta = transacaoAnaliseCredito.Sacado.CnpjCpf?.RemovaSimbolos();
            if (cpfCnpjConsulta?.Length == TamanhoCpf) return;

            Report primeiroRetorno;
            ScoreResponse scoreFaturamentoPositivo;
            ScoreResponse scoreLimiteDeCredito;
            List<Participacoes> scoreParticipacoes;
            DateTime dataConsulta;
            TipoRiscoCreditoEnum tipoRiscoCredito;
            AnaliseCreditoScore score;
            string descricaoErro;

            switch (resposta)
            {
                case RetornoSucessoSerasaApiV14 retornoSucesso:
                    primeiroRetorno = retornoSucesso.reports?.FirstOrDefault();

                    // The revenue score is the first optional score entry that carries at least
                    // one parameter.
                    scoreFaturamentoPositivo = retornoSucesso.optionalFeatures?.scores?.scoreResponse
                               ?.FirstOrDefault(x => x.scoreParam != null && x.scoreParam.Any());

                    // For the PjPme report type the credit-limit score is the first entry of the
                    // first report's own scores list. For every other type it is the first
                    // optional score entry without parameters, which keeps it apart from the
                    // revenue entry chosen above.
                    scoreLimiteDeCredito = TipoRelatorioEnum.RelatorioAvancadoPjPme !=
                                           IntegracaoAdminCreditoOnline.TipoRelatorio
                                               ? retornoSucesso.optionalFeatures?.scores?.scoreResponse
                                                     ?.FirstOrDefault(x => x.scoreParam == null ||
                                                                           !x.scoreParam.Any())
                                               : retornoSucesso.reports?.FirstOrDefault()
                                                     ?.scores.scoreResponse?.FirstOrDefault();

                    // Shareholdings come only from the optional section; when absent, no
                    // participation data is added.
                    scoreParticipacoes = retornoSucesso.optionalFeatures?.companyParticipationsReport?.participateds;

                    // Business queries always stamp the current time, whereas the person path uses
                    // the report's updateDate.
                    dataConsulta = DateTime.Now;

                    tipoRiscoCredito = ObterRiscoCredito(primeiroRetorno?.score?.score ?? 0);

                    score = transacaoAnaliseCredito.Score ?? new AnaliseCreditoScore();

                    score.DataFundacao = primeiroRetorno?.identificationReport?.companyFoundation.ConverteStringParaData("yyyy-MM-dd");
                    score.Mensagem = primeiroRetorno?.score?.message;
                    score.Pontos = primeiroRetorno?.score?.score ?? 0;
                    score.Risco = tipoRiscoCredito;
                    score.DataConsulta = dataConsulta;
                    score.ParceiroDocumento = ObterCpfCnpj(transacaoAnaliseCredito, primeiroRetorno);
                    score.ParceiroNome = ObterNome(transacaoAnaliseCredito, primeiroRetorno);
                    score.PessoaFisica = ObterTipoInscricao(transacaoAnaliseCredito, primeiroRetorno);
                    // The risk description comes from identificationReport here, but from
                    // registration on the person path.
                    score.RiscoDescricao = primeiroRetorno?.identificationReport?.statusRegistration;
                    score.ParceiroCodigo = transacaoAnaliseCredito.ParceiroCodigo;

                    if (scoreFaturamentoPositivo != null)
                    {
                        // Presumed income is parameter 0 in thousands: "000150" loses its leading
                        // zeros to "150", converts to 150 and becomes 150000. A null value gives
                        // null times 1000, which ?? turns into 0, since * binds tighter than ??.
                        score.RendaPresumida = (scoreFaturamentoPositivo.scoreParam[0]?.value?.TrimStart('0')
                                                    .To<decimal>()) * CasaDeMilhares ?? 0;

                        PreencherFaturamentoPositivo(scoreFaturamentoPositivo, score);
                    }

                    if (scoreLimiteDeCredito != null)
                    {
                        // The credit-limit score is the entry's score converted to decimal, or 0
                        // when absent; the message joins scoreModel and message with " - ".
                        score.ScoreLimiteDeCredito = scoreLimiteDeCredito.score?.To<decimal>() ?? decimal.Zero;
                        score.MensagemLimiteDeCredito = $"{scoreLimiteDeCredito?.scoreModel} - {scoreLimiteDeCredito?.message}";
                    }

                    if (scoreParticipacoes != null) PreencherParticipacoes(scoreParticipacoes, score);

                    // Section fillers run in this order and each appends to a list on score; a
                    // section whose data is missing is skipped inside its filler. PreecherEndereco
                    // reads every report, the others only the first report or optionalFeatures.
                    PreencherDadosCadastro(retornoSucesso, score);
                    PreecherContato(retornoSucesso, score);
                    PreencherCnae(retornoSucesso, score);
                    PreecherEmpresas(retornoSucesso, score);
                    PreecherSocios(retornoSucesso, score);
                    PreecherEndereco(retornoSucesso, score);
                    PreencherProtesto(primeiroRetorno, score);
                    PreencherDebitos(retornoSucesso, score);
                    PreencherPefin(primeiroRetorno, score);
                    PreencherRefin(primeiroRetorno, score);
                    PreencherDividasVencidas(primeiroRetorno, score);
                    PreencherChequesSemFundo(primeiroRetorno, score);
                    PreencherAcoesJudiciais(primeiroRetorno, score);
                    PreencherFalencias(primeiroRetorno, score);
                    PreencherConsultas(primeiroRetorno, score);
                    PreencherEmpresasAntecessoras(primeiroRetorno, score);
                    score.JsonDeRetorno = retornoSucesso.JsonRetorno;
                    transacaoAnaliseCredito.Score = score;
                    break;
                case RetornoErroSerasaApiV14 retornoErro:

                    // Same single retry on 401 as in the person path, guarded by the same shared
                    // flag.
                    if (retornoErro.ErroToken && !_consultaRepetidaAposToken)
                    {
                        var erroToken = ObterEPreencherTokenSeNecessario();

                        if (string.IsNullOrEmpty(erroToken))
                        {
                            PreencherDadosParaComunicacao();

                            _consultaRepetidaAposToken = true;
                            try
                            {
                                ConsultarRelatorioAvancado(transacaoAnaliseCredito);
                            }
                            finally
                            {
                                _consultaRepetidaAposToken = false;
                            }
                        }
                        else
                        {
                            transacaoAnaliseCredito.ErrosProcessamento.Add(erroToken);
                        }

                        break;
                    }

                    descricaoErro = string.IsNullOrEmpty(retornoErro.message)
                                        ? retornoErro.fault?.faultstring
                                        : retornoErro.message;

                    transacaoAnaliseCredito.ErrosProcessamento.Add(descricaoErro);
                    break;
                default:
                    transacaoAnaliseCredito.ErrosProcessamento.Add(resposta.ToString());
                    break;
            }
        }

        /// <summary>
        /// Copies each shareholding into score.Participacoes and every participant of it into the
        /// flat score.Participantes list, repeating the holding's document and name on each
        /// participant so the two lists can be matched. Percentages are parsed with the invariant
        /// culture, so "12.5" reads as 12.5 whatever the thread culture is; text that does not
        /// parse throws. NumeroDeParticipantes is the count of the participants list.
        /// </summary>
        private void PreencherParticipacoes(List<Participacoes> scoreParticipacoes, AnaliseCreditoScore score)
        {
            scoreParticipacoes.ForEach(participacao =>
            {
                // updateDate is trimmed before its empty check, so blank text also becomes null.
                var dataAtualizacao = string.IsNullOrEmpty(participacao.updateDate.Trim())
                                          ? null
                                          : participacao.updateDate?.ConverteStringParaData("yyyy-MM-dd");
                var analiseCreditoParticipacoes = new AnaliseCreditoParticipacoes
                                                      {
                                                          Documento = participacao.participatedDocumentId,
                                                          DataDeAtualizacao = dataAtualizacao,
                                                          IndicatorDeNegativo = participacao.restrictionSign,
                                                          NomeDaParticipacao = participacao.participatedName,
                                                          StatusDaEmpresa = participacao.statusCompany,
                                                          CodigoDaPracaDaEmpresa = participacao.squareCompany,
                                                          PercentualTotalDosParticipantes = decimal.Parse(
                                                              participacao.resume.participationPercentageCapitalTotal,
                                                              CultureInfo.InvariantCulture),
                                                          NumeroDeParticipantes = participacao.participants.Count,
                                                          CidadeDaEmpresa = participacao.address.city,
                                                          EstadoDaEmpresa = participacao.address.state,
                                                      };

                score.Participacoes.Add(analiseCreditoParticipacoes);

                participacao.participants.ForEach(participante =>
                {
                    var analiseCreditoParticipante = new AnaliseCreditoParticipantes()
                                                         {
                                                             DocumentoDaParticipacao = participacao.participatedDocumentId,
                                                             NomeDaParticipacao = participacao.participatedName,
                                                             DocumentoDoParticipante = participante.documentId,
                                                             IndicatorDeNegativo = participante.restrictionSign,
                                                             NomeDoParticipante = participante.participantName,
                                                             StatusDoParticipante = participante.companySituationCode,
                                                             TipoDoParticipante = participante.participationType,
                                                             PercentualDeParticipacaoDoParticipante = decimal.Parse(participante.participationPercentageCapital,
                                                                 CultureInfo.InvariantCulture),
                                                         };

                    score.Participantes.Add(analiseCreditoParticipante);
                });
            });
        }

        /// <summary>
        /// Adds one revenue entry when the chosen score has at least three parameters, otherwise
        /// nothing. Parameter 0 is the value in thousands, handled like RendaPresumida, and
        /// parameters 1 and 2 fill PontuacaoDe and PontuacaoAte. For example, values "000150",
        /// "300" and "500" give ValorEmMilhares 150000 with PontuacaoDe 300 and PontuacaoAte 500.
        /// </summary>
        private void PreencherFaturamentoPositivo(ScoreResponse scoreFaturamentoPositivo, AnaliseCreditoScore score)
        {
            var scoreParams = scoreFaturamentoPositivo.scoreParam;

            if (scoreParams.Count < 3) return;

            var faturamentoPositivo = new AnaliseCreditoScoreFaturamentoPositivo
                                          {
                                              Score =  ConvertExtentions.To<int>(scoreFaturamentoPositivo.score),
                                              Modelo = scoreFaturamentoPositivo.scoreModel,
                                              ValorEmMilhares = (scoreFaturamentoPositivo.scoreParam[0]?.value?.TrimStart('0').To<decimal>()) * CasaDeMilhares ?? 0,
                                              PontuacaoDe = ConvertExtentions.To<int>(scoreParams[1].value),
                                              PontuacaoAte = ConvertExtentions.To<int>(scoreParams[2].value),
                                          };

            score.FaturamentoPositivos.Add(faturamentoPositivo);
        }

        /// <summary>
        /// Builds the registration block for a business from the first report's
        /// identificationReport, falling back to its registration section field by field. It
        /// returns only when both sections are missing.
        /// </summary>
        private static void PreencherDadosCadastro(RetornoSucessoSerasaApiV14 retornoSucesso, AnaliseCreditoScore score)
        {
            var identificationReport = retornoSucesso?.reports?.FirstOrDefault()?.identificationReport;
            var registration = retornoSucesso?.reports?.FirstOrDefault()?.registration;
            if (identificationReport == null && registration == null) return;

            // The opening date prefers companyRegisterDate and falls back to
            // registration.foundationDate.
            var dataAbertura = string.IsNullOrEmpty(identificationReport?.companyRegisterDate)
                                   ? registration?.foundationDate?.ConverteStringParaData("yyyy-MM-dd")
                                   : identificationReport?.companyRegisterDate?.ConverteStringParaData("yyyy-MM-dd");
            // updateDate becomes DataSituacaoCadastral below, with registration.statusDate as the
            // fallback.
            var dataUltimaAlteracao = string.IsNullOrEmpty(identificationReport?.updateDate)
                                          ? null
                                          : identificationReport?.updateDate?.ConverteStringParaData("yyyy-MM-dd");
            var dataNascimento = string.IsNullOrEmpty(identificationReport?.companyFoundation)
                                     ? null
                                     : identificationReport?.companyFoundation?.ConverteStringParaData("yyyy-MM-dd");
            var situacaoCadastral = ObterSituacaoCadastral(identificationReport, registration);
            var documentNumber = identificationReport?.documentNumber ?? string.Empty;

            // A documentNumber longer than 11 characters goes to Cnpj and anything else to Cpf, so
            // a 14-digit number fills Cnpj and leaves Cpf empty. NomeFantasia is the alias when
            // present, otherwise the company name. Idade is counted from the opening date, not
            // from companyFoundation.
            var dadosCadastro = new AnaliseCreditoScoreCadastro
                                    {
                                        Cnpj = documentNumber.Length > TamanhoCpf ? documentNumber : string.Empty,
                                        Cpf = documentNumber.Length > TamanhoCpf ? string.Empty : documentNumber,
                                        Nome = identificationReport?.companyName ?? registration.companyName,
                                        RazaoSocial = identificationReport?.companyName ?? registration.companyName,
                                        DataAbertura = dataAbertura,
                                        NomeFantasia =
                                            string.IsNullOrEmpty(identificationReport?.companyAlias)
                                                ? identificationReport?.companyName ?? registration.companyName
                                                : identificationReport?.companyAlias,
                                        DataSituacaoCadastral = dataUltimaAlteracao ?? registration.statusDate?.ConverteStringParaData("yyyy-MM-dd"),
                                        DataNascimento = dataNascimento,
                                        QuantidadeFuncionarios = identificationReport?.numberEmployees ?? ConvertExtentions.To<int>(decimal.Zero),
                                        Site = identificationReport?.companyUrl,
                                        SituacaoCadastral = situacaoCadastral,
                                        NaturezaJuridica = identificationReport?.companyName ?? registration.companyName,
                                        Idade = ObterIdadeCalculada(dataAbertura)
                                    };

            score.DadosCadastro = dadosCadastro;
        }

        /// <summary>
        /// Returns the age in whole calendar years up to today, or 0 when no date is given. The
        /// input's time of day is ignored through .Date.
        /// </summary>
        private static int ObterIdadeCalculada(DateTime? dataAbertura)
        {
            if (!dataAbertura.HasValue) return ConvertExtentions.To<int>(decimal.Zero);

            var idade = DateTime.Today.Year - dataAbertura.Value.Year;

            // The year difference drops by one when this year's anniversary has not come yet: for
            // a date in September and a today in March, 14 years later, AddYears(-14) lands in
            // March of the original year, the September date is later, and 14 becomes 13.
            if (dataAbertura.Value.Date > DateTime.Today.AddYears(-idade)) idade--;

            return idade;
        }

        /// <summary>
        /// Chooses identificationReport.statusRegistration when non-empty, else the registration
        /// one.
        /// </summary>
        private static string ObterSituacaoCadastral(IdentificationReport primeiroRetorno, Registration primeiroRegistro)
        {
            var statusRegistration = !string.IsNullOrEmpty(primeiroRetorno?.statusRegistration)
                                         ? primeiroRetorno?.statusRegistration
                                         : primeiroRegistro?.statusRegistration;

            // Keeps the text after the first colon when there is one, e.g. "X:Y" gives "Y",
            // matching the person path.
            return statusRegistration.Split(':').Length > 1
                       ? statusRegistration.Split(':')[1]
                       : statusRegistration.Split(':')[0];
        }

        /// <summary>
        /// Adds at most one contact: the first report's phone, with area code and number joined
        /// without a separator and typed as Fixo.
        /// </summary>
        private static void PreecherContato(RetornoSucessoSerasaApiV14 sucesso, AnaliseCreditoScore score)
        {
            var phone = sucesso.reports?.FirstOrDefault()?.identificationReport?.phone;

            if (phone == null) return;

            var contatoAnalise = new AnaliseCreditoScoreContato
                                     {
                                         Numero = phone.areaCode + phone.phoneNumber,
                                         Tipo = TipoContatoEnum.Fixo
                                     };

            score.Contatos.Add(contatoAnalise);
        }

        /// <summary>
        /// Adds the first report's cnae and economicActivity as the single principal entry; nothing
        /// is added when identificationReport is missing.
        /// </summary>
        private static void PreencherCnae(RetornoSucessoSerasaApiV14 sucesso, AnaliseCreditoScore score)
        {
            var identificationReport = sucesso.reports?.FirstOrDefault()?.identificationReport;

            if (identificationReport == null) return;

            var cnaeAnalise = new AnaliseCreditoScoreCnae
                                  {
                                      Principal = true,
                                      Cnae = identificationReport.cnae,
                                      Descricao = identificationReport.economicActivity
                                  };

            score.Cnaes.Add(cnaeAnalise);
        }

        /// <summary>
        /// Fills score.Empresas from two sources: administrators of the optional QSA report first,
        /// then directors from the first report's QSAReport. Either list may be missing and is then
        /// skipped. Dates use yyyy-MM-dd and empty strings become null.
        /// </summary>
        private static void PreecherEmpresas(RetornoSucessoSerasaApiV14 retornoSucesso, AnaliseCreditoScore score)
        {
            var qsaMembroAdministrador = retornoSucesso?.optionalFeatures?.qsaCompleteReport?.administrators;
            qsaMembroAdministrador
                ?.ForEach(qsaSocioAdministrador =>
                          {
                              var dataEntrada = string.IsNullOrEmpty(qsaSocioAdministrador.entryDate)
                                                    ? null
                                                    : qsaSocioAdministrador.entryDate
                                                          ?.ConverteStringParaData("yyyy-MM-dd");
                              var dataInicioMandato = string.IsNullOrEmpty(qsaSocioAdministrador.startDateTerm)
                                                          ? null
                                                          : qsaSocioAdministrador.startDateTerm
                                                                ?.ConverteStringParaData("yyyy-MM-dd");
                              var dataFimMandato = string.IsNullOrEmpty(qsaSocioAdministrador.endDateTerm)
                                                       ? null
                                                       : qsaSocioAdministrador.endDateTerm
                                                             ?.ConverteStringParaData("yyyy-MM-dd");
                              // For kindPerson J, in any case, the document is document +
                              // documentBranch + documentDigit; otherwise document +
                              // documentDigit. Parts "1234", "0001" and "55" give "1234000155" or
                              // "123455".
                              var documentoQsaSocioAdministrador =
                                  qsaSocioAdministrador.kindPerson.ToUpper() == TipoDeSocioJuridico
                                      ? qsaSocioAdministrador.document + qsaSocioAdministrador.documentBranch +
                                        qsaSocioAdministrador.documentDigit
                                      : qsaSocioAdministrador.document + qsaSocioAdministrador.documentDigit;

                              var analiseCreditoEmpresa =
                                  new AnaliseCreditoScoreEmpresa
                                      {
                                          Cnpj = documentoQsaSocioAdministrador,
                                          RazaoSocial = qsaSocioAdministrador.name,
                                          Cargo = qsaSocioAdministrador.office,
                                          DataEntrada = dataEntrada,
                                          Nacionalidade = qsaSocioAdministrador.nationality,
                                          EstadoCivil = qsaSocioAdministrador.maritalStatus,
                                          DataInicioMandato = dataInicioMandato,
                                          DataFimMandato = dataFimMandato
                                      };
                              score.Empresas.Add(analiseCreditoEmpresa);
                          });

            // Directors already carry a full documentId, so no assembly is needed for them.
            var directorsList = retornoSucesso?.reports?.FirstOrDefault()?.QSAReport?.directorCompleteReport?.directorsList;
            directorsList?.ForEach(e =>
                                   {
                                       var dataEntrada = string.IsNullOrEmpty(e.sinceDate)
                                                             ? null
                                                             : e.sinceDate?.ConverteStringParaData("yyyy-MM-dd");
                                       var dataInicioMandato = string.IsNullOrEmpty(e.mandateStart)
                                                                   ? null
                                                                   : e.mandateStart?.ConverteStringParaData("yyyy-MM-dd");
                                       var dataFimMandato = string.IsNullOrEmpty(e.mandateEnd)
                                                                ? null
                                                                : e.mandateEnd?.ConverteStringParaData("yyyy-MM-dd");

                                       var analiseCreditoEmpresa =
                                           new AnaliseCreditoScoreEmpresa
                                               {
                                                   Cnpj = e.documentId,
                                                   RazaoSocial = e.name,
                                                   Cargo = e.role,
                                                   DataEntrada = dataEntrada,
                                                   Nacionalidade = e.nationality,
                                                   EstadoCivil = e.maritalStatus,
                                                   DataInicioMandato = dataInicioMandato,
                                                   DataFimMandato = dataFimMandato
                                               };

                                       score.Empresas.Add(analiseCreditoEmpresa);
                                   });
        }

        /// <summary>
        /// Fills score.Socios from the optional QSA partners first and then from the first report's
        /// partnersList. Both sources are appended with no matching, so a partner present in both
        /// appears twice.
        /// </summary>
        private static void PreecherSocios(RetornoSucessoSerasaApiV14 retornoSucesso, AnaliseCreditoScore score)
        {
            var partners = retornoSucesso.optionalFeatures?.qsaCompleteReport?.partners;
            partners?.ForEach(qsaSocio =>
                              {
                                  // The entry date prefers foundationDate and falls back to
                                  // entryDate.
                                  var dataEntrada = string.IsNullOrEmpty(qsaSocio.foundationDate)
                                                        ? qsaSocio.entryDate?.ConverteStringParaData("yyyy-MM-dd")
                                                        : qsaSocio.foundationDate?.ConverteStringParaData("yyyy-MM-dd");
                                  // Same document assembly rule as for administrators in
                                  // PreecherEmpresas.
                                  var documento = qsaSocio.kindPerson.ToUpper() == TipoDeSocioJuridico
                                                      ? qsaSocio.document + qsaSocio.documentBranch +
                                                        qsaSocio.documentDigit
                                                      : qsaSocio.document + qsaSocio.documentDigit;

                                  var analiseCreditoSocio = new AnaliseCreditoScoreSocio
                                                                {
                                                                    Documento = documento,
                                                                    NomeOuRazaoSocial = qsaSocio.name,
                                                                    DataEntrada = dataEntrada,
                                                                    Nacionalidade = qsaSocio.nationality,
                                                                    CapitalVotante = qsaSocio.percentageVotingCapital,
                                                                    CapitalTotal = qsaSocio.percentageCapital
                                                                };

                                  // The phone is set only when the partner has a phone section,
                                  // joined as area code followed by number.
                                  if (qsaSocio.phone != null)
                                  {
                                      var telefone = qsaSocio.phone.areaCode + qsaSocio.phone.phoneNumber;
                                      analiseCreditoSocio.Telefone = telefone;
                                  }

                                  score.Socios.Add(analiseCreditoSocio);
                              });

            // Report partners take total and voting capital from capitalTotalValue and
            // capitalVoterValue instead of the percentage fields used above.
            var fpartners
                = retornoSucesso.reports?.FirstOrDefault()?.QSAReport?.partnerCompleteReport?.partnersList;
            fpartners
                ?.ForEach(partnerListSocio =>
                          {
                              var dataEntrada = string.IsNullOrEmpty(partnerListSocio.sinceDate)
                                                    ? null
                                                    : partnerListSocio.sinceDate?.ConverteStringParaData("yyyy-MM-dd");

                              var analiseCreditoSocio = new AnaliseCreditoScoreSocio
                                                            {
                                                                Documento = partnerListSocio.documentId,
                                                                NomeOuRazaoSocial = partnerListSocio.name,
                                                                DataEntrada = dataEntrada,
                                                                Nacionalidade = partnerListSocio.nationality,
                                                                CapitalTotal = partnerListSocio.capitalTotalValue,
                                                                CapitalVotante = partnerListSocio.capitalVoterValue
                                                            };

                              score.Socios.Add(analiseCreditoSocio);
                          });
        }

        /// <summary>
        /// Collects addresses from every report, not only the first, then from optional QSA
        /// partners and administrators, skipping entries without an address.
        /// </summary>
        private static void PreecherEndereco(RetornoSucessoSerasaApiV14 retornoSucesso, AnaliseCreditoScore score)
        {
            retornoSucesso.reports.ForEach(retorno =>
                                           {
                                               var retornoIdentificationReport = retorno.identificationReport?.address;
                                               if (retornoIdentificationReport == null) return;

                                               // For report addresses, Responsavel is companyAlias,
                                               // or companyName only when the alias is null; an
                                               // empty alias is kept.
                                               var analiseScoreEndereco = new AnaliseCreditoScoreEndereco
                                                                              {
                                                                                  Bairro = retornoIdentificationReport.district,
                                                                                  Cep = retornoIdentificationReport.zipCode,
                                                                                  Cidade = retornoIdentificationReport.city,
                                                                                  Logradouro = retornoIdentificationReport.addressLine,
                                                                                  Uf = retornoIdentificationReport.state,
                                                                                  Responsavel = retorno.identificationReport.companyAlias ??
                                                                                                retorno.identificationReport.companyName
                                                                              };

                                               score.Enderecos.Add(analiseScoreEndereco);
                                           });
            
            // For partners and administrators, Responsavel is the person's own name.
            var partners = retornoSucesso.optionalFeatures?.qsaCompleteReport?.partners;
            partners?.ForEach(p =>
                              {
                                  var address = p?.address;
                                  if (address == null) return;

                                  var enderecoPartner = new AnaliseCreditoScoreEndereco
                                                            {
                                                                Bairro = address.district,
                                                                Cep = address.zipCode,
                                                                Cidade = address.city,
                                                                Logradouro = address.addressLine,
                                                                Uf = address.state,
                                                                Responsavel = p.name
                                                            };

                                  score.Enderecos.Add(enderecoPartner);
                              });

            var administrators = retornoSucesso.optionalFeatures?.qsaCompleteReport?.administrators;
            administrators?.ForEach(a =>
                                    {
                                        var address = a?.address;
                                        if (address == null) return;

                                        var enderecoAdm = new AnaliseCreditoScoreEndereco
                                                              {
                                                                  Bairro = address.district,
                                                                  Cep = address.zipCode,
                                                                  Cidade = address.city,
                                                                  Logradouro = address.addressLine,
                                                                  Uf = address.state,
                                                                  Responsavel = a.name
                                                              };

                                        score.Enderecos.Add(enderecoAdm);
                                    });
        }

        /// <summary>
        /// Appends one protest per notary record of the given report; both the person and the
        /// business paths use it. Blank dates become null.
        /// </summary>
        private static void PreencherProtesto(Report primeiroReport, AnaliseCreditoScore score)
        {
            var protestos = primeiroReport?.negativeData?.notary?.notaryResponse;
            if (protestos == null) return;

            protestos.ForEach(p =>
                              {
                                  var data = string.IsNullOrEmpty(p.occurrenceDate?.Trim())
                                                 ? null
                                                 : p.occurrenceDate?.ConverteStringParaData("yyyy-MM-dd");

                                  var analiseScoreProtesto = new AnaliseCreditoScoreProtesto
                                                                 {
                                                                     Valor = p.amount,
                                                                     Data = data,
                                                                     Uf = p.federalUnit,
                                                                     Cidade = p.city,
                                                                     Cartorio = p.officeNumber
                                                                 };

                                  score.Protestos.Add(analiseScoreProtesto);
                              });
        }

        /// <summary>
        /// Collects debts of optional QSA partners and administrators into score.Debitos, skipping
        /// any whose balance is exactly zero. firstOccurrence becomes the inclusion date and
        /// lastOccurrence the due date; blank text gives null.
        /// </summary>
        private static void PreencherDebitos(RetornoSucessoSerasaApiV14 sucesso, AnaliseCreditoScore score)
        {
            var partners = sucesso?.optionalFeatures?.qsaCompleteReport?.partners;
            partners?.ForEach(p =>
                              {
                                  p?.debts?.ForEach(debito =>
                                                    {
                                                        if (debito.summary.balance == decimal.Zero) return;

                                                        var dataEntradaDebito =
                                                            string.IsNullOrEmpty(debito.summary.firstOccurrence?.Trim())
                                                                ? null
                                                                : debito.summary.firstOccurrence
                                                                      ?.ConverteStringParaData("yyyy-MM-dd");
                                                        var dataVencimentoDebito =
                                                            string.IsNullOrEmpty(debito.summary.lastOccurrence?.Trim())
                                                                ? null
                                                                : debito.summary.lastOccurrence
                                                                      ?.ConverteStringParaData("yyyy-MM-dd");

                                                        var analiseCreditoScoreDebito
                                                            = new AnaliseCreditoScoreDebito
                                                                  {
                                                                      TipoDebito = debito.debtType,
                                                                      Valor = debito.summary.balance,
                                                                      DataInclusao = dataEntradaDebito,
                                                                      DataVencimento = dataVencimentoDebito
                                                                  };

                                                        score.Debitos.Add(analiseCreditoScoreDebito);
                                                    });
                              });

            var admins = sucesso?.optionalFeatures?.qsaCompleteReport?.administrators;
            admins?.ForEach(a =>
                            {
                                a?.debts?.ForEach(debito =>
                                                  {
                                                      if (debito.summary.balance == decimal.Zero) return;

                                                      var dataEntradaDebito =
                                                          string.IsNullOrEmpty(debito.summary.firstOccurrence?.Trim())
                                                              ? null
                                                              : debito.summary.firstOccurrence
                                                                  ?.ConverteStringParaData("yyyy-MM-dd");
                                                      var dataVencimentoDebito =
                                                          string.IsNullOrEmpty(debito.summary.lastOccurrence?.Trim())
                                                              ? null
                                                              : debito.summary.lastOccurrence
                                                                  ?.ConverteStringParaData("yyyy-MM-dd");

                                                      var analiseCreditoScoreDebito
                                                          = new AnaliseCreditoScoreDebito
                                                                {
                                                                    TipoDebito = debito.debtType,
                                                                    Valor = debito.summary.balance,
                                                                    DataInclusao = dataEntradaDebito,
                                                                    DataVencimento = dataVencimentoDebito
                                                                };

                                                      score.Debitos.Add(analiseCreditoScoreDebito);
                                                  });
                            });
        }

        /// <summary>
        /// PEFIN records from the first report go to Debitos with the fixed label PEFIN, keeping
        /// contract, amount, state and creditor.
        /// </summary>
        private static void PreencherPefin(Report primeiroReport, AnaliseCreditoScore score)
        {
            var pefinResponse = primeiroReport?.negativeData?.pefin?.pefinResponse;
            if (pefinResponse == null) return;

            pefinResponse.ForEach(p =>
                                  {
                                      var dataEntradaPefin = string.IsNullOrEmpty(p.occurrenceDate?.Trim())
                                                                 ? null
                                                                 : p.occurrenceDate?.ConverteStringParaData("yyyy-MM-dd");

                                      var analiseScorePefin = new AnaliseCreditoScoreDebito
                                                                  {
                                                                      Contrato = p.contractId,
                                                                      TipoDebito = "PEFIN",
                                                                      DataInclusao = dataEntradaPefin,
                                                                      Valor = p.amount,
                                                                      Uf = p.federalUnit,
                                                                      Credor = p.creditorName
                                                                  };

                                      score.Debitos.Add(analiseScorePefin);
                                  });
        }

        /// <summary>
        /// REFIN records go to Debitos labelled REFIN; unlike PEFIN, no state is copied.
        /// </summary>
        private static void PreencherRefin(Report primeiroReport, AnaliseCreditoScore score)
        {
            var refinResponse = primeiroReport?.negativeData?.refin?.refinResponse;
            if (refinResponse == null) return;

            refinResponse.ForEach(p =>
                                   {
                                       var dataEntradaRefin = string.IsNullOrEmpty(p.occurrenceDate?.Trim())
                                                                  ? null
                                                                  : p.occurrenceDate?.ConverteStringParaData("yyyy-MM-dd");

                                       var analiseScoreRefin = new AnaliseCreditoScoreDebito
                                                                   {
                                                                       Contrato = p.contractId,
                                                                       TipoDebito = "REFIN",
                                                                       DataInclusao = dataEntradaRefin,
                                                                       Valor = p.amount,
                                                                       Credor = p.creditorName
                                                                   };

                                       score.Debitos.Add(analiseScoreRefin);
                                   });
        }

        /// <summary>
        /// Collection records go to Debitos labelled "Convem - " followed by debtMode, with state
        /// and city.
        /// </summary>
        private static void PreencherDividasVencidas(Report primeiroReport, AnaliseCreditoScore score)
        {
            var collectionRecordsResponse = primeiroReport?.negativeData?.collectionRecords?.collectionRecordsResponse;
            if (collectionRecordsResponse == null) return;

            collectionRecordsResponse.ForEach(p =>
                                   {
                                       var dataEntradaDividasVencidas = string.IsNullOrEmpty(p.occurrenceDate?.Trim())
                                                              ? null
                                                              : p.occurrenceDate?.ConverteStringParaData("yyyy-MM-dd");

                                       var analiseScoreDividasVencidas = new AnaliseCreditoScoreDebito
                                                               {
                                                                   Contrato = p.contractId,
                                                                   TipoDebito = $"Convem - {p.debtMode}",
                                                                   DataInclusao = dataEntradaDividasVencidas,
                                                                   Valor = p.amount,
                                                                   Uf = p.federalUnit,
                                                                   Cidade = p.city,
                                                                   Credor = p.creditorName
                                                               };

                                       score.Debitos.Add(analiseScoreDividasVencidas);
                                   });
        }

        /// <summary>
        /// Records from negativeData.check go to Debitos labelled CCF; checkNumber fills Contrato
        /// and no amount is set.
        /// </summary>
        private static void PreencherChequesSemFundo(Report primeiroReport, AnaliseCreditoScore score)
        {
            var checkResponse = primeiroReport?.negativeData?.check?.checkResponse;
            if (checkResponse == null) return;

            checkResponse.ForEach(p =>
                                  {
                                      var dataEntradaCheck = string.IsNullOrEmpty(p.occurrenceDate?.Trim())
                                                                 ? null
                                                                 : p.occurrenceDate?.ConverteStringParaData("yyyy-MM-dd");

                                      var analiseScoreCheck = new AnaliseCreditoScoreDebito
                                                                  {
                                                                      Contrato = p.checkNumber,
                                                                      TipoDebito = "CCF",
                                                                      DataInclusao = dataEntradaCheck,
                                                                      Uf = p.federalUnit,
                                                                      Cidade = p.city
                                                                  };

                                      score.Debitos.Add(analiseScoreCheck);
                                  });
        }

        /// <summary>
        /// Court filings go to Debitos labelled "Ações negativas", with civilCourt as Contrato and
        /// distributor as Credor.
        /// </summary>
        private static void PreencherAcoesJudiciais(Report primeiroReport, AnaliseCreditoScore score)
        {
            var judgementFilingsResponse = primeiroReport?.facts?.judgementFilings?.judgementFilingsResponse;
            if (judgementFilingsResponse == null) return;

            judgementFilingsResponse.ForEach(x =>
                                  {
                                      var dataEntradaJudgementResponse =
                                          string.IsNullOrEmpty(x.occurrenceDate?.Trim())
                                              ? null
                                              : x.occurrenceDate?.ConverteStringParaData("yyyy-MM-dd");

                                      var analiseScoreJudgementFilings =
                                          new AnaliseCreditoScoreDebito
                                              {
                                                  Contrato = x.civilCourt,
                                                  TipoDebito = "Ações negativas",
                                                  DataInclusao = dataEntradaJudgementResponse,
                                                  Valor = x.amount,
                                                  Credor = x.distributor,
                                                  Uf = x.state,
                                                  Cidade = x.city
                                              };

                                      score.Debitos.Add(analiseScoreJudgementFilings);
                                  });
        }

        /// <summary>
        /// Bankruptcy events go to Debitos labelled origin, eventType and "Falências" joined by " -
        /// ", with varaCourt as Contrato and no amount.
        /// </summary>
        private static void PreencherFalencias(Report primeiroReport, AnaliseCreditoScore score)
        {
            var bankruptsResponse = primeiroReport?.facts?.bankrupts?.bankruptsResponse;
            if (bankruptsResponse == null) return;

            bankruptsResponse.ForEach(p =>
                                      {
                                          var dataEntradaFalencias = string.IsNullOrEmpty(p.eventDate?.Trim())
                                                                         ? null
                                                                         : p.eventDate?.ConverteStringParaData("yyyy-MM-dd");

                                          var analiseScoreFalencias = new AnaliseCreditoScoreDebito
                                                                          {
                                                                              Contrato = p.varaCourt,
                                                                              TipoDebito = $"{p.origin} - {p.eventType} - Falências",
                                                                              DataInclusao = dataEntradaFalencias,
                                                                              Uf = p.state,
                                                                              Cidade = p.city
                                                                          };

                                          score.Debitos.Add(analiseScoreFalencias);
                                      });
        }

        /// <summary>
        /// Adds recent inquiries to UltimasConsultas, using companyName or, when it is null,
        /// companyAlias as the inquirer's name.
        /// </summary>
        private static void PreencherConsultas(Report primeiroReport, AnaliseCreditoScore score)
        {
            var inquiryCompanyResponse = primeiroReport?.facts?.inquiryCompanyResponse?.results;
            if (inquiryCompanyResponse == null) return;

            inquiryCompanyResponse.ForEach(p =>
                                           {
                                               var dataOcorrencia = string.IsNullOrEmpty(p.occurrenceDate?.Trim())
                                                                        ? null
                                                                        : p.occurrenceDate
                                                                            ?.ConverteStringParaData("yyyy-MM-dd");

                                               var analiseScoreUltimasConsultas = new AnaliseCreditoScoreConsulta
                                                                                      {
                                                                                          DataOcorrencia = dataOcorrencia,
                                                                                          Consultante =
                                                                                              p.companyDocumentId,
                                                                                          NomeDoConsultante =
                                                                                              p.companyName ??
                                                                                              p.companyAlias
                                                                                      };

                                               score.UltimasConsultas.Add(analiseScoreUltimasConsultas);
                                           });
        }

        /// <summary>
        /// Adds each predecessor company with the current company's legalNatureCode; an empty list
        /// returns early just as a missing one does.
        /// </summary>
        private static void PreencherEmpresasAntecessoras(Report primeiroreport, AnaliseCreditoScore score)
        {
            var empresasAntecessoras = primeiroreport.identificationReport?.predecessorList;
            if (empresasAntecessoras == null || !empresasAntecessoras.Any()) return;
            
            empresasAntecessoras.ForEach(p =>
                       {
                           var dataOcorrencia = string.IsNullOrEmpty(p.predecessorDate?.Trim())
                                                    ? null
                                                    : p.predecessorDate
                                                        ?.ConverteStringParaData("yyyy-MM-dd");

                           var analiseScoreEmpresaAntecessora = new AnaliseCreditoScoreEmpresasAntecessoras
                                                                  {
                                                                      Data = dataOcorrencia,
                                                                      NomeDaEmpresa = p.predecessorName,
                                                                      CodigoNaturezaJuridica = primeiroreport.identificationReport.legalNatureCode
                                                                  };

                           score.EmpresasAntecessoras.Add(analiseScoreEmpresaAntecessora);
                       });
        }

        /// <summary>
        /// Name priority: companyName, then companyAlias, then the transaction's Sacado name; empty
        /// strings count as missing.
        /// </summary>
        private static string ObterNome(TransacaoAnaliseCredito transacaoAnaliseCredito, Report retorno)
        {
            return !string.IsNullOrEmpty(retorno.identificationReport?.companyName)
                       ? retorno.identificationReport.companyName
                       : !string.IsNullOrEmpty(retorno.identificationReport?.companyAlias)
                           ? retorno.identificationReport.companyAlias
                           : transacaoAnaliseCredito.Sacado.Nome;
        }

        /// <summary>
        /// Prefers the response's documentNumber with symbols removed and falls back to the
        /// transaction's own document.
        /// </summary>
        private static string ObterCpfCnpj(TransacaoAnaliseCredito transacaoAnaliseCredito, Report retorno)
        {
            return !string.IsNullOrEmpty(retorno.identificationReport?.documentNumber)
                       ? retorno.identificationReport.documentNumber.RemovaSimbolos()
                       : transacaoAnaliseCredito.Sacado.CnpjCpf.RemovaSimbolos();
        }

        /// <summary>
        /// True means a person. With a response documentNumber, that number must be shorter than 14
        /// characters, tested before any symbols are removed; without one, the Sacado's
        /// TipoDeInscricao must be Cpf.
        /// </summary>
        private static bool ObterTipoInscricao(TransacaoAnaliseCredito transacaoAnaliseCredito, Report retorno)
        {
            return !string.IsNullOrEmpty(retorno.identificationReport?.documentNumber)
                       ? retorno.identificationReport.documentNumber.Length < 14
                       : transacaoAnaliseCredito.Sacado.TipoDeInscricao == EnumTipoDeInscricaoGenerico.Cpf;
        }

        /// <summary>
        /// Bands: 701–1000 BaixoRisco, 500–700 RiscoModerado, 1–499 AltoRisco, 0 NaoInformado, and
        /// negative values or anything above 1000 Invalido. So 700 is moderate and 701 is low.
        /// </summary>
        private static TipoRiscoCreditoEnum ObterRiscoCredito(int score)
        {
            if (score is > 700 and <= 1000)
            {
                return TipoRiscoCreditoEnum.BaixoRisco;
            }

            if (score is >= 500 and <= 700)
            {
                return TipoRiscoCreditoEnum.RiscoModerado;
            }

            if (score < 500 && score > decimal.Zero)
            {
                return TipoRiscoCreditoEnum.AltoRisco;
            }

            return score == decimal.Zero
                       ? TipoRiscoCreditoEnum.NaoInformado
                       : TipoRiscoCreditoEnum.Invalido;
        }

        /// <summary>
        /// Copies the current token, registration URI, first two keys and environment into the
        /// communicator. It must run after any token step, which leaves WsBaseUri on the token URI.
        /// </summary>
        private void PreencherDadosParaComunicacao()
        {
            ComunicadorWebService.Token = IntegracaoAdminCreditoOnline.Token;
            ComunicadorWebService.WsBaseUri = IntegracaoAdminCreditoOnline.WsUriRegistro;
            ComunicadorWebService.ChaveAutenticacao1 = IntegracaoAdminCreditoOnline.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = IntegracaoAdminCreditoOnline.ChaveAutenticacao2;
            ComunicadorWebService.TipoDeAmbiente = IntegracaoAdminCreditoOnline.TipoDeAmbiente;
        }

        /// <summary>
        /// Returns null when a usable token exists or was just obtained, otherwise error text. A
        /// token counts as usable when it is non-empty and ValidadeToken is later than now.
        /// Otherwise the communicator is pointed at the token URI with all three keys and
        /// ObterToken is called; any result whose type is not exactly TokenSerasaV14 is turned into
        /// text with ToString.
        /// </summary>
        private string ObterEPreencherTokenSeNecessario()
        {
            if (!string.IsNullOrEmpty(IntegracaoAdminCreditoOnline.Token) &&
                IntegracaoAdminCreditoOnline.ValidadeToken > DateTime.Now) return null;

            ComunicadorWebService.WsBaseUri = IntegracaoAdminCreditoOnline.WsUriToken;
            ComunicadorWebService.ChaveAutenticacao1 = IntegracaoAdminCreditoOnline.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = IntegracaoAdminCreditoOnline.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = IntegracaoAdminCreditoOnline.ChaveAutenticacao3;

            var respostaWebService = ComunicadorWebService.ObterToken(null);

            if (respostaWebService.GetType() != typeof(TokenSerasaV14))
            {
                return respostaWebService.ToString();
            }

            var tokenResposta = (TokenSerasaV14) respostaWebService;
            // A null accessToken is stored as empty, so the next call requests a token again.
            IntegracaoAdminCreditoOnline.Token = tokenResposta.accessToken ?? "";
            // expiresIn is added as a tick count (100-nanosecond units) to the current time to
            // form ValidadeToken.
            IntegracaoAdminCreditoOnline.ValidadeToken = DateTime.Now.AddTicks(tokenResposta.expiresIn);

            return null;
        }

        /// <summary>
        /// Connection test: returns the token error text, or the current token when one is valid or
        /// was just fetched.
        /// </summary>
        protected override object TestarComunicacaoComunicacao()
        {
            var erro = ObterEPreencherTokenSeNecessario();
            return erro ?? IntegracaoAdminCreditoOnline.Token;
        }

        /// <summary>
        /// Returns the integration object unchanged; results are already written onto its
        /// transactions during processing.
        /// </summary>
        protected override IIntegracaoAdminCreditoOnline ConverterRespostaRegistro(object respostaDoWebService)
        {
            return IntegracaoAdminCreditoOnline;
        }

        /// <summary>
        /// This API has no enrolment step, so the call always throws.
        /// </summary>
        protected internal override object Credenciamento()
        {
            throw new Exception("API não possuir credecimento!");
        }

        /// <summary>
        /// Builds one error object from an error response. A non-empty body is read as a JSON array
        /// with RestSharp's JsonDeserializer and its first element is returned, or null when the
        /// array is empty. T is not used.
        /// </summary>
        internal static RetornoErroSerasaApiV14 DeserializaRetornoDeErro<T>(IRestResponse restResponse)
        {
            var retornoErroSerasaApiV14 = new List<RetornoErroSerasaApiV14>();
            if (!string.IsNullOrEmpty(restResponse.Content))
            {
                retornoErroSerasaApiV14 = new JsonDeserializer().Deserialize<List<RetornoErroSerasaApiV14>>(restResponse);
            }
            else
            {
                // An empty body yields a synthetic entry whose code is the status as an integer in
                // text and whose message is ErrorMessage, e.g. a 401 gives code "401".
                retornoErroSerasaApiV14.Add(new RetornoErroSerasaApiV14());
                retornoErroSerasaApiV14.FirstOrDefault().code = ConvertExtentions.To<int>(restResponse.StatusCode).ToString();
                retornoErroSerasaApiV14.FirstOrDefault().message = restResponse.ErrorMessage;
            }

            return retornoErroSerasaApiV14.FirstOrDefault();
        }
    }
}

/*
 * Queries the Santander statement API for each configured account, converts the returned pages
 * into ExtratoTransacao entries and names the resulting file. Before any request, a bearer token
 * is reused while it is still valid or fetched again through the communicator. The communicator's
 * settings are then switched from the token URI to the registration URI. Each account is read page
 * by page through recursive calls, with counters shared across those calls in instance fields. A
 * 401 reply clears the token and retries a limited number of times, and any other error is turned
 * into an exception that carries the API's messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RestSharp;
using Newtonsoft.Json;
using System.Security.Cryptography.X509Certificates;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Infra.Tipos.TiposDeComunicacao;
using MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis.BancoSantander.ExtratoV10.Retorno;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis.BancoSantander.ExtratoV10
{

    public class RetornoExtratoBancarioOnlineBancoSantanderV1 : BaseExtratoBancarioOnline
    {

        /// <summary>
        /// Written into the path as the bank segment of every statement URI.
        /// </summary>
        private const string CONST_CLIENTE_ID = "90400888000142";
        /// <summary>
        /// Sent as _limit, the page size requested from the API.
        /// </summary>
        private const int CONST_REGISTROS_POR_PAGINA = 50;
        /// <summary>
        /// Agency and account used in place of the configured ones whenever the environment is
        /// Teste.
        /// </summary>
        private const string CONST_CLIENTE_TESTE_AGENCIA = "0001";
        private const string CONST_CLIENTE_TESTE_CONTA = "000010331607";

        /// <summary>
        /// Shared with the recursive paging and retry calls: the retry count, the next _offset
        /// value, and the number of entries already present before the current account started,
        /// used to count only this account's entries.
        /// </summary>
        private int NumeroTentativa;
        private int TotaDePagina;
        private int QuantidadeInicialDaConta;
        /// <summary>
        /// Compared with &lt;= against NumeroTentativa. A 401 increments the counter once during
        /// conversion and again in the retry case, so from 0 the first 401 reaches 2, the second
        /// reaches 4, and the third reaches 5, which fails the check and throws.
        /// </summary>
        private int MaximoTentativa = 3;

        public RetornoExtratoBancarioOnlineBancoSantanderV1() : base()
        {
            this.ComunicadorWebService = new ExtratoBancarioOnlineBancoSantanderComunicadorV1();
            this.ExtratoBancarioOnlineApi = new ExtratoBancarioOnlineBancoSantanderApiV1();
        }

        #region Processar Requisição

        /// <summary>
        /// Only statement queries are handled. A token failure throws with the token message.
        /// </summary>
        protected internal override object ProcessarNoWebService()
        {
            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.ConsultarExtratoBancario:
                    {
                        string msgErroTokenObterTokenSeNecessario = ObterEPreencherTokenSeNecessario();
                        if (!String.IsNullOrEmpty(msgErroTokenObterTokenSeNecessario))
                            throw new Exception(msgErroTokenObterTokenSeNecessario);

                        // Cleared per query, so JsonsRetorno holds only the raw bodies of the
                        // pages read in this run.
                        this.ExtratoBancarioOnline.JsonsRetorno = new List<string>();

                        // Must follow the token step, because fetching a token leaves WsBaseUri
                        // pointing at the token URI; this call sets it back to the registration
                        // URI and passes on the new token.
                        this.PreencherDadosParaComunicacao();
                        this.ConsultarExtrato();
                        return this.ExtratoTransacoes;
                    }
                default:
                    {
                        throw new Exception($"Processo [{ProcessoWebService.GetDescription()}] não implementado para o banco [{ExtratoBancarioOnlineApi.BancoCodigo}]!");
                    }
            }
        }

        private void ConsultarExtrato()
        {
            if (!this.ExtratoBancarioOnline.ContasApi.Any())
                throw new Exception("Nenhum uma conta bancária configurada para a consulta na API");

            // The paging counters are reset for every account, while ExtratoTransacoes keeps
            // accumulating entries across all accounts.
            foreach (ContasApi contaApi in this.ExtratoBancarioOnline.ContasApi)
            {
                this.TotaDePagina = decimal.One.To<int>();
                this.NumeroTentativa = decimal.Zero.To<int>();
                this.QuantidadeInicialDaConta = this.ExtratoTransacoes.Count();
                this.ExecutarConsultaExtrato(contaApi);
            }
        }

        /// <summary>
        /// registroDeslocamento is sent as _offset and carries the page counter, not a record
        /// index: the first call uses 1, and each later page uses TotaDePagina (2, 3, …).
        /// </summary>
        private void ExecutarConsultaExtrato(ContasApi contaApi, int registroDeslocamento = 1)
        {
            string dataInicial = this.ExtratoBancarioOnline.DataInicial.Date.ConverteDataParaString("yyyy-MM-dd").TrimStart('0');
            string dataFinal = this.ExtratoBancarioOnline.DataFinal.Date.ConverteDataParaString("yyyy-MM-dd").TrimStart('0');
            string agencia = ObterAgencia(contaApi);
            string conta = ObterConta(contaApi);
            // With DataInicial and DataFinal set to the same day, the query asks for entries with
            // initialDate equal to finalDate, both in yyyy-MM-dd format.
            string uri = $"/banks/{CONST_CLIENTE_ID}/statements/{agencia}.{conta}?_offset={registroDeslocamento}&_limit={CONST_REGISTROS_POR_PAGINA}&initialDate={dataInicial}&finalDate={dataFinal}";

            object retorno = ComunicadorWebService.ExecutarRequisicao(Method.GET, null, uri);
            PreencherDadosDaRespostaConsulta(retorno, contaApi, registroDeslocamento);
        }

        /// <summary>
        /// Outside Teste, symbols are removed, then leading zeros, then the value is left-padded to
        /// 12 digits; for example, "00123456" becomes "123456" and then "000000123456".
        /// </summary>
        private string ObterConta(ContasApi contaApi)
        {
            return ExtratoBancarioOnline.TipoDeAmbiente == EnumTipoAmbienteProcessoApi.Teste
                ? CONST_CLIENTE_TESTE_CONTA
                : contaApi.Conta.RemovaSimbolos().TrimStart('0').PadLeft(12, '0');
        }

        /// <summary>
        /// Only the part before any '-' is kept and normalised to four digits; for example,
        /// "0123-4" becomes "0123", then "123", then "0123".
        /// </summary>
        private string ObterAgencia(ContasApi contaApi)
        {
            return ExtratoBancarioOnline.TipoDeAmbiente == EnumTipoAmbienteProcessoApi.Teste
                ? CONST_CLIENTE_TESTE_AGENCIA
                : contaApi.Agencia.Split('-')[0].TrimStart('0').PadLeft(4, '0');
        }

        private void PreencherDadosDaRespostaConsulta(object retorno, ContasApi contaApi, int registroDeslocamento)
        {
            object respostaRetorno = ConverteRetornoEmResposta(retorno);
            switch (respostaRetorno)
            {
                // A success reply whose _content is null matches no case, so that page is ignored
                // without an error and no further pages are requested.
                case RetornoSucessoBancoSantanderExtratoV1 sucesso when sucesso._content != null:
                    {
                        sucesso?._content?.ForEach((Content extrato) =>
                        {
                            string strDataLancamento = extrato?.transactionDate;
                            // An entry without a date is booked on today's date; otherwise the
                            // text must match dd/MM/yyyy.
                            DateTime dataLancamento = string.IsNullOrEmpty(strDataLancamento) ? DateTime.Today : strDataLancamento.ConverteStringParaData("dd/MM/yyyy");

                            ExtratoTransacao transacao = new ExtratoTransacao()
                            {
                                Banco = this.ExtratoBancarioOnline.BancoCodigo,
                                Agencia = contaApi.Agencia,
                                Conta = contaApi.Conta,
                                DataLancamento = dataLancamento,
                                DataContabil = dataLancamento,
                                ValorLancamento = extrato.amount,
                                Historico = extrato.transactionName,
                                ComplementoDocumento = extrato.historicComplement,
                                Ocorrencia = extrato.historicComplement,
                                TipoLancamento = ObterTipoLancamento(extrato.creditDebitType),
                                TipoOcorrencia = ObterTipoLancamento(extrato.creditDebitType).ToString(),
                                Inscricao = contaApi.CpfCnpjDaFilial.RemovaSimbolos().NoSpaces(),
                            };

                            this.ExtratoTransacoes.Add(transacao);

                        });
                        // The next page is requested while the entries read for this account are
                        // below totalRecords. Each page is a recursive call, so deep paging grows the
                        // call stack.
                        this.TotaDePagina++;
                        if (this.ExtratoTransacoes.Count() - this.QuantidadeInicialDaConta < sucesso._pageable.totalRecords)
                            this.ExecutarConsultaExtrato(contaApi, this.TotaDePagina);

                        // Runs once for every page read, innermost page first; the name is always
                        // built from the first configured account, so repeated runs produce the
                        // same result.
                        this.PreencherNomeEDataDoArquivo();
                        break;
                    }
                // Clearing ValidadeToken forces ObterEPreencherTokenSeNecessario to fetch a new
                // token instead of reusing the rejected one.
                case ErroResponseBancoSantanderExtratoApiV1 erro when erro.ErroToken && NumeroTentativa <= MaximoTentativa:
                    {
                        NumeroTentativa++;
                        this.ExtratoBancarioOnline.ValidadeToken = DateTime.MinValue;
                        string msgErroTokenObterTokenSeNecessario = ObterEPreencherTokenSeNecessario();
                        if (!string.IsNullOrEmpty(msgErroTokenObterTokenSeNecessario))
                            throw new Exception(msgErroTokenObterTokenSeNecessario);

                        // Resets the URI and token on the communicator after the token call, then
                        // repeats the same page with the same offset.
                        this.PreencherDadosParaComunicacao();
                        this.ExecutarConsultaExtrato(contaApi, registroDeslocamento);
                        break;
                    }
                // Reached for 500 replies, for other error statuses, and for a 401 once the retry
                // limit is passed; the exception text joins the code, message and details, then
                // lists each field error.
                case ErroResponseBancoSantanderExtratoApiV1 erro:
                    {
                        string ms01 = $"{erro._errorCode} - {erro._message} {erro._details}".Trim();
                        string ms02 = erro._errors?.Any() != true ? ms01 : $"{ms01} - [{string.Join(", ", erro._errors.Select(e => $"{e._code} - {e._field} mensagem: {e._message}"))}]";

                        throw new Exception(ms02);
                    }
            }
        }

        /// <summary>
        /// The match is exact and case-sensitive: only "DEBITO" is a debit, any other non-empty
        /// value counts as a credit, and an empty or null value maps to NaoInformado.
        /// </summary>
        int ObterTipoLancamento(string extratoIndicadorTipoLancamento)
        {
            if (string.IsNullOrEmpty(extratoIndicadorTipoLancamento))
                return ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>();

            return extratoIndicadorTipoLancamento.Equals("DEBITO")
                ? ExtratoTipoDebitoCreditoEnum.Debito.To<int>()
                : ExtratoTipoDebitoCreditoEnum.Credito.To<int>();
        }

        /// <summary>
        /// Fills the {BancoCodigo}, {Layout}, {DataOperacao}, {Agencia} and {Conta} placeholders of
        /// the API's template; the operation date is DataInicial formatted as yyyyMMdd.
        /// </summary>
        private void PreencherNomeEDataDoArquivo()
        {
            string nomeArquivo = ExtratoBancarioOnlineApi.TemplateNomeArquivo
                                                         .Replace("{BancoCodigo}", ExtratoBancarioOnlineApi.BancoCodigo);

            nomeArquivo = nomeArquivo.Replace("{Layout}", ExtratoBancarioOnlineApi.CodigoApi);
            nomeArquivo = nomeArquivo.Replace("{DataOperacao}", this.ExtratoBancarioOnline.DataInicial.ToString("yyyyMMdd"));

            var contaApi = this.ExtratoBancarioOnline.ContasApi.FirstOrDefault();
            nomeArquivo = nomeArquivo.Replace("{Agencia}", contaApi?.Agencia ?? string.Empty);
            nomeArquivo = nomeArquivo.Replace("{Conta}", contaApi?.Conta ?? string.Empty);

            this.ExtratoBancarioOnline.PreencherNomeDoArquivo(nomeArquivo);
            this.ExtratoBancarioOnline.PreecherDataDoArquivo(this.ExtratoBancarioOnline.DataInicial);
        }

        /// <summary>
        /// The communicator's reply is cast to IRestResponse, so ExecutarRequisicao must return
        /// one. The HTTP status then decides whether the result is a success page or an error
        /// object.
        /// </summary>
        private object ConverteRetornoEmResposta(object retorno)
        {
            var restResponse = (IRestResponse)retorno;
            switch ((int)restResponse.StatusCode)
            {
                case 200:
                case 201:
                    {
                        // The body may arrive as a quoted JSON string: surrounding quotes are
                        // stripped, the two-character "\n" sequences are removed, and then every
                        // backslash is removed before deserializing.
                        string jsonRetono = restResponse.Content.TrimStart('\"').TrimEnd('\"').Replace("\\n", "").Replace("\\", "");
                        var retornoSucesso = JsonConvert.DeserializeObject<RetornoSucessoBancoSantanderExtratoV1>(jsonRetono);
                        // The cleaned body is stored only for 200 and 201 replies.
                        ExtratoBancarioOnline.JsonsRetorno.Add(jsonRetono);
                        return retornoSucesso;
                    }
                // A 401 is marked as a token error so that PreencherDadosDaRespostaConsulta can
                // renew the token and retry.
                case 401:
                    {
                        var retornoErro = new ErroResponseBancoSantanderExtratoApiV1();
                        retornoErro._errorCode = restResponse.StatusCode.To<int>().ToString();
                        retornoErro._message = restResponse.ErrorMessage ?? restResponse.Content;
                        NumeroTentativa++;
                        retornoErro.ErroToken = true;
                        return retornoErro;
                    }
                case 500:
                    {
                        var retornoErro = new ErroResponseBancoSantanderExtratoApiV1()
                        {
                            _errorCode = restResponse.StatusCode.To<int>().ToString(),
                            _message = restResponse.ErrorMessage ?? restResponse.Content
                        };
                        return retornoErro;
                    }
                // Any other status is parsed by ConverterRespostaErro, which handles both JSON and
                // non-JSON bodies.
                default:
                    {
                        var retornoErro = ConverterRespostaErro(restResponse);
                        if (retornoErro == null)
                            retornoErro._errorCode = restResponse.StatusCode.To<int>().ToString();
                        return retornoErro;
                    }
            }
        }
        #endregion Processar Requisição

        #region Propriedades para o Comunicador

        /// <summary>
        /// Copies the connection data from ExtratoBancarioOnline to the communicator, including the
        /// current token, and points it at the registration URI.
        /// </summary>
        private void PreencherDadosParaComunicacao()
        {
            this.ComunicadorWebService.WsBaseUri = this.ExtratoBancarioOnline.WsUriRegistro;
            this.ComunicadorWebService.ChaveAutenticacao1 = this.ExtratoBancarioOnline.ChaveAutenticacao1;
            this.ComunicadorWebService.ChaveAutenticacao2 = this.ExtratoBancarioOnline.ChaveAutenticacao2;
            this.ComunicadorWebService.ChaveAutenticacao3 = this.ExtratoBancarioOnline.ChaveAutenticacao3;
            this.ComunicadorWebService.TipoDeAmbiente = this.ExtratoBancarioOnline.TipoDeAmbiente;
            this.ComunicadorWebService.Token = this.ExtratoBancarioOnline.Token;
            this.ComunicadorWebService.ParametrosApi = this.ExtratoBancarioOnline.ParametrosApi;
            this.ComunicadorWebService.Certificado = (X509Certificate2)this.ExtratoBancarioOnline.Certificado;
        }
        #endregion Propriedades para o Comunicador

        #region Testar Comunicacao
        /// <summary>
        /// Clears the token and its expiry so that the test always performs a real token request,
        /// then reports either the new token or the error text.
        /// </summary>
        protected override object TestarComunicacaoComunicacao()
        {
            this.ExtratoBancarioOnline.Token = string.Empty;
            this.ExtratoBancarioOnline.ValidadeToken = DateTime.MinValue;
            string msgErro = ObterEPreencherTokenSeNecessario();
            return string.IsNullOrEmpty(msgErro) ? $"Teste de comunicação realizado com sucesso! Token Gerado:[{this.ExtratoBancarioOnline.Token}]" : $"Erro: [{msgErro}]";
        }
        #endregion Testar Comunicacao

        #region Token
        /// <summary>
        /// Returns null when a usable token is present or was obtained. Otherwise it returns the
        /// text of whatever the communicator's ObterToken produced instead of a token.
        /// </summary>
        private string ObterEPreencherTokenSeNecessario()
        {
            // A token is reused only if it is non-empty and its expiry is still in the future.
            if (!string.IsNullOrEmpty(this.ExtratoBancarioOnline.Token) && this.ExtratoBancarioOnline.ValidadeToken > DateTime.Now)
                return null;

            // This switches the shared communicator to the token URI, so callers must run
            // PreencherDadosParaComunicacao before the next statement request.
            this.ComunicadorWebService.WsBaseUri = this.ExtratoBancarioOnline.WsUriToken;
            this.ComunicadorWebService.ChaveAutenticacao1 = this.ExtratoBancarioOnline.ChaveAutenticacao1;
            this.ComunicadorWebService.ChaveAutenticacao2 = this.ExtratoBancarioOnline.ChaveAutenticacao2;
            this.ComunicadorWebService.Certificado = (X509Certificate2)this.ExtratoBancarioOnline.Certificado;

            var objRetorno = this.ComunicadorWebService.ObterToken();
            var jsonDeserializeType = objRetorno.GetType();
            if (jsonDeserializeType != typeof(TokenBancoSantanderExtratoV1))
            {
                return objRetorno.ToString();
            }
            else
            {
                TokenBancoSantanderExtratoV1 token = (TokenBancoSantanderExtratoV1)objRetorno;
                this.ExtratoBancarioOnline.Token = token.access_token;
                // The expiry is the local time of receipt plus expires_in seconds; for example,
                // 3600 gives one hour from now.
                this.ExtratoBancarioOnline.ValidadeToken = DateTime.Now.AddSeconds(token.expires_in);
                return null;
            }
        }
        #endregion Token

        /// <summary>
        /// Returns the shared ExtratoBancarioOnline unchanged and ignores the web service reply.
        /// </summary>
        protected override IExtratoBancarioOnline ConverterRespostaRegistro(object respostaDoWebService)
        {
            return this.ExtratoBancarioOnline;
        }

        protected internal override object Credenciamento()
        {
            throw new Exception("API não possuir credecimento!");
        }

        /// <summary>
        /// A body containing '{' is deserialized as the API error shape. Otherwise a code and
        /// message are built from the status, using the body text, ErrorMessage or
        /// StatusDescription in that order of preference.
        /// </summary>
        internal static ErroResponseBancoSantanderExtratoApiV1 ConverterRespostaErro(IRestResponse restResponse)
        {
            string jsonRetorno = restResponse.Content.TrimStart('\"').TrimEnd('\"').Replace("\\", "");
            var retornoErro = new ErroResponseBancoSantanderExtratoApiV1();
            if (!string.IsNullOrEmpty(jsonRetorno) && jsonRetorno.Contains("{"))
            {
                retornoErro = JsonConvert.DeserializeObject<ErroResponseBancoSantanderExtratoApiV1>(jsonRetorno);
            }
            else
            {
                retornoErro._errorCode = restResponse.StatusCode.To<int>().ToString();
                retornoErro._message = string.IsNullOrEmpty(jsonRetorno)
                    ? restResponse.ErrorMessage ?? restResponse.StatusDescription
                    : jsonRetorno;
            }
            return retornoErro;
        }

    }

    /// <summary>
    /// OAuth-style token reply; access_token becomes the bearer token, and expires_in is read as
    /// seconds.
    /// </summary>
    public class TokenBancoSantanderExtratoV1
    {
        public string access_token { get; set; }
        public string token_type { get; set; }
        public int expires_in { get; set; }
    }

}

/*
 * Queries statement entries for each configured account through a REST API and turns them into
 * ExtratoTransacao records. ProcessarNoWebService first obtains a token, then copies the
 * connection settings onto the communicator and walks the accounts. Each account is queried once
 * without a page number, then page by page while the response names a next page; ExecutarConsulta
 * and PreencherDadosDaRespostaConsulta call each other to do this. Responses are sorted by HTTP
 * status into a success DTO, whose cleaned JSON is kept in JsonsRetorno, or an error DTO that is
 * raised as an exception. The page to request lives in the field _nrPaginaSolicitacao.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis.BeldeLor.ExtratoV20.Retorno;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using Newtonsoft.Json;
using RestSharp;
using ExtensoesDeString = MeldeVel.Infra.Tipos.Extensoes.ExtensoesDeString;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis.BeldeLor.ExtratoV20
{
    public class RetornoExtratoBancarioOnlineBeldeLorV2 : BaseExtratoBancarioOnline
    {
        #region variáveis

        /// <summary>
        /// Fallback value for gw-dev-app-key, used when ChaveAutenticacao3 is empty and chosen by
        /// whether the environment is Teste.
        /// </summary>
        private string AplicacaoId => ExtratoBancarioOnline.TipoDeAmbiente == EnumTipoAmbienteProcessoApi.Teste
            ? "<GW_DEV_APP_KEY_TESTE>"
            : "<GW_DEV_APP_KEY_PRODUCAO>";
        /// <summary>
        /// Each successful page overwrites this, and a next page of 0 sets it to empty. A value
        /// left from an earlier account is never sent, because each account's first request omits
        /// the page number.
        /// </summary>
        private string _nrPaginaSolicitacao = "1";

        #endregion

        #region Construtor
        public RetornoExtratoBancarioOnlineBeldeLorV2()
        {
            // Both collaborators start empty; ObterEPreencherTokenSeNecessario and
            // PreencherDadosParaComunicacao must fill the communicator before any request.
            ComunicadorWebService = new ExtratoBancarioOnlineBeldeLorComunicadorV2();
            ExtratoBancarioOnlineApi = new ExtratoBancarioOnlineBeldeLorApiV2();
        }
        #endregion

        #region ProcessarNoWebService

        protected internal override object ProcessarNoWebService()
        {
            string msgErroToken;
            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.ConsultarExtratoBancario:
                    // Must run before PreencherDadosParaComunicacao: it points WsBaseUri at the
                    // token URI, and the later call switches it to the query URI. Reversed,
                    // queries would go to the token address.
                    msgErroToken = ObterEPreencherTokenSeNecessario();
                    // When the token fails, an error with the token message is raised without
                    // querying.
                    if (!string.IsNullOrEmpty(msgErroToken))
                        throw new Exception(msgErroToken);
                    // Reset here because ConverteRetornoEmResposta appends one body per successful
                    // page of every account.
                    ExtratoBancarioOnline.JsonsRetorno = new List<string>();
                    PreencherDadosParaComunicacao();
                    ConsultarExtrato();
                    // Holds the entries of every page of every account, in query order.
                    return ExtratoTransacoes;
                default:
                    throw new Exception("Processo [" + ProcessoWebService.GetDescription() + "] não implementado para o banco [" + ExtratoBancarioOnlineApi.BancoCodigo + "]!");
            }
        }

        private void ConsultarExtrato()
        {
            // An empty account list fails before any HTTP call is made.
            if (!ExtratoBancarioOnline.ContasApi.Any())
                throw new Exception("Nenhum uma conta bancária configurada para a consulta na API");

            // An error response on any account throws, and the accounts after it are not queried.
            foreach (var contasApi in ExtratoBancarioOnline.ContasApi)
            {
              ExecutarConsulta(contasApi, false);
            }
        }

        private void ExecutarConsulta(ContasApi contaApi, bool requisicaoComPaginacao = false)
        {
            
            // After formatting as ddMMyyyy, the leading zero is trimmed, so a day before the 10th
            // gives seven digits. A null from ConverteDataParaString becomes an empty query value.
            var dataInicial = ExtratoBancarioOnline.DataInicial.Date.ConverteDataParaString("ddMMyyyy")?.TrimStart('0');
            var dataFinal = ExtratoBancarioOnline.DataFinal.Date.ConverteDataParaString("ddMMyyyy")?.TrimStart('0');
            var agencia = ObterAgenciaContaFormatada(contaApi.Agencia, false);
            var conta = ObterAgenciaContaFormatada(contaApi.Conta, true);
            // Only the paginated form sends numeroPaginaSolicitacao. The path is appended to
            // WsBaseUri by the communicator.
            var url = requisicaoComPaginacao
                ? $"/conta-corrente/agencia/{agencia}/conta/{conta}?gw-dev-app-key={ObterChaveAplicacao()}&numeroPaginaSolicitacao={_nrPaginaSolicitacao}&dataInicioSolicitacao={dataInicial}&dataFimSolicitacao={dataFinal}"
                : $"/conta-corrente/agencia/{agencia}/conta/{conta}?gw-dev-app-key={ObterChaveAplicacao()}&dataInicioSolicitacao={dataInicial}&dataFimSolicitacao={dataFinal}";

            // No body, since this is a GET. The result is later cast to IRestResponse, so a
            // simulated answer must be one as well.
            var response =
                ComunicadorWebService.ExecutarRequisicao(Method.GET, null, url);

            // Continues the paging: when another page is named, the callee calls back here, so
            // recursion depth grows by one per page of the account.
            PreencherDadosDaRespostaConsulta(response, contaApi);
        }

        private string ObterChaveAplicacao()
        {
            return !string.IsNullOrEmpty(ComunicadorWebService.ChaveAutenticacao3) ? ComunicadorWebService.ChaveAutenticacao3 : AplicacaoId;
        }

        private string ObterAgenciaContaFormatada(string valor, bool ehConta)
        {
            // In the Teste environment these fixed values replace every account's agency and
            // account number, whatever is configured.
            const string agenciaTeste = "1505";
            const string contaTeste = "1348";

            var conta = ehConta ? contaTeste : agenciaTeste;
            // Outside Teste, the part after '-' is dropped and leading zeros are trimmed: "0123-4"
            // becomes "123", and a value without '-' only loses its leading zeros.
            return ExtratoBancarioOnline.TipoDeAmbiente == EnumTipoAmbienteProcessoApi.Teste ? conta : valor.Split('-')[0].TrimStart('0');
        }

        private void PreencherDadosDaRespostaConsulta(object retorno, ContasApi contaApi)
        {
            var retornoResposta = ConverteRetornoEmResposta(retorno);

            switch (retornoResposta)
            {
                case RetornoSucessoBeldeLorExtratoV2 retornoSucesso:
                    // A next page of 3 gives "3", so page 3 is requested next. A next page of 0
                    // gives "0", which TrimStart turns into "", ending the loop below.
                    _nrPaginaSolicitacao = retornoSucesso.numeroPaginaProximo.ToString();
                    _nrPaginaSolicitacao = _nrPaginaSolicitacao.TrimStart('0');
                    retornoSucesso.listaLancamento.ForEach(extrato =>
                    {
                        var tran = new ExtratoTransacao
                        {
                            Banco = ExtratoBancarioOnline.BancoCodigo,
                            Agencia = contaApi.Agencia,
                            Conta = contaApi.Conta,
                            DataLancamento = extrato.dataLancamento.PadLeft(8, '0').ConverteStringParaData("ddMMyyyy"),
                            Documento = extrato.numeroDocumento.MaxLength(50),
                            ValorLancamento = extrato.valorLancamento,
                            Historico = ObterDescricaoDoHistorico(extrato),
                            Ocorrencia = ObterDescricaoDoHistorico(extrato),
                            TipoLancamento = ObterTipoLancamento(extrato),
                            TipoOcorrencia = extrato.codigoHistorico,
                            Inscricao = ExtensoesDeString.RemovaSimbolos(contaApi.CpfCnpjDaFilial).NoSpaces(),
                            TipoOperacaoVemDoArquivo = true,
                            TextoInformacaoComplementar = extrato.textoInformacaoComplementar,
                            
                        };
                        // The accounting date copies the entry date; dataMovimento is not read.
                        tran.DataContabil = tran.DataLancamento;
                        ExtratoTransacoes.Add(tran);
                    });
                    // Runs after every successful page, rebuilding the same name and date each
                    // time.
                    PreencherNomeEDataDoArquivo();
                    break;
                case RetornoErroBeldeLorExtratoV2 retornoErro:
                    // Only the first error is reported, as "codigo - mensagem". With a null or
                    // empty list, the message is just " - ".
                    var codigoErro = retornoErro.erros?.FirstOrDefault()?.codigo + " - " + retornoErro.erros?.FirstOrDefault()?.mensagem;
                    throw new Exception(codigoErro);
            }

            // An error response has already thrown, so this is reached only after a successful
            // page; an empty page number stops the recursion.
            if (!string.IsNullOrEmpty(_nrPaginaSolicitacao))
                ExecutarConsulta(contaApi, true);
        }

        private static string ObterDescricaoDoHistorico(ListaLancamento extrato)
        {
            // A blank or whitespace-only sub-history counts as missing.
            return !string.IsNullOrWhiteSpace(extrato.textoDescricaoSubHistorico) ? extrato.textoDescricaoSubHistorico : extrato.textoDescricaoHistorico;
        }

        private int ObterTipoLancamento(ListaLancamento extrato)
        {
            // Returns NaoInformado when the type indicator is "2", the sign is empty, or
            // codigoHistorico is "0" or "999". Otherwise "D" gives Debito, and any other sign,
            // including lowercase "d", gives Credito.
            var temTextoDescricaoHistorico = extrato.indicadorTipoLancamento == "2";
            var extratoAgrupado = "0";
            var totalizadorIntervalo = "999";

            if (string.IsNullOrEmpty(extrato.indicadorSinalLancamento) || temTextoDescricaoHistorico ||
                extrato.codigoHistorico == extratoAgrupado || extrato.codigoHistorico == totalizadorIntervalo)
                return ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>();
            return extrato.indicadorSinalLancamento.Equals("D") ? ExtratoTipoDebitoCreditoEnum.Debito.To<int>() : ExtratoTipoDebitoCreditoEnum.Credito.To<int>();
        }

        private void PreencherNomeEDataDoArquivo()
        {
            var nomeDoArquivo = ExtratoBancarioOnlineApi.TemplateNomeArquivo
                .Replace("{BancoCodigo}", ExtratoBancarioOnlineApi.BancoCodigo);

            nomeDoArquivo = nomeDoArquivo.Replace("{Layout}", ExtratoBancarioOnlineApi.CodigoApi);
            nomeDoArquivo = nomeDoArquivo.Replace("{DataOperacao}", ExtratoBancarioOnline.DataInicial.ToString("yyyyMMdd"));

            // Agency and account always come from the first configured account, even while another
            // account's page is being processed.
            var contaEncontrada = ExtratoBancarioOnline.ContasApi.FirstOrDefault();
            nomeDoArquivo = nomeDoArquivo.Replace("{Agencia}", contaEncontrada?.Agencia  ?? string.Empty);
            nomeDoArquivo = nomeDoArquivo.Replace("{Conta}", contaEncontrada?.Conta ?? string.Empty);

            ExtratoBancarioOnline.PreencherNomeDoArquivo(nomeDoArquivo);
            ExtratoBancarioOnline.PreecherDataDoArquivo(ExtratoBancarioOnline.DataInicial);
        }

        private object ConverteRetornoEmResposta(object retorno)
        {
            // Throws InvalidCastException if the communicator returned anything but an
            // IRestResponse.
            var response = (IRestResponse)retorno;
            switch (response.StatusCode)
            {
                case System.Net.HttpStatusCode.OK:
                case System.Net.HttpStatusCode.Created:
                    // Strips the surrounding quotes and every backslash, so a body delivered as a
                    // JSON-encoded string deserializes as an object.
                    var conteudoDaRequisicao = response.Content.TrimStart('"').TrimEnd('"').Replace(@"\", "");
                    var retornoSucesso = JsonConvert.DeserializeObject<RetornoSucessoBeldeLorExtratoV2>(conteudoDaRequisicao);
                    // The cleaned text is stored, not the raw response body.
                    ExtratoBancarioOnline.JsonsRetorno.Add(conteudoDaRequisicao);
                    return retornoSucesso;
                // Error bodies from these statuses are parsed, then given a fallback entry if they
                // carry no erros.
                case System.Net.HttpStatusCode.BadRequest:
                case System.Net.HttpStatusCode.Unauthorized:
                case System.Net.HttpStatusCode.Forbidden:
                    var retornoErro400 = ConverterRespostaDeErro(response);
                    PreencherErroSeNecessario(retornoErro400, response);
                    return retornoErro400;
                // A 500 is not parsed: its code is the number (e.g. "500"), and its message is
                // ErrorMessage or else the raw Content.
                case System.Net.HttpStatusCode.InternalServerError:
                    var retornoErro500 = new RetornoErroBeldeLorExtratoV2()
                    {
                        erros = new List<ErroV2>()
                        {
                            new ErroV2(){ codigo = ((int)response.StatusCode).ToString() , mensagem = response.ErrorMessage ?? response.Content}
                        }
                    };
                    return retornoErro500;
            }

            // Statuses not listed above, such as 404, take the same path as 400.
            var retornoErro00 = ConverterRespostaDeErro(response);
            PreencherErroSeNecessario(retornoErro00, response);
            return retornoErro00;
        }

        private void PreencherErroSeNecessario(RetornoErroBeldeLorExtratoV2 retornoErro, IRestResponse resposta)
        {
            // Errors already listed in the body are kept unchanged.
            if (retornoErro.erros != null && retornoErro.erros.Any())
                return;

            retornoErro.erros = new List<ErroV2>()
            {
                new ErroV2()
                {
                    // The code is "statusCode - error" when either authentication-style field is
                    // present, otherwise the status name such as "Forbidden". The message prefers
                    // the body's message over the transport ErrorMessage.
                    codigo =  !string.IsNullOrEmpty(retornoErro.statusCode) || !string.IsNullOrEmpty(retornoErro.error) ? $"{retornoErro.statusCode} - {retornoErro.error}"  : resposta.StatusCode.ToString(),
                    mensagem = !string.IsNullOrEmpty(retornoErro.message) ? retornoErro.message :  resposta.ErrorMessage
                }
            };
        }

        private void PreencherDadosParaComunicacao()
        {
            // Replaces the token URI left by ObterEPreencherTokenSeNecessario with the query URI.
            ComunicadorWebService.WsBaseUri = ExtratoBancarioOnline.WsUriRegistro;
            ComunicadorWebService.ChaveAutenticacao1 = ExtratoBancarioOnline.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = ExtratoBancarioOnline.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = ExtratoBancarioOnline.ChaveAutenticacao3;
            ComunicadorWebService.TipoDeAmbiente = ExtratoBancarioOnline.TipoDeAmbiente;
            ComunicadorWebService.Token = ExtratoBancarioOnline.Token;
            ComunicadorWebService.ParametrosApi = ExtratoBancarioOnline.ParametrosApi;
            // Throws InvalidCastException if the stored certificate is not an X509Certificate2.
            ComunicadorWebService.Certificado = (X509Certificate2)ExtratoBancarioOnline.Certificado;
        }

        #endregion

        #region TestarComunicacao

        protected override object TestarComunicacaoComunicacao()
        {
            // Cleared first so a failed request leaves no stale token and a success shows the
            // freshly issued one.
            ExtratoBancarioOnline.Token = string.Empty;
            ExtratoBancarioOnline.ValidadeToken = DateTime.MinValue;
            var msgErroToken = ObterEPreencherTokenSeNecessario();
            return string.IsNullOrEmpty(msgErroToken) ? "Teste de comunicação realizado com sucesso! Token Gerado:[" + ExtratoBancarioOnline.Token + "]" : "Erro: [" + msgErroToken + "]";
        }

        #endregion

        #region Métodos auxiliares

        private string ObterEPreencherTokenSeNecessario()
        {
            // In the Simulacao environment no token is requested; queries then carry whatever
            // Token is already stored. Otherwise a new token is requested on every call.
            if (ExtratoBancarioOnline.TipoDeAmbiente == EnumTipoAmbienteProcessoApi.Simulacao) return null;

            ComunicadorWebService.WsBaseUri = ExtratoBancarioOnline.WsUriToken;
            ComunicadorWebService.ChaveAutenticacao1 = ExtratoBancarioOnline.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = ExtratoBancarioOnline.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = ExtratoBancarioOnline.ChaveAutenticacao3;
            // Throws if the communicator's Simulacao is set.
            var resposta = ComunicadorWebService.ObterToken();

            // Any result other than the token type is read as the error DTO, and its text becomes
            // the returned message.
            if (resposta.GetType() != typeof(TokenBeldeLorExtrato))
            {
                var erroToken = (ErroTokenBeldeLorExtratoApi)resposta;
                var msgErroToken = erroToken.error + " - " + erroToken.error_description;
                return msgErroToken;
            }
            var token = (TokenBeldeLorExtrato)resposta;
            // Stored as "token_type access_token", the exact form the communicator sends in
            // Authorization.
            ExtratoBancarioOnline.Token = token.token_type + " " + token.access_token;
            // For example, an expires_in of 3600 gives one hour from the current local time.
            ExtratoBancarioOnline.ValidadeToken = DateTime.Now.AddSeconds(token.expires_in);
            return null;
        }

        internal static RetornoErroBeldeLorExtratoV2 ConverterRespostaDeErro(IRestResponse restResponse)
        {
            // Literal backslash-n pairs are removed before single backslashes; in the other order,
            // stray 'n' characters would remain in the JSON.
            var conteudo = restResponse.Content.TrimStart('"').TrimEnd('"').Replace(@"\n", "").Replace(@"\", "");
            var retornoErro = new RetornoErroBeldeLorExtratoV2();

            // A non-empty body is deserialized, and the object built above is discarded. An empty
            // body yields one error holding the numeric status, e.g. "404", and ErrorMessage.
            if (!string.IsNullOrEmpty(conteudo))
                return JsonConvert.DeserializeObject<RetornoErroBeldeLorExtratoV2>(conteudo);

            retornoErro.erros.Add(new ErroV2() { codigo = ((int)restResponse.StatusCode).ToString(), mensagem = restResponse.ErrorMessage });
            return retornoErro;
        }

        #endregion

        #region ConverteRespostaRegistro

        protected override IExtratoBancarioOnline ConverterRespostaRegistro(object respostaDoWebService)
        {
            // Returns the object already filled while querying; the response argument is not read.
            return ExtratoBancarioOnline;
        }

        #endregion

        protected internal override object Credenciamento()
        {
            // This API has no accreditation step, so every call throws.
            throw new Exception("API não possuir credecimento!");
        }
    }
}

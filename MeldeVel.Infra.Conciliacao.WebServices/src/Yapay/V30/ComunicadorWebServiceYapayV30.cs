/*
 * Sends REST calls to the Yapay API, using endpoint settings the caller fills into the public
 * properties before each call. ObtenhaResposta issues a GET that sends WsParams as request
 * parameters and WsHeaders as headers, and hands back the raw RestSharp response. ObterToken POSTs
 * WsParams as a JSON body without reading WsHeaders, then turns the reply into either an
 * AutorizacaoCredenciamentoApi or an error text. The properties are shared mutable state, so an
 * instance should be configured and used for one call at a time.
 */
using System.Collections.Generic;
using System.Net;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Tipos.Formatadoess;
using RestSharp;
using SimpleJson;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.Yapay.V30
{
    public class ComunicadorWebServiceYapayV30 : IComunicadorWebService
    {
        /// <summary>
        /// Converter that ObterToken uses to turn the response content into an AuthorizationYapay
        /// object.
        /// </summary>
        private readonly IConversor _conversor;

        public ComunicadorWebServiceYapayV30(IConversor conversor)
        {
            _conversor = conversor;
            // Both dictionaries start empty rather than null, so the loops that read them simply
            // add nothing when the caller sets no headers or parameters.
            WsHeaders = new Dictionary<string, string>();
            WsParams = new Dictionary<string, object>();
        }

        #region Propriedades

        public string WsBaseUri { get; set; }
        public string WsApi { get; set; }
        public DataFormat WsFormat { get; set; }
        public Dictionary<string, string> WsHeaders { get; set; }
        public Dictionary<string, object> WsParams { get; set; }

        #endregion

        #region Métodos

        public object ObtenhaResposta()
        {
            // Returns the response without checking it, so callers must inspect its status and
            // content themselves; no error text is produced on this path.
            return ExecutarRequisicao();
        }

        /// <summary>
        /// usado para executar os webservices que manda o parametro de {code} via URL.
        /// Api integração http://sandbox.intermediador.yapay.com.br/api-docs/index.html#api-Sales-CaptureByCode
        /// </summary>
        private object ExecutarRequisicao()
        {
            var restClient = new RestClient(WsBaseUri);
            var restMethod = new RestRequest(WsApi, Method.GET);

            foreach (var wsParam in WsParams)
            {
                // On a GET request, RestSharp sends these parameters in the query string.
                restMethod.AddParameter(wsParam.Key, wsParam.Value);
            }

            foreach (var wsHeader in WsHeaders)
            {
                restMethod.AddHeader(wsHeader.Key, wsHeader.Value);
            }

            restMethod.RequestFormat = WsFormat;
            var resposta = restClient.Execute(restMethod);

            return resposta;
        }

        /// <summary>
        /// usado para webservice do tipo Autenticação via API e envia parametro para Yapay via body.
        /// Api integração http://sandbox.intermediador.yapay.com.br/api-docs/index.html#api-Transaction-CreateToken
        /// </summary>
        public object ObterToken(object obj = null)
        {
            var restClient = new RestClient(WsBaseUri);
            var restMethod = new RestRequest(WsApi, Method.POST);

            var restRequest = new JsonObject();

            foreach (var wsParam in WsParams)
            {
                // Each parameter becomes a top-level JSON property of the body; for example, a key
                // "code" becomes the property "code" with that value.
                restRequest.Add(wsParam.Key, wsParam.Value);
            }

            restMethod.AddJsonBody(restRequest);

            restMethod.RequestFormat = WsFormat;
            var resposta = restClient.Execute(restMethod);

            // The result type depends on the status: 200 yields an AutorizacaoCredenciamentoApi
            // and every other status yields a string, so callers must check which one they
            // received.
            switch (resposta.StatusCode)
            {
                case HttpStatusCode.OK:
                    return ObterAutorizacaoApi(_conversor.ConverteXmlParaObjeto<AuthorizationYapay>(resposta.Content));
                case HttpStatusCode.BadRequest:
                    return "Erro nos dados informados para API";
                case HttpStatusCode.NotFound:
                    return "Erro no formato da URL ou no metodo enviado";
                case HttpStatusCode.InternalServerError:
                    return "Ocorreu um erro interno na API, por favor nos informe";
                case HttpStatusCode.ServiceUnavailable:
                    return "Um dos sistemas da Yapay falhou, por favor nos informe";
                case HttpStatusCode.GatewayTimeout:
                    return "Ocorreu um timeout e não foi possivel concluir o trabalho, tente novamente";
                default:
                    // Unlisted statuses fall back to the enum name followed by the reason phrase
                    // the server sent. For example, a 401 starts with "Unauthorized - ".
                    return $"{resposta.StatusCode} - {resposta.StatusDescription}";
            }
        }

        private object ObterAutorizacaoApi(AuthorizationYapay authorization)
        {
            var errors = authorization.ErrorResponse?.GeneralErrors?.GeneralError;

            // Missing response data leaves the token and expiry fields null rather than stopping
            // the mapping.
            var data = authorization?.DataResponse?.Authorization;

            // ErroToken is true when the API's message reads "error" in any letter case. Mensagens
            // holds at most one entry, formatted "code - message", taken from the general error.
            var autorizacao = new AutorizacaoCredenciamentoApi
            {
                Token = data?.AccessToken,
                TokenAtualizacao = data?.RefreshToken,
                DataExepricaoToken = data?.AccessTokenExpiration?.Text,
                DataExpriracaoTokenAtualizacao = data?.RefreshTokenExpiration?.Text,
                ErroToken = authorization.MessageResponse.Message.ToLower().Equals("error"),
                Mensagens = errors == null
                    ? new List<string>()
                    : new List<string>
                    {
                        $"{errors.Code} - {errors.Message}"
                    }
            };

            return autorizacao;
        }

        #endregion
    }
}

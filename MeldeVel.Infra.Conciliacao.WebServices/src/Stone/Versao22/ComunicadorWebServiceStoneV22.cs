/*
 * Sends requests to the Stone API with RestSharp, using settings that callers place in its public
 * properties beforehand. ObtenhaResposta issues a GET to WsApi under WsBaseUri with every param
 * and header and returns the raw response object. ObterToken sends the same setup as a PUT and
 * turns the status code into a Portuguese message instead of returning the response. Headers and
 * params stay in place between calls until a caller clears them.
 */
using System.Collections.Generic;
using System.Net;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Tipos.Formatadoess;
using RestSharp;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.Stone.Versao22
{
    public class ComunicadorWebServiceStoneV22 : IComunicadorWebService
    {
        private readonly IConversor _conversor;

        public ComunicadorWebServiceStoneV22(IConversor conversor)
        {
            _conversor = conversor;
            // Both dictionaries start empty, so callers can add entries without null checks.
            WsHeaders = new Dictionary<string, string>();
            WsParams = new Dictionary<string, object>();
        }

        public string WsBaseUri { get; set; }

        public string WsApi { get; set; }

        /// <summary>
        /// Not assigned in this class, so it keeps the enum default unless a caller sets it.
        /// </summary>
        public DataFormat WsFormat { get; set; }

        public Dictionary<string, string> WsHeaders { get; set; }

        public Dictionary<string, object> WsParams { get; set; }

        public object ObtenhaResposta()
        {
            var restclient = new RestClient(WsBaseUri);

            var request = new RestRequest(WsApi, Method.GET);

            foreach (var param in WsParams)
            {
                request.AddParameter(param.Key, param.Value);
            }

            foreach (KeyValuePair<string, string> kvp in WsHeaders)
            {
                request.AddHeader(kvp.Key, kvp.Value);
            }

            request.RequestFormat = WsFormat;

            // RestSharp's Execute reports transport failures through the response rather than
            // throwing; RetornoStoneV2 casts the result to IRestResponse.
            return restclient.Execute(request);
        }

        public object ObterToken(object obj = null)
        {
            var restclient = new RestClient(WsBaseUri);

            var request = new RestRequest(WsApi, Method.PUT);

            foreach (var param in WsParams) request.AddParameter(param.Key, param.Value);

            foreach (var kvp in WsHeaders) request.AddHeader(kvp.Key, kvp.Value);

            request.RequestFormat = WsFormat;

            var response = restclient.Execute(request);

            // Only the status code is examined and the body is discarded. Both 200 and 202 come
            // back as text, just like the error cases, so callers cannot tell success from failure
            // by the type of the result.
            switch (response.StatusCode)
            {
                case HttpStatusCode.OK:
                    return "A empresa, identificada pelo [application-key], já está autorizada a acessar os dados de conciliação do logista identificando pelo stone-code informado na URL!";
                case HttpStatusCode.Accepted:
                    return "A empresa, identificada pelo [application-key], ainda não tem acesso aos dados de conciliação do lojista identificando pelo [stone-code] informado na URL.\\n " +
                           "O e-mail de solicitação foi enviado para o lojista, para que ele conceda o acesso ou não.";
                case HttpStatusCode.BadRequest:
                    return "Erro nos dados informados para API";
                case HttpStatusCode.NotFound:
                    return "Erro no formato da URL ou no metodo enviado";
                case HttpStatusCode.InternalServerError:
                    return "Ocorreu um erro interno na API, por favor nos informe";
                case HttpStatusCode.ServiceUnavailable:
                    return "Um dos sistemas da Stone falhou, por favor nos informe";
                case HttpStatusCode.GatewayTimeout:
                    return
                        "Ocorreu um timeout e não foi possivel concluir o trabalho, tente novamente";
                default:
                    return
                        $"{response.StatusCode}  - {response.StatusDescription}";
            }
        }
    }
}

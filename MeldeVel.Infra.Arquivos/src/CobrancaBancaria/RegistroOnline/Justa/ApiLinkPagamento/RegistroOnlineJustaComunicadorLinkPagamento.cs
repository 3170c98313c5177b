/*
 * Calls must run in order. ObterToken comes first, then the caller stores the token it returned in
 * Token, and only then is ExecutarRequisicao used, as often as needed. Neither method assigns
 * Token itself. Both read WsBaseUri, so it must be set before either call.
 */
using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using Newtonsoft.Json;
using RestSharp;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.Justa.ApiLinkPagamento
{
    /// <summary>
    /// REST client of the payment-link API: the token is asked with the client id and secret
    /// (a TokenJustaLinkPagamento, or an error text); each call joins the base address and the
    /// relative path and sends the token as a bearer token with the JSON body.
    /// </summary>
    public class RegistroOnlineJustaComunicadorLinkPagamento : IRegistroOnlineCobrancaComunicador
    {
        public string WsBaseUri { get; set; }
        public string ChaveAutenticacao1 { get; set; }
        public string ChaveAutenticacao2 { get; set; }
        public string ChaveAutenticacao3 { get; set; }
        public DataFormat WsFormat => DataFormat.Json;
        public string Token { get; set; }
        public string Identificador { get; set; }
        public X509Certificate2 Certificado { get; set; }
        public EnumTipoAmbienteProcessoApi TipoDeAmbiente { get; set; }
        public List<IParametroApi> ParametrosApi { get; set; }

        public object ObterToken(object obj = null)
        {
            // This changes ServicePointManager for the whole process, not just this client, so
            // connections opened afterwards elsewhere also use TLS 1.2.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            var client = new RestClient(WsBaseUri);
            var request = new RestRequest(Method.POST);
            request.AddParameter("grant_type", "client_credentials");
            request.AddParameter("client_id", ChaveAutenticacao1);
            request.AddParameter("client_secret", ChaveAutenticacao2);
            var response = client.Execute(request);

            // Only HTTP 200 counts as success, so any other status, even 201, becomes the error
            // text. When the body is empty, as on a transport failure, ErrorMessage is used
            // instead. A 401 with body invalid_client gives "Erro: na tentativa de obtenção do
            // Token [401 - invalid_client]".
            if (response.StatusCode == HttpStatusCode.OK)
                return JsonConvert.DeserializeObject<TokenJustaLinkPagamento>(response.Content);

            return $"Erro: na tentativa de obtenção do Token [{(int)response.StatusCode} - {(string.IsNullOrEmpty(response.Content) ? response.ErrorMessage : response.Content)}]";
        }

        public object ExecutarRequisicao(Method method, object corpo, string complementoUrl = null)
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            // A missing trailing slash is added, so a base ending in v1 with path links gives
            // v1/links rather than v1links. A null path adds nothing and leaves just the base
            // address.
            var baseUri = WsBaseUri.EndsWith("/") ? WsBaseUri : WsBaseUri + "/";
            var client = new RestClient(baseUri + complementoUrl);
            var request = new RestRequest(method) { RequestFormat = WsFormat };
            request.AddHeader("Content-Type", "application/json");
            request.AddHeader("Authorization", "Bearer " + Token);
            // GET never carries a body. For other methods the body is corpo.ToString(), so callers
            // pass text that is already serialized JSON.
            if (method != Method.GET && corpo != null)
                request.AddParameter("application/json", corpo.ToString(), ParameterType.RequestBody);

            // The raw response is returned whatever its status; reading the status and content is
            // up to the caller.
            return client.Execute(request);
        }
    }
}

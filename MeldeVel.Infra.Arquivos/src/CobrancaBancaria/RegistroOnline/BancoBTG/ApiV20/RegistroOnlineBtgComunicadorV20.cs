/*
 * Talks to the BTG API over RestSharp in two steps: it obtains an OAuth token, and it sends JSON
 * requests that carry that token. The caller fills the public properties before each call.
 * ObterToken treats WsBaseUri as the token endpoint and sends ChaveAutenticacao1 and
 * ChaveAutenticacao2 as Basic credentials. ExecutarRequisicao treats WsBaseUri as the API base and
 * sends Token. So WsBaseUri must point at the right address for whichever call is made.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBTG.ApiV20.Modelos;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using RestSharp;
using RestSharp.Deserializers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBTG.ApiV20
{
    public sealed class RegistroOnlineBtgComunicadorV20 : IRegistroOnlineCobrancaComunicador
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

        /// <summary>
        /// Returns either a TokenBtgV20 deserialized from a 200 response, or a string that begins
        /// with "Erro:" and holds the status code and cleaned body. For example, client id "abc"
        /// and secret "xyz" become the header "Basic " followed by the Base64 of "abc:xyz".
        /// </summary>
        public object ObterToken(object obj = null)
        {
            var base64Authorization = $"{ChaveAutenticacao1}:{ChaveAutenticacao2}";
            var base64Encoded = Convert.ToBase64String(Encoding.UTF8.GetBytes(base64Authorization));
            var restClient = new RestClient(WsBaseUri);

            var restRequest = new RestRequest(Method.POST);
            restRequest.AddHeader("Authorization", "Basic " + base64Encoded);
            restRequest.AddHeader("Content-Type", "application/x-www-form-urlencoded");

            // Whether Token is empty chooses the grant type, not the content of
            // ChaveAutenticacao3. With no token, the key is exchanged as an authorization code.
            // With a token, the key is sent as a refresh token.
            if (string.IsNullOrEmpty(Token))
            {
                restRequest.AddParameter("grant_type", "authorization_code");
                restRequest.AddParameter("redirect_uri", "https://oauth-retorno.example/callback");
                restRequest.AddParameter("code", ChaveAutenticacao3);
            }
            else
            {
                restRequest.AddParameter("grant_type", "refresh_token");
                restRequest.AddParameter("refresh_token", ChaveAutenticacao3);
            }

            restRequest.RequestFormat = WsFormat;

            var restResponse = restClient.Execute(restRequest);
            // Strips the surrounding quotes, escaped newlines and backslashes so the body reads
            // cleanly; this text is used only in the error message.
            var convertedResponse = restResponse.Content.TrimStart('"').TrimEnd('"').Replace("\\n", "")
                .Replace("\\", "");

            object resultado;
            // Only 200 counts as success; any other status, including other 2xx codes, produces
            // the error string.
            if (restResponse.StatusCode != HttpStatusCode.OK)
                resultado = $"Erro: na tentativa de obtenção do Token [{restResponse.StatusCode.To<int>()} - {convertedResponse}]";
            else
            {
                var deserializar = new JsonDeserializer();
                resultado = deserializar.Deserialize<TokenBtgV20>(restResponse);
            }

            return resultado;
        }
        /// <summary>
        /// Appends complementoUrl to WsBaseUri when it is not blank and returns the raw RestSharp
        /// response. Callers must check the status and body themselves.
        /// </summary>
        public object ExecutarRequisicao(Method method, object corpo, string complementoUrl = null)
        {
            var url = string.IsNullOrWhiteSpace(complementoUrl) ? WsBaseUri : $"{WsBaseUri}{complementoUrl}";
            var restClient = new RestClient(url);
            var restRequest = new RestRequest(method) { RequestFormat = WsFormat };
            // Token goes into the Authorization header exactly as stored; no "Bearer" prefix is
            // added here.
            restRequest.AddHeader("Authorization", Token);
            restRequest.AddHeader("Content-Type", "application/json");

            // In the test environment the header x-response: success is added to every request.
            if (TipoDeAmbiente == EnumTipoAmbienteProcessoApi.Teste)
                restRequest.AddHeader("x-response", "success");

            // The body is serialized as JSON because RequestFormat was set to WsFormat when the
            // request was built.
            restRequest.AddBody(corpo);

            var restResponse = restClient.Execute(restRequest);

            return restResponse;
        }
    }
}

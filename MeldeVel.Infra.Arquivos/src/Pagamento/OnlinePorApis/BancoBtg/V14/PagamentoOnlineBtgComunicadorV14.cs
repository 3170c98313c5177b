/*
 * Talks HTTP to the bank's API through RestSharp, using settings that the caller assigns to its
 * public properties before calling it. ObterToken posts an OAuth token request to WsBaseUri. The
 * caller then stores the resulting token in Token, and ExecutarRequisicao sends it as a Bearer
 * header together with Identificador as the idempotency key. Whether Token is empty decides the
 * token grant type, so the same method covers both first authorization and refresh. WsBaseUri has
 * to point at the token endpoint for ObterToken and at the API base for ExecutarRequisicao.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoBtg.V14.Retornos;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using RestSharp;
using RestSharp.Deserializers;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoBtg.V14
{
    public class PagamentoOnlineBtgComunicadorV14 : IPagamentoOnlineComunicador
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
        public string Escopo { get; set; }

        /// <summary>
        /// Returns either an error string or a TokenBtgApiV14, so callers must check the runtime
        /// type. The obj parameter is ignored.
        /// </summary>
        public object ObterToken(object obj = null)
        {
            var restClient = new RestClient(WsBaseUri);
            var request = new RestRequest(Method.POST);
            string clientId = this.ChaveAutenticacao1;
            string clientSecret = this.ChaveAutenticacao2;
            var encoding = Encoding.UTF8;
            // Builds HTTP Basic credentials from key1:key2 in UTF-8 Base64. For example, "abc" and
            // "xyz" become "abc:xyz", which encodes to "YWJjOnh5eg==".
            var idSecret = clientId + ":" + clientSecret;
            var idSecretBytes = encoding.GetBytes(idSecret);
            var idSecretBase64String = Convert.ToBase64String(idSecretBytes);
            request.AddHeader("Authorization", "Basic " + idSecretBase64String);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            // If there is no token yet, key 3 is sent as an authorization code with a fixed
            // redirect URI. Otherwise key 3 is sent as a refresh token, so the caller must replace
            // key 3 with the refresh token once one exists.
            if (string.IsNullOrEmpty(this.Token))
            {
                request.AddParameter("grant_type", "authorization_code");
                request.AddParameter("redirect_uri", "https://oauth-retorno.example/tortaria");
                request.AddParameter("code", this.ChaveAutenticacao3);
            }
            else
            {
                request.AddParameter("grant_type", "refresh_token");
                request.AddParameter("refresh_token", this.ChaveAutenticacao3);
            }
            request.RequestFormat = WsFormat;
            var response = restClient.Execute(request);
            // This cleaned text is used only in the error message. It strips surrounding quotes,
            // literal \n sequences and all backslashes from the body.
            var strContent = response.Content.TrimStart('"').TrimEnd('"').Replace("\\n", "").Replace(@"\", "");

            // Any status other than 200 becomes the message "Erro: ..." with the numeric status,
            // for example [400 - body].
            if (response.StatusCode != HttpStatusCode.OK)
                return string.Format("Erro: na tentativa de obtenção do Token [{0} - {1}]",
                        response.StatusCode.To<int>(), strContent);

            var objRetorno =
                new JsonDeserializer()
               .Deserialize<TokenBtgApiV14>(response);

            return objRetorno;
        }
        /// <summary>
        /// Sends corpo as a JSON body to the base URI, or to the base URI with complementoUrl
        /// appended directly, with no separator added. For example, base "A/" and complement "b"
        /// give "A/b". The raw RestSharp response is returned without a status check, so the caller
        /// reads the status and content itself.
        /// </summary>
        public object ExecutarRequisicao(Method method, object corpo, string complementoUrl = null)
        {
            var url = string.IsNullOrEmpty(complementoUrl) ? WsBaseUri : (WsBaseUri + complementoUrl);
            var restClient = new RestClient(url);

            var request = new RestRequest(method) { RequestFormat = WsFormat };
            request.AddHeader("authorization", "Bearer " + this.Token);
            request.AddHeader("accept", "application/json");
            // Every request made with the same Identificador carries the same idempotency key.
            request.AddHeader("x-idempotency-key", this.Identificador);
            request.AddBody(corpo);

            var response = restClient.Execute(request);

            return response;
        }
    }
}

/*
 * Obtains OAuth tokens and sends JSON requests through RestSharp for a payment API. ObterToken
 * posts a form-encoded token request with Basic credentials built from the first two keys. It
 * looks at the Token property only to choose between the authorization-code and refresh-token
 * grants. It returns either an error string or a TokenBTGPix, so callers must check which type
 * they got. ExecutarRequisicao puts Token unchanged into the Authorization header and returns the
 * raw response, so Token must already hold the full header value before it is called.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using RestSharp;
using RestSharp.Deserializers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBTG.ApiPixV14
{
    public class RegistroBoletoOnlineBTGComunicadorPìxV14 : IRegistroOnlineCobrancaComunicador
    {

        public string WsBaseUri { get; set; }
        public string ChaveAutenticacao1 { get; set; }
        public string ChaveAutenticacao2 { get; set; }
        public string ChaveAutenticacao3 { get; set; }
        public string Identificador { get; set; }
        public X509Certificate2 Certificado { get; set; }

        public DataFormat WsFormat => DataFormat.Json;

        public string Token { get; set; }

        public EnumTipoAmbienteProcessoApi TipoDeAmbiente { get; set; }

        public List<IParametroApi> ParametrosApi { get; set; }

        public object ObterToken(object obj = null)
        {
            string idUsuario = this.ChaveAutenticacao1;
            string senhaUsuario = this.ChaveAutenticacao2;

            Encoding encoding = Encoding.UTF8;
            // Basic credentials are the Base64 of "id:secret" in UTF-8; for example "a:b" becomes
            // "YTpi".
            var usuarioESenha = idUsuario + ":" + senhaUsuario;
            var usuarioESenhaBase64 = Convert.ToBase64String(encoding.GetBytes(usuarioESenha));

            var restClient = new RestClient(this.WsBaseUri);
            var restRequest = new RestRequest(Method.POST);
            restRequest.AddHeader("Authorization", "Basic " + usuarioESenhaBase64);
            restRequest.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            // With no token stored yet, the third key is sent as the authorization code; once a
            // token exists, the same key is sent as the refresh token instead.
            if (string.IsNullOrEmpty(this.Token))
            {
                restRequest.AddParameter("grant_type", "authorization_code");
                restRequest.AddParameter("redirect_uri", "https://redirect.example/callback");
                restRequest.AddParameter("code", this.ChaveAutenticacao3);
            }
            else
            {
                restRequest.AddParameter("grant_type", "refresh_token");
                restRequest.AddParameter("refresh_token", this.ChaveAutenticacao3);
            }

            restRequest.RequestFormat = this.WsFormat;

            var response = restClient.Execute(restRequest);

            // The cleaned text is used only in the error message; it has its surrounding quotes,
            // literal \n sequences and backslashes stripped.
            string consteudoResponse = response.Content.TrimStart('"').TrimEnd('"').Replace("\\n", "").Replace(@"\", "");

            if (response.StatusCode != HttpStatusCode.OK)
                return string.Format("Erro: na tentativa de obtenção do Token [{0} - {1}]", response.StatusCode.To<int>(), consteudoResponse);

            // On success the result is deserialized from the response itself, not from the cleaned
            // text above.
            return new JsonDeserializer().Deserialize<TokenBTGPix>(response);
        }

        public object ExecutarRequisicao(Method method, object corpo, string complementoUrl = null)
        {
            // The complement is appended with no separator, so it must bring its own leading
            // slash.
            string url = string.IsNullOrEmpty(complementoUrl) ? this.WsBaseUri : this.WsBaseUri + complementoUrl;

            var restClient = new RestClient(url);
            var restRequest = new RestRequest(method)
            {
                RequestFormat = this.WsFormat
            };

            restRequest.AddHeader("Authorization", this.Token);
            restRequest.AddHeader("Content-Type", "application/json");

            restRequest.AddBody(corpo);

            var response = restClient.Execute(restRequest);

            // The status is not checked here; the caller has to inspect the returned response.
            return response;
        }

    }
}

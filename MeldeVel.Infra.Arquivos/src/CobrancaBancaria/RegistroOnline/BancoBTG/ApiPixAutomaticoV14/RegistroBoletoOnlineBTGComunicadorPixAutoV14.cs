/*
 * Talks to a Pix Automatico charge API over HTTP through RestSharp, using settings the caller
 * fills in beforehand. ObterToken posts an OAuth2 form request authenticated with Basic
 * credentials built from the first two keys. It returns either a deserialized TokenBTGPixAuto or
 * an error string. ExecutarRequisicao sends a JSON body authorized by the Bearer value in Token
 * and hands back the raw response. ObterToken does not store the token it receives, so the caller
 * must copy it into Token before calling ExecutarRequisicao. Both methods build their client from
 * WsBaseUri, so it must point at the endpoint each call expects.
 */
using RestSharp;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using RestSharp.Deserializers;
using System.Net;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBTG.ApiPixAutomaticoV14
{
    public class RegistroBoletoOnlineBTGComunicadorPixAutoV14 : IRegistroOnlineCobrancaComunicador, IProcessoOnlineComunicador
    {
        public string WsBaseUri { get; set; }
        public string ChaveAutenticacao1 { get; set; }
        public string ChaveAutenticacao2 { get; set; }
        public string ChaveAutenticacao3 { get; set; }
        public DataFormat WsFormat { get { return DataFormat.Json; } }
        public string Token { get; set; }
        public string Identificador { get; set; }
        public X509Certificate2 Certificado { get; set; }
        public EnumTipoAmbienteProcessoApi TipoDeAmbiente { get; set; }
        public List<IParametroApi> ParametrosApi { get; set; }

        public object ObterToken(object obj = null)
        {
            var _client_id = ChaveAutenticacao1;
            var _client_secret = ChaveAutenticacao2;

            var encoding = Encoding.UTF8;
            // Client id and secret are joined with a colon and Base64-encoded, so "abc" and "xyz"
            // become "abc:xyz" and then "YWJjOnh5eg==".
            var plainText = $"{_client_id}:{_client_secret}";
            var encoded_apikey = Convert.ToBase64String(encoding.GetBytes(plainText));

            var client = new RestClient(WsBaseUri);

            var request = new RestRequest(Method.POST);
            request.AddHeader("Authorization", "Basic " + encoded_apikey);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            // Only the emptiness of Token picks the grant, and its value is never sent. In both
            // branches ChaveAutenticacao3 supplies the credential, first as an authorization code
            // and later as a refresh token.
            if (string.IsNullOrEmpty(Token))
            {
                request.AddParameter("grant_type", "authorization_code");
                request.AddParameter("redirect_uri", "https://callback.example/retorno");
                request.AddParameter("code", ChaveAutenticacao3);
            }
            else
            {
                request.AddParameter("grant_type", "refresh_token");
                request.AddParameter("refresh_token", ChaveAutenticacao3);
            }
            request.RequestFormat = WsFormat;

            var response = client.Execute(request);

            // The cleaned text is used only in the error message. It drops surrounding quotes,
            // literal backslash-n sequences and all backslashes.
            var content = response.Content.TrimStart('"').TrimEnd('"').Replace("\\n", "").Replace("\\", "");

            // The return type is object, so callers must test whether they got a token or an error
            // string. A 401 reply, for example, yields "Erro: ... [401 - body]".
            var _retorno = response.StatusCode == HttpStatusCode.OK ? (object)new JsonDeserializer().Deserialize<TokenBTGPixAuto>(response)
                                                                    : $"Erro: na tentativa de obtenção do Token [{response.StatusCode.To<int>()} - {content}]";
            return _retorno;
        }

        public object ExecutarRequisicao(Method method, object corpo, string complementoUrl = null)
        {
            // The suffix is appended with no separator, so it must carry its own leading slash
            // when WsBaseUri has no trailing one.
            var _uriExecutarRequisicao = string.IsNullOrEmpty(complementoUrl) ? WsBaseUri
                                                                              : WsBaseUri + complementoUrl;

            var client = new RestClient(_uriExecutarRequisicao);

            var request = new RestRequest(method);
            request.RequestFormat = WsFormat;
            request.AddHeader("Accept", "application/json");
            request.AddHeader("Content-Type", "application/json");
            request.AddHeader("x-response", "success");
            request.AddHeader("Authorization", "Bearer " + Token);

            request.AddBody(corpo);

            var response = client.Execute(request);

            // The response is returned without checking its status, so callers must inspect the
            // status code and content themselves.
            return response;
        }
    }
}

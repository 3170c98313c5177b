/*
 * Sends HTTP calls to the Santander DDA endpoints through RestSharp, presenting Certificado as a
 * client certificate on every request. ObterToken posts client credentials as a form to WsBaseUri,
 * which the caller must first point at the token endpoint. It returns either an error string or a
 * TokenSantanderApiDda. ExecutarRequisicao sends JSON to WsBaseUri plus an optional suffix,
 * authenticated with Token and the client id, and returns the raw RestSharp response. The caller
 * sets all the public properties before each call.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using Newtonsoft.Json;
using RestSharp;

namespace MeldeVel.Infra.Arquivos.Pagamento.DDAs.DdaOnlinePorApis.BancoSantander.DdaV10
{
    public class DdaOnlineSantanderComunicadorV1 : IDdaOnlineComunicador
    {
        private string KeyApi => "X-Application-Key";
        /// <summary>
        /// Alias for ChaveAutenticacao1; this value goes out in the X-Application-Key header.
        /// </summary>
        private string ClientId => ChaveAutenticacao1;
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

        public object ObterToken(object obj=null)
        {
			// This setting applies to the whole process, so every later ServicePointManager
			// connection also uses TLS 1.2 only.
			ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

			var client = new RestClient(WsBaseUri)
            {
                ClientCertificates = new X509CertificateCollection { Certificado }
            };
            var request = new RestRequest(Method.POST);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddParameter("client_id", ChaveAutenticacao1);
            request.AddParameter("client_secret", ChaveAutenticacao2);
            request.AddParameter("grant_type", "client_credentials");            
            var response = client.Execute(request);

            // Removes surrounding quotes, literal \n sequences and every backslash, so a JSON
            // document sent as an escaped string becomes plain JSON, e.g. "{\"a\":1}" wrapped in
            // quotes becomes {"a":1}.
            var content = response.Content
                                     .TrimStart('\"').TrimEnd('\"')
                                     .Replace("\\n", "").Replace("\\", "");
            // The result is a string for any status other than 200 (201 included), e.g. "Erro: ...
            // [401 - body]", and a token object only for 200, so callers must check the type.
            var retorno = response.StatusCode != HttpStatusCode.OK 
                ? (object)$"Erro: na tentativa de obtenção do Token [{response.StatusCode.To<int>()} - {content}]"
                : JsonConvert.DeserializeObject<TokenSantanderApiDda>(content);
            return retorno;
        }

        public object ExecutarRequisicao(Method method, object corpo, string complementoUrl = null)
        {
			ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
			
			// The suffix is appended with no separator, so it must carry its own leading slash if
			// one is needed.
			var url = string.IsNullOrEmpty(complementoUrl)
                ? WsBaseUri
                : WsBaseUri + complementoUrl;

            var client = new RestClient(url)
            {
                ClientCertificates = new X509CertificateCollection { Certificado }
            };
            var request = new RestRequest(method) { RequestFormat = WsFormat };
            request.AddHeader("X-Application-Key", ClientId);
            // Token goes out as the full header value, so any scheme prefix such as Bearer must
            // already be part of it.
            request.AddHeader("Authorization", Token);
            request.AddHeader("Accept", "application/json");
            request.AddHeader("Content-Type", "application/json");
            // The body is whatever the object's ToString returns; a null object or empty text
            // sends the request with no body.
            if (!string.IsNullOrEmpty(corpo?.ToString()))
                request.AddParameter("application/json", corpo.ToString(), ParameterType.RequestBody);
            // Returns the IRestResponse without checking its status; callers read success or
            // failure from it.
            return client.Execute(request);
        }
    }
}

/*
 * Sends requests to the bank's PIX automatic-charge endpoints over mutual TLS, attaching the
 * client certificate in Certificado to every real call. ObterToken runs an OAuth
 * client-credentials exchange directly against WsBaseUri. For that call WsBaseUri has to be the
 * token endpoint, and for ExecutarRequisicao it has to be the registration base.
 * ExecutarRequisicao builds a JSON request through CriarRequisicao, which copies Token into the
 * Authorization header, so a token has to be stored before registration calls. When Simulacao is
 * set, no network call is made: token retrieval throws and requests are answered by the
 * simulation.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using RestSharp;
using RestSharp.Deserializers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoItau.PixAutomaticoV10
{
    public class RegistroOnlinePixAutomaticoComunicadorV10 : IRegistroOnlineCobrancaComunicador
    {
        public SimulacaoDeApi Simulacao { get; set; }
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
        /// Returns an error string when the status is not 200 and a deserialized TokenItauApi
        /// otherwise, so callers have to check the runtime type.
        /// </summary>
        public object ObterToken(object obj = null)
        {
            if (Simulacao != null)
                throw SimulacaoDeApi.ErroDeObtencaoDeToken();

            var client = new RestClient(WsBaseUri)
            {
                ClientCertificates = new X509Certificate2Collection()
            };
            var request = new RestRequest(method: Method.POST);
            client.ClientCertificates.Add(Certificado);

            var c1 = ChaveAutenticacao1;
            var c2 = ChaveAutenticacao2;
            // Basic credentials are the base64 of "id:secret"; for id "abc" and secret "xyz" the
            // header becomes "Basic YWJjOnh5eg==".
            var authorization = Encoding.UTF8.GetBytes($"{c1}:{c2}");
            var basicAuthorization = $"{Convert.ToBase64String(authorization)}";
            request.AddHeader("Authorization", $"Basic {basicAuthorization}");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            
            // With form-urlencoded content these anonymous objects become form fields, so the
            // credentials travel both in the header and in the body.
            request.AddObject(new { grant_type =  "client_credentials"});
            request.AddObject(new { client_id =  c1});
            request.AddObject(new { client_secret =  c2});

            request.RequestFormat = WsFormat;
            IRestResponse response = client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
                return $"Erro: na tentativa de obtenção do Token [{response.StatusCode.To<int>()} - {response.Content.RemovaSimbolos().Replace("\"", " ")}]";

            IDeserializer deserial = new JsonDeserializer();
            var retorno = deserial.Deserialize<TokenItauApi>(response);
            return retorno;
        }

        public object ExecutarRequisicao(Method method, object corpo, string complementoUrl)
        {
            // A null or empty complement keeps the base URI unchanged; otherwise the complement is
            // joined to it with Path.Combine.
            var uri = string.IsNullOrEmpty(complementoUrl) ? WsBaseUri : Path.Combine(WsBaseUri, complementoUrl);
            // The request is built before the simulation check, so the simulation receives the
            // same headers and body a real call would send.
            var request = CriarRequisicao(method, corpo);

            if( Simulacao != null)
                return Simulacao.Responder(request);

            var client = new RestClient(uri)
            {
                ClientCertificates = new X509Certificate2Collection()
            };
            client.ClientCertificates.Add(Certificado);
            // The raw response is returned without a status check, leaving interpretation of the
            // HTTP code to the caller.
            IRestResponse response = client.Execute(request);

            return response;
        }

        private RestRequest CriarRequisicao(Method method, object corpo)
        {

            var request = new RestRequest
            {
                Method = method,
                RequestFormat = DataFormat.Json
            };

            // Token is sent verbatim, so any authorization scheme prefix has to be part of the
            // stored value.
            request.AddHeader("Authorization", Token);
            request.AddHeader("x-itau-correlationID", ChaveAutenticacao1);
            request.AddHeader("x-itau-apikey", ChaveAutenticacao1);
            request.AddHeader("Content-Type", "application/json");
            // The body is always serialized as JSON, whatever the HTTP method.
            request.AddJsonBody(corpo);
            return request;
        }
    }
}

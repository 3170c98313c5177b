/*
 * Builds and sends requests to the bank's payments API with RestSharp. Every call presents
 * Certificado as the client certificate. ObterToken posts the client-credentials form and returns
 * either the parsed token or an error text. ExecutarRequisicao builds the request with
 * CriarRequisicao, which puts the stored Token and key 1 into the headers. It then either hands
 * the request to Simulacao or sends it to the base address joined with an optional path. The
 * caller sets the properties first, and Token must already hold the full header value before
 * ExecutarRequisicao is called.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using Newtonsoft.Json;
using RestSharp;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoItau.SisPagV10
{
    /// <summary>
    /// Sends requests to the payments API over mutual TLS with the client certificate; when
    /// Simulacao is set, no network call is made.
    /// </summary>
    public class PagamentoOnlineItauComunicadorV1 : IPagamentoOnlineComunicador, IComunicadorComSimulacao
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
        public string Escopo { get; set; }

        /// <summary>
        /// Returns a TokenItauSisPag, or an error message string, so callers must check the type.
        /// </summary>
        public object ObterToken(object obj = null)
        {
            // In simulation the token step throws instead of answering, so a simulated flow never
            // gets a token from here.
            if (Simulacao != null) throw SimulacaoDeApi.ErroDeObtencaoDeToken();

            // The token request has no path of its own, so WsBaseUri must point at the token
            // endpoint when this is called.
            var client = new RestClient(WsBaseUri)
            {
                ClientCertificates = new X509Certificate2Collection(Certificado)
            };

            var request = new RestRequest(Method.POST);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddParameter("grant_type", "client_credentials");
            request.AddParameter("client_id", ChaveAutenticacao1);
            request.AddParameter("client_secret", ChaveAutenticacao2);

            var response = client.Execute(request);

            // Any status other than 200 gives the error text; for example, a 401 with body "x"
            // yields "Erro: na tentativa de obtenção do Token [401 - x]".
            return response.StatusCode != HttpStatusCode.OK
                ? (object)$"Erro: na tentativa de obtenção do Token [{response.StatusCode.To<int>()} - {response.Content}]"
                : JsonConvert.DeserializeObject<TokenItauSisPag>(response.Content);
        }

        /// <summary>
        /// Returns the simulated answer in simulation mode, otherwise the raw RestSharp response.
        /// complementoUrl is a path under the base address.
        /// </summary>
        public object ExecutarRequisicao(Method method, object corpo, string complementoUrl = null)
        {
            // The request is built before the simulation check, so the simulator receives the same
            // headers and body that would be sent.
            var request = CriarRequisicao(method, corpo);

            if (Simulacao != null) return Simulacao.Responder(request);

            var uri = string.IsNullOrEmpty(complementoUrl)
                ? WsBaseUri
                : WsBaseUri.TrimEnd('/') + "/" + complementoUrl.TrimStart('/');
            var client = new RestClient(uri)
            {
                ClientCertificates = new X509Certificate2Collection(Certificado)
            };

            return client.Execute(request);
        }

        private RestRequest CriarRequisicao(Method method, object corpo)
        {
            var request = new RestRequest(method) { RequestFormat = WsFormat };
            // A new value per request, used as both the correlation ID and the flow ID.
            var correlacao = Guid.NewGuid().ToString();

            // The stored token already carries its type, as in "Bearer abc".
            request.AddHeader("Authorization", Token);
            request.AddHeader("x-itau-apikey", ChaveAutenticacao1);
            request.AddHeader("x-itau-correlationID", correlacao);
            request.AddHeader("x-itau-flowID", correlacao);
            request.AddHeader("Accept", "application/json");
            request.AddHeader("Content-Type", "application/json");

            // GET requests never carry a body, and neither does a null or empty corpo; otherwise
            // the text of corpo.ToString() is sent unchanged, so corpo should already be JSON
            // text.
            if (method != Method.GET && !string.IsNullOrEmpty(corpo?.ToString()))
                request.AddParameter("application/json", corpo.ToString(), ParameterType.RequestBody);

            return request;
        }
    }
}

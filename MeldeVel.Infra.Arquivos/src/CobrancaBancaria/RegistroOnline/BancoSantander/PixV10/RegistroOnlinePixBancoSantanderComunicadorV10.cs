/*
 * Each call builds a fresh RestClient, sets TLS 1.2 for the process, and attaches Certificado when
 * it is present. When Simulacao is set, no network call happens: ObterToken throws the
 * simulation's token error, and ExecutarRequisicao passes the fully built request to
 * Simulacao.Responder. Results are typed as object, so callers must test their type.
 */
using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using Newtonsoft.Json;
using RestSharp;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSantander.PixV10
{
    /// <summary>
    /// Client of the bank's Pix API over mutual TLS: the token is asked with the client id and
    /// secret (a TokenBancoSantanderPixV10, or an error text), and every call sends it as a
    /// bearer token with the JSON body.
    /// </summary>
    public class RegistroOnlinePixBancoSantanderComunicadorV10 : IRegistroOnlineCobrancaComunicador, IComunicadorComSimulacao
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

        public object ObterToken(object obj = null)
        {
            if (Simulacao != null)
                throw SimulacaoDeApi.ErroDeObtencaoDeToken();

            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            var client = new RestClient(WsBaseUri) { ClientCertificates = new X509Certificate2Collection() };
            if (Certificado != null)
                client.ClientCertificates.Add(Certificado);

            var request = new RestRequest(Method.POST);
            // With no parameter type given, RestSharp sends these on a POST as form fields in the
            // body.
            request.AddParameter("grant_type", "client_credentials");
            request.AddParameter("client_id", ChaveAutenticacao1);
            request.AddParameter("client_secret", ChaveAutenticacao2);
            var response = client.Execute(request);

            if (response.StatusCode == HttpStatusCode.OK)
                return JsonConvert.DeserializeObject<TokenBancoSantanderPixV10>(response.Content);

            // Any status other than 200 answers a text, not an exception. For example, a 401
            // reports 401 with the reply body, or with RestSharp's error message when the body is
            // null.
            return $"Erro: na tentativa de obtenção do Token [{response.StatusCode.To<int>()} - {response.Content ?? response.ErrorMessage}]";
        }

        public object ExecutarRequisicao(Method method, object corpo, string complementoUrl = null)
        {
            var request = new RestRequest(method) { RequestFormat = WsFormat };
            // Token must already hold the access token. It is sent as is, so a null Token yields a
            // header of just "Bearer ".
            request.AddHeader("Authorization", "Bearer " + Token);
            // A null corpo, or one whose text is empty, sends no body.
            if (!string.IsNullOrEmpty(corpo?.ToString()))
                request.AddParameter("application/json", corpo.ToString(), ParameterType.RequestBody);

            if (Simulacao != null)
                return Simulacao.Responder(request);

            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            // The address is plain concatenation: a base ending in "api" with complement "/x"
            // gives "api/x", so the caller supplies any separator. A null complement leaves the
            // base address.
            var client = new RestClient(WsBaseUri + complementoUrl) { ClientCertificates = new X509Certificate2Collection() };
            if (Certificado != null)
                client.ClientCertificates.Add(Certificado);
            // Returns the raw IRestResponse whatever its status, so callers must check the status
            // and body themselves.
            return client.Execute(request);
        }
    }
}

/*
 * Sends HTTP calls to Sicoob with a client certificate attached. ObterToken posts an OAuth
 * client-credentials form to WsBaseUri and returns either an error object or a token object.
 * ExecutarRequisicao sends JSON with the bearer Token to WsBaseUri plus an optional suffix. The
 * same WsBaseUri serves both calls, so callers must point it at the right endpoint and set
 * Certificado, ChaveAutenticacao1 and, for API calls, Token first. When Simulacao is set, no
 * network call is made: token requests throw and API requests are answered by the simulation.
 */
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSicoob.ApiV30.Retornos;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using RestSharp;
using RestSharp.Deserializers;
using System;
using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography.X509Certificates;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSicoob.ApiV30
{
    public class RegistroBoletoOnlineSicoobComunicadorV30 : IRegistroOnlineCobrancaComunicador, IComunicadorComSimulacao
    {
        /// <summary>
        /// Space-separated OAuth scopes covering inclusion, query and alteration of boletos.
        /// </summary>
        private const string Escopo = "boletos_inclusao boletos_consulta boletos_alteracao";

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
            // Under simulation a token is never fetched, and the simulation supplies the
            // exception.
            if (Simulacao != null)
                throw SimulacaoDeApi.ErroDeObtencaoDeToken();
            
            var client = new RestClient(WsBaseUri) {
                ClientCertificates = new X509Certificate2Collection(Certificado)
            };

            var request = new RestRequest(Method.POST);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            // The form carries only client_id and scope and no client secret. The other credential
            // sent is the client certificate.
            request.AddParameter("grant_type", "client_credentials");
            request.AddParameter("client_id", this.ChaveAutenticacao1);
            request.AddParameter("scope", Escopo);
            request.RequestFormat = WsFormat;

            var response = client.Execute(request);

            // Any status other than 200 is read as an error body. The return type is object, so
            // callers must check which type came back.
            if (response.StatusCode != HttpStatusCode.OK)
                return new JsonDeserializer().Deserialize<RetornoErroSicoobApiV30>(response);
            else
                return new JsonDeserializer().Deserialize<TokenSicoobApiV30>(response);
        }

        public object ExecutarRequisicao(Method method, object corpo, string complementoUrl = null)
        {
            // Plain concatenation with no separator: a base of ".../v3" and a suffix of "/boletos"
            // give ".../v3/boletos", so suffixes must bring their own slash.
            var url = string.IsNullOrEmpty(complementoUrl) ? WsBaseUri : WsBaseUri + complementoUrl;
            
            // The request is built before the simulation check, so a simulation sees the same
            // headers and body that a real call would send.
            var request = CriarRequisicao(method, corpo);

            if (Simulacao != null)
                return Simulacao.Responder(request);

            var client = new RestClient(url) {
                ClientCertificates = new X509Certificate2Collection(Certificado)
            };
            // The raw response is returned unchecked. RestSharp reports transport failures inside
            // the response rather than throwing, so the caller interprets status and errors.
            var response = client.Execute(request);

            return response;
        }

        /// <summary>
        /// Every API request carries the client_id header and a bearer header; a null Token yields
        /// "Bearer " with nothing after it.
        /// </summary>
        RestRequest CriarRequisicao(Method method, object corpo)
        {
            var request = new RestRequest(method) { RequestFormat = WsFormat };
            request.AddHeader("Content-Type", "application/json");
            request.AddHeader("client_id", this.ChaveAutenticacao1);
            request.AddHeader("Authorization", "Bearer " + this.Token);

            // A null body sends no payload, as for requests without content.
            if (corpo != null)
                request.AddJsonBody(corpo);

            return request;
        }
    }
}

/*
 * Sends requests to the bank's boleto API with RestSharp, attaching the client certificate in
 * Certificado to every real call. ObterToken posts client_credentials to WsBaseUri, with key 1 as
 * client_id and key 3 as client_secret; the caller keeps the result and stores it in Token.
 * ExecutarRequisicao then builds a JSON request carrying that Token and a fresh correlation ID. It
 * either hands the request to Simulacao or sends it.
 */
using System;
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using RestSharp;
using RestSharp.Deserializers;
using System.Net;
using System.Security.Cryptography.X509Certificates;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoItau.ApiV20
{
    public class RegistroBoletoOnlineItauComunicadorV20 : IRegistroOnlineCobrancaComunicador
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
        /// Returns the deserialized token on HTTP 200 and an error string otherwise, so callers
        /// must check the type. WsBaseUri must point at the token endpoint when this runs, and a
        /// set Simulacao makes it throw instead.
        /// </summary>
        public object ObterToken(object obj = null)
        {
            if (Simulacao != null)
                throw SimulacaoDeApi.ErroDeObtencaoDeToken();

            var client = new RestClient(WsBaseUri)
            {
                ClientCertificates = (X509CertificateCollection)new X509Certificate2Collection()
            };

            var req = new RestRequest(Method.POST);
            client.ClientCertificates.Add(Certificado);
            var clientID = ChaveAutenticacao1;
            var ClienteSecret = ChaveAutenticacao3;
            req.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            req.AddParameter("grant_type", "client_credentials");
            req.AddParameter("client_id", clientID);
            req.AddParameter("client_secret", ClienteSecret);
            req.RequestFormat = WsFormat;
            var resp = client.Execute(req);


            // Any status but 200 is an error. A 401 gives text starting "Erro: na tentativa de
            // obtenção do Token [401 - ", followed by the body after RemovaSimbolos, with double
            // quotes turned into spaces.
            if (resp.StatusCode != HttpStatusCode.OK) return string.Format("Erro: na tentativa de obtenção do Token [{0} - {1}]", resp.StatusCode.To<int>(), resp.Content.RemovaSimbolos().Replace("\"", " "));

            var deserializer = new JsonDeserializer();

            var valores = deserializer.Deserialize<TokenItauApi>(resp);
            return valores;
        }

        public object ExecutarRequisicao(Method method, object corpo, string complementoUrl = null)
        {
            // Plain concatenation, so any separator must already be part of WsBaseUri or
            // complementoUrl.
            var uriRegistro = string.IsNullOrEmpty(complementoUrl) ? WsBaseUri : WsBaseUri + complementoUrl;

            // The request is built before the simulation check, so Simulacao.Responder sees the
            // same headers and body a real call would send.
            RestRequest req = CriarRequisicao(method, corpo);

            if (Simulacao != null)
                return Simulacao.Responder(req);

            var client = new RestClient(uriRegistro)
            {
                ClientCertificates = (X509CertificateCollection)new X509Certificate2Collection()
            };
            client.ClientCertificates.Add(Certificado);

            var resp = client.Execute(req);
            return resp;
        }

        private RestRequest CriarRequisicao(Method method, object corpo)
        {
            var req = new RestRequest
            {
                Method = method,
                RequestFormat = DataFormat.Json,
            };

            // One ID per request, sent in both tracing headers.
            var guid = ObterCorrelationId();

            // Token is sent exactly as stored, so any scheme prefix the server expects must
            // already be part of it.
            req.AddHeader("Authorization", Token);
            req.AddHeader("x-correlationID", guid);
            req.AddHeader("x-itau-flowID", guid);


            req.AddHeader("Accept", "application/json");
            req.AddHeader("Content-Type", "application/json");

            if (corpo != null)
                req.AddJsonBody(corpo);
            return req;
        }

        private string ObterCorrelationId()
        {
            return Guid.NewGuid().ToString().RemovaSimbolos().ToUpper();
        }

    }

}

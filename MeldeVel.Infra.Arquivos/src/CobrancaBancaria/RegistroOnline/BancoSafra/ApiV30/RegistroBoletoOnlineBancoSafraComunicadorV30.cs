/*
 * Talks to a bank's REST API through RestSharp in two steps. ObterToken posts the three credential
 * keys as an OAuth-style password grant and returns either a parsed token or a parsed error.
 * ExecutarRequisicao sends a JSON body with the stored Token and returns the raw response. The
 * caller must put a value into Token before sending requests, because neither method reads the
 * other's result.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSafra.ApiV30.Retornos;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using RestSharp;
using RestSharp.Deserializers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSafra.ApiV30
{
    public class RegistroBoletoOnlineBancoSafraComunicadorV30 : IRegistroOnlineCobrancaComunicador
    {
        /// <summary>
        /// Serves as the token endpoint and as the prefix of every request URL, so any slash
        /// between base and complement must already be in one of them.
        /// </summary>
        public string WsBaseUri { get; set; }
        public string ChaveAutenticacao1 { get; set; }
        public string ChaveAutenticacao2 { get; set; }
        public string ChaveAutenticacao3 { get; set; }

        public DataFormat WsFormat => DataFormat.Json;

        /// <summary>
        /// Sent as the Authorization header exactly as stored, so any scheme prefix must already be
        /// part of the value.
        /// </summary>
        public string Token { get; set; }
        public string Identificador { get; set; }

        public X509Certificate2 Certificado { get; set; }
        public EnumTipoAmbienteProcessoApi TipoDeAmbiente { get; set; }
        public List<IParametroApi> ParametrosApi { get; set; }

        public object ObterToken(Object obj = null)
        {
            string clientID = this.ChaveAutenticacao1;
            string username = this.ChaveAutenticacao2;
            string password = this.ChaveAutenticacao3;

            var clientToken = new RestClient(WsBaseUri);
            var requestToken = new RestRequest(Method.POST);
            requestToken.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            requestToken.AddParameter("client_id", clientID);
            requestToken.AddParameter("username", username);
            requestToken.AddParameter("password", password);
            requestToken.AddParameter("grant_type", "password");
            requestToken.RequestFormat = WsFormat;
            var responseToken = clientToken.Execute(requestToken);
            // An empty 403 body cannot be deserialized, so an error object with code "403" is
            // built by hand instead.
            if (String.IsNullOrEmpty(responseToken.Content) && responseToken.StatusCode == HttpStatusCode.Forbidden)
            {
                return new RetornoErroBancoSafraApiV30
                {
                    code = ((int) HttpStatusCode.Forbidden).ToString(),
                    message = "Forbidden"
                };
            }

            // Any status other than 200 is parsed as the error shape, and only a 200 yields the
            // token type.
            dynamic retorno =
                (responseToken.StatusCode != HttpStatusCode.OK)
                    ? new JsonDeserializer().Deserialize<RetornoErroBancoSafraApiV30>(responseToken)
                    : (object) new JsonDeserializer().Deserialize<TokenBancoSafraApiV30>(responseToken);

            return retorno;
        }

        public object ExecutarRequisicao(Method method, Object corpo, string complementoUrl = null)
        {
            var url = String.IsNullOrEmpty(complementoUrl) ? WsBaseUri : WsBaseUri + complementoUrl;

            var client = new RestClient(url);
            var request = new RestRequest(method)
            {
                RequestFormat = DataFormat.Json
            };
            request.AddHeader("Safra-Correlation-ID", "41fa65a3-1a71-4437-a169-5bd209eb2d3a");
            request.AddHeader("Content-Type", "application/json");
            request.AddHeader("Authorization", this.Token);

            request.AddBody(corpo);

            var response = client.Execute(request);

            // No status check is made here, so the caller must inspect the status and content
            // itself.
            return response;
        }
    }
}

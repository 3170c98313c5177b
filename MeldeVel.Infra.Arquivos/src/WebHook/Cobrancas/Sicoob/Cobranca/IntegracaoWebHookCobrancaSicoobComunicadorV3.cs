/*
 * Sends relay requests for the Sicoob V3 webhook processor. One method is a GET that hands back
 * the raw IRestResponse for the caller to inspect, and the other is a PUT that marks a message
 * read. Both force TLS 1.2 and join WsBaseUri with a relative path. These calls attach no headers,
 * body or certificate.
 */
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using RestSharp;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;

namespace MeldeVel.Infra.Arquivos.WebHook.Cobrancas.Sicoob.Cobranca
{
    public class IntegracaoWebHookCobrancaSicoobComunicadorV3 : IIntegracaoWebHookComunicador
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

        /// <summary>
        /// No token call is made here; a new plain object is returned.
        /// </summary>
        public object ObterToken(object obj = null)
        {
            var reg = new object();
            return reg;
        }


        public object ExecutarRequisicao(Method method, object corpo, string complementoUrl = null)
        {
            // Sets the protocol for the whole process, not just this client.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            // For an empty complement, Path.Combine returns WsBaseUri unchanged. It inserts a
            // separator only when the base doesn't already end with one.
            var client = new RestClient(Path.Combine(WsBaseUri, complementoUrl ?? ""));

            RestRequest request = new RestRequest
            {
                Method = Method.GET,
                RequestFormat = DataFormat.Json

            };

            // The response is returned unchecked, and the caller reads its status and error
            // fields.
            IRestResponse response = client.Execute(request);

            return response;
        }

        public void MarcarComoLida(string complementoUrl = null)
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            var client = new RestClient(Path.Combine(WsBaseUri, complementoUrl ?? ""));

            RestRequest request = new RestRequest
            {
                Method = Method.PUT,
                RequestFormat = DataFormat.Json

            };

            // The response is discarded, so an HTTP error on the PUT raises nothing here.
            client.Execute(request);
        }
    }
}

/*
 * Calls the webhook relay over REST with RestSharp. ExecutarRequisicao reads from the configured
 * base URI plus an optional suffix, and MarcarComoLida sends a DELETE to an address built the same
 * way. WsBaseUri must be set before either call.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using RestSharp;

namespace MeldeVel.Infra.Arquivos.WebHook.Cobrancas.Asa.Cobranca
{
    public class IntegracaoWebHookCobrancaAsaComunicadorV1 : IIntegracaoWebHookComunicador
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
        /// Makes no request and returns a new plain object.
        /// </summary>
        public object ObterToken(object obj = null)
        {
            return new object();
        }

        public object ExecutarRequisicao(Method method, object corpo, string complementoUrl = null)
        {
            // ServicePointManager is process-wide, so this also changes later connections made
            // elsewhere in the process.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            // A null suffix becomes "", and Path.Combine(base, "") returns the base unchanged.
            var client = new RestClient(Path.Combine(WsBaseUri, complementoUrl ?? ""));

            var request = new RestRequest { Method = Method.GET, RequestFormat = DataFormat.Json };

            var response = client.Execute(request);

            // Returns the RestSharp response as is, so the caller must check its status.
            return response;
        }

        public void MarcarComoLida(string complementoUrl = null)
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            var client = new RestClient(Path.Combine(WsBaseUri, complementoUrl ?? ""));

            var request = new RestRequest { Method = Method.DELETE, RequestFormat = DataFormat.Json };

            // The response is discarded, so a failed delete is not reported to the caller.
            client.Execute(request);
        }
    }
}

/*
 * Holds the connection data for the Itau PIX Automático webhook and makes its two HTTP calls: a
 * read that returns the raw RestSharp response and a PUT that marks a message as read. Both calls
 * join WsBaseUri with the complement path, so the processor must set WsBaseUri first. The
 * authentication keys, token and certificate are stored but are not used by these calls.
 * ObterToken returns a bare object.
 */
using RestSharp;
using System.IO;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Security;
using System.Net.Http;
using System.ServiceModel.Description;
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using System.Security.Cryptography.X509Certificates;

namespace MeldeVel.Infra.Arquivos.WebHook.Cobrancas.Itau.PixAutomaticoV10
{
    public class IntegracaoWebHookItauPixAutomaticoComunicadorV10 : IIntegracaoWebHookComunicador
    {
        public string WsBaseUri { get; set; }
        public string ChaveAutenticacao1 { get; set; }
        public string ChaveAutenticacao2 { get; set; }
        public string ChaveAutenticacao3 { get; set; }
        public DataFormat WsFormat => DataFormat.Json;

        public string Token { get; set; }

        public string Identificador { get; set; }

        public System.Security.Cryptography.X509Certificates.X509Certificate2 Certificado { get; set; }

        public EnumTipoAmbienteProcessoApi TipoDeAmbiente { get; set; }

        public List<IParametroApi> ParametrosApi { get; set; }

        public object ObterToken(object obj = null)
        {
            return new object();
        }

        public object ExecutarRequisicao(Method method, object corpo, string complementoUrl = null)
        {
            // ServicePointManager.SecurityProtocol is static and process-wide, so every later
            // connection in the process is limited to TLS 1.2.
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
            var client = new RestClient(Path.Combine(WsBaseUri, complementoUrl ?? ""));
            var request = new RestRequest() { Method = Method.GET, RequestFormat = DataFormat.Json };
            var response = client.Execute(request);
            // The caller casts this object to IRestResponse and branches on its StatusCode, so the
            // return type must stay a RestSharp response.
            return response;
        }

        public void MarcarComoLida(string complementoUrl = null)
        {
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
            var client = new RestClient(Path.Combine(WsBaseUri, complementoUrl ?? ""));
            var request = new RestRequest() { Method = Method.PUT, RequestFormat = DataFormat.Json };
            // No status is returned, so the caller cannot tell whether the mark succeeded.
            client.Execute(request);
        }
    }
}

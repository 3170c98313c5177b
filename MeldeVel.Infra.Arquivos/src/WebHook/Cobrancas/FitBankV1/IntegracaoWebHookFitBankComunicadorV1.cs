/*
 * Holds the connection data for the FitBank webhook and makes the two HTTP calls the processor
 * needs: a read of pending messages and a PUT that marks one message as read. Both calls build
 * their target by joining WsBaseUri with the complement path, so WsBaseUri must be set before
 * either is used. ObterToken returns a bare object and takes part in no request.
 */
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using RestSharp;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;

namespace MeldeVel.Infra.Arquivos.WebHook.Cobrancas.FitBankV1
{
    public class IntegracaoWebHookFitBankComunicadorV1 : IIntegracaoWebHookComunicador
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

        public object ObterToken(object obj = null)
        {
            return new object();
        }

        public object ExecutarRequisicao(Method method, object corpo, string complementoUrl = null)
        {
            // SecurityProtocol is a static, process-wide setting, so this line forces TLS 1.2 for
            // every later connection in the process, not only this one.
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
            var client = new RestClient(Path.Combine(WsBaseUri, complementoUrl ?? ""));
            var request = new RestRequest() { Method = Method.GET, RequestFormat = DataFormat.Json };
            // The RestSharp response is returned unchecked. ProcessamentoWebHookFitBankV1 casts it
            // to IRestResponse and branches on its status code.
            var response = client.Execute(request);
            return response;
        }

        public void MarcarComoLida(string complementoUrl = null)
        {
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
            var client = new RestClient(Path.Combine(WsBaseUri, complementoUrl ?? ""));
            var request = new RestRequest() { Method = Method.PUT, RequestFormat = DataFormat.Json };
            // The response is discarded, so the caller gets no status back from marking.
            client.Execute(request);
        }
    }
}

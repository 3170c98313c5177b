/*
 * Sends FitBank requests with RestSharp. Each call builds a new client from the base URI plus an
 * optional suffix. It authenticates with an HTTP Basic header made from the first two
 * authentication keys and sends the body as JSON. ObterToken always returns null, so this API uses
 * no token.
 */
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using RestSharp;
using RestSharp.Authenticators;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.FitBank.V10
{
    public class PagamentoOnlineFitBankComunicadorV1 : IPagamentoOnlineComunicador    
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
        public System.Collections.Generic.List<IParametroApi> ParametrosApi { get; set; }
        public string Escopo { get; set; }
        
        public object ObterToken(object obj = null)
        {
           return null;
        }
        
        public object ExecutarRequisicao(Method method, object corpo, string complementoUrl = null)
        {
            // A null suffix becomes "", and Path.Combine then returns WsBaseUri unchanged. A
            // suffix "x" on a base ending in "/" gives base + "x".
            var client = new RestClient(Path.Combine(WsBaseUri, complementoUrl ?? ""));
            var request = new RestRequest
            {
                Method = method,
                RequestFormat = WsFormat,
            };

            // For keys "abc" and "xyz" this gives "abc:xyz", encoded as "YWJjOnh5eg==".
            var credenciais = ChaveAutenticacao1 + ":" + ChaveAutenticacao2;
            var base64EncodedCredentials = Convert.ToBase64String(Encoding.UTF8.GetBytes(credenciais));
            request.AddHeader("Authorization", "Basic " + base64EncodedCredentials);
            request.AddHeader("Content-Type", "RAW");
            request.AddHeader("accept", "application/json");
            request.AddJsonBody(corpo);
            request.RequestFormat = WsFormat;
            // Returns the raw RestSharp response, not a deserialized object, so callers must cast
            // it and check status themselves.
            return client.Execute(request);
        }
    }

}

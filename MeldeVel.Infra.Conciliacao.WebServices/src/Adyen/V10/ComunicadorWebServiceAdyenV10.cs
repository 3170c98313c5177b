/*
 * Fetches a report from a REST endpoint with one GET request authenticated by HTTP Basic
 * credentials. Callers set WsBaseUri, WsApi and the credential entries in WsParams before calling
 * ObtenhaResposta, which returns the RestSharp response without parsing it.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Tipos.Formatadoess;
using RestSharp;
using RestSharp.Authenticators;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.Adyen.V10
{
    public class ComunicadorWebServiceAdyenV10 : IComunicadorWebService
    {
        private readonly IConversor _conversor;
        
        public ComunicadorWebServiceAdyenV10(IConversor conversor)
        {
            _conversor = conversor;
            // Both dictionaries start empty, so callers can Clear and Add without null checks.
            WsHeaders = new Dictionary<string, string>();
            WsParams = new Dictionary<string, object>();
        }

        public string WsBaseUri { get; set; }
        public string WsApi { get; set; }
        public DataFormat WsFormat { get; set; }
        public Dictionary<string, string> WsHeaders { get; set; }
        public Dictionary<string, object> WsParams { get; set; }

        public object ObtenhaResposta()
        {
            //Cria o cliente, informando URL de acesso
            var restClient = new RestClient(Path.Combine(WsBaseUri,WsApi));
            //Cria o request
            var request = new RestRequest() { Method = Method.GET, RequestFormat = DataFormat.Json };

            // Credentials come from the WsParams keys "WsUsuario" and "WsSenha". When a key is
            // absent, Value is null and the ToString calls below throw.
            object usuario = WsParams.FirstOrDefault(x => x.Key == "WsUsuario").Value;
            object senha = WsParams.FirstOrDefault(x => x.Key == "WsSenha").Value;
            
            restClient.Authenticator = new HttpBasicAuthenticator(usuario.ToString(), senha.ToString());
            //Realiza a requisição e armazena a resposta na variável
            var response = restClient.Execute(request);
            
            // The response is returned as received, including failed calls, and callers cast and
            // inspect it.
            return response; //Objeto com resposta da API
        }

        public object ObterToken(object obj = null)
        {
            return new object();
        }
    }
}

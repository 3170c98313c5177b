/*
 * Sends one GET request to the base URI joined with the API path, adds the configured headers and
 * parameters, and returns the raw RestSharp response as an object. Callers set WsBaseUri, WsApi,
 * WsHeaders and WsParams before calling ObtenhaResposta. The two dictionaries are created once in
 * the constructor and are not emptied here, so their entries carry over to later calls until a
 * caller clears them. ObterToken returns a new empty object.
 */
using System.Collections.Generic;
using System.Linq;
using RestSharp;
using System.IO;
using MeldeVel.Infra.Tipos.Formatadoess;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;


namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.PagSeguro.Versao20
{
    public class ComunicadorWebServicePagSeguroV20 : IComunicadorWebService
    {
        private readonly IConversor _conversor;
        public ComunicadorWebServicePagSeguroV20(IConversor conversor)
        {
            _conversor = conversor;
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
            var client = new RestClient(Path.Combine(this.WsBaseUri, this.WsApi));
            var request = new RestRequest()
            {
                Method = Method.GET,
                RequestFormat = DataFormat.Json
            };

            IRestResponse response;

            if (WsHeaders.Any())
            {
                foreach (KeyValuePair<string, string> header in WsHeaders)
                {
                    // Any '#' characters are removed from each header name before it is sent.
                    request.AddHeader(header.Key?.Replace("#", ""), header.Value);
                }
            }

            if (WsParams.Any())
            {
                foreach (var p in WsParams)
                {
                    // Parameter names get the same '#' removal; each one is added with RestSharp's
                    // default parameter type.
                    request.AddParameter(p.Key?.Replace("#", ""), p.Value);
                }
            }

            // Execute reports HTTP failures through the response's status and error fields rather
            // than by throwing, so callers must check StatusCode.
            response = client.Execute(request);

            return response;
        }

        public object ObterToken(object obj = null)
        {
            return new object();
        }
    }
}

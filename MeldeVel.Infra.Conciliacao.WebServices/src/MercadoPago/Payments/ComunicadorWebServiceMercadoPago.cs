/*
 * Sends one HTTP GET built from a base URI, an API path, a header dictionary and a parameter
 * dictionary, and returns the raw RestSharp response as an object. Callers set WsBaseUri and WsApi
 * and fill WsHeaders and WsParams before each ObtenhaResposta call. The dictionaries keep their
 * contents between calls, so a caller reusing one instance must clear them first, as
 * RetornoMercadoPago does for every page.
 */
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Tipos.Formatadoess;
using RestSharp;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.MercadoPago.Payments
{
    /// <summary>
    /// Esta classe implementa a comunicação com o webService do Mercado Pago.
    /// </summary>
    public class ComunicadorWebServiceMercadoPago : IComunicadorWebService
    {
        private readonly IConversor _conversor;

        public ComunicadorWebServiceMercadoPago(IConversor conversor)
        {
            _conversor = conversor;
            // Both dictionaries start empty, so ObtenhaResposta can enumerate them even when a
            // caller adds nothing.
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
            // Path.Combine joins the two parts, so a base URI ending in "/" followed by
            // "v1/payments/search" yields the base with that path appended.
            var endPointUrl = System.IO.Path.Combine(WsBaseUri, WsApi);

            var client = new RestClient(endPointUrl);

            // Every request is a GET with JSON request format.
            var request = new RestRequest()
            {
                Method = Method.GET,
                RequestFormat = DataFormat.Json
            };

            if (WsHeaders.Any())
            {
                foreach (var item in WsHeaders)
                {
                    // Any "#" in a key is removed before sending, so a key "#Authorization" goes
                    // out as "Authorization".
                    request.AddHeader(item.Key?.Replace("#", ""), item.Value);
                }
            }

            if (WsParams.Any())
            {
                foreach (var item in WsParams)
                {
                    // On a GET request RestSharp sends these parameters in the query string.
                    request.AddParameter(item.Key?.Replace("#", ""), item.Value);
                }
            }

            // The response is returned without inspection; callers cast it to IRestResponse and
            // check its status code themselves.
            var retorno = client.Execute(request);
            return retorno;
        }

        public object ObterToken(object corpo = null)
        {
            return new();
        }
        
    }
}

using System.Linq;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.MercadoPago.Payments;
using MeldeVel.Infra.Tipos.Formatadoess;
using RestSharp;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.MercadoPago.RelatorioLiberacao
{
    /// <summary>
    /// The release report calls: the list and download GETs of the payments communicator, and the
    /// token step, which here posts the report configuration as JSON and hands back the response.
    /// </summary>
    public class ComunicadorWebServiceLiberacaoMercadoPago : ComunicadorWebServiceMercadoPago, IComunicadorWebService
    {
        public ComunicadorWebServiceLiberacaoMercadoPago(IConversor conversor) : base(conversor)
        {
        }

        public new object ObterToken(object corpo = null)
        {
            var client = new RestClient(System.IO.Path.Combine(WsBaseUri, WsApi));
            var request = new RestRequest
            {
                Method = Method.POST,
                RequestFormat = DataFormat.Json
            };

            foreach (var item in WsHeaders.Where(h => h.Key != "content-type"))
                request.AddHeader(item.Key?.Replace("#", ""), item.Value);

            request.AddJsonBody(corpo);

            return client.Execute(request);
        }
    }
}

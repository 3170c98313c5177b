using System;
using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using RestSharp;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.Vindi.ApiLinkPagamentoVindi
{
    /// <summary>
    /// Sends JSON to the base URL followed by the resource (bills, customers), with the API key
    /// (ChaveAutenticacao1) as Basic user and an empty password; the RestSharp response is
    /// returned as it came.
    /// </summary>
    public class RegistroOnlineVindiComunicadorLinkPagamento : IRegistroOnlineCobrancaComunicador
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
        /// The API key authenticates every call; there is no token step.
        /// </summary>
        public object ObterToken(object obj = null)
        {
            throw new NotImplementedException("Metodo Não implementado para esse Layout");
        }

        public object ExecutarRequisicao(Method method, object corpo, string complementoUrl = null)
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            var baseUri = WsBaseUri.EndsWith("/") ? WsBaseUri : WsBaseUri + "/";
            var restClient = new RestClient(baseUri + complementoUrl);
            var request = new RestRequest(method) { RequestFormat = WsFormat };
            request.AddHeader("Content-Type", "application/json");
            request.AddHeader("Authorization", "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(ChaveAutenticacao1 + ":")));
            if (method != Method.GET)
                request.AddParameter("application/json", corpo.ToString(), ParameterType.RequestBody);

            return restClient.Execute(request);
        }
    }
}

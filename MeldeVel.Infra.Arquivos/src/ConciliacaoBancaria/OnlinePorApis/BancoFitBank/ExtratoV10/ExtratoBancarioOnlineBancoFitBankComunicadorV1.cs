/*
 * Sends FitBank statement requests over REST with Basic authentication. The processor fills
 * WsBaseUri, the three keys, the environment, the token and the parameters before calling
 * ExecutarRequisicao. The request goes to WsBaseUri, and the raw response is returned as an object
 * for the processor to inspect. There is no token flow, because ObterToken always throws.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using Newtonsoft.Json.Linq;
using RestSharp;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis.BancoFitBank.ExtratoV10
{
    public class ExtratoBancarioOnlineBancoFitBankComunicadorV1 : IExtratoBancarioOnlineComunicador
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
        public List<ContasApi> ContasApi { get; set; }

        public object ObterToken(object obj = null)
        {
            throw new NotImplementedException("Metodo Não implementado para esse Layout");
        }

        public object ExecutarRequisicao(Method method, object corpo, string complementoUrl = null)
        {
            // ServicePointManager is process-wide, so this forces TLS 1.2 for every later
            // connection in the process, not just this one.
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;

            var authUser = ChaveAutenticacao1;
            var authPassword = ChaveAutenticacao2;

            var encoding = Encoding.UTF8;
            // Example: user abc and password xyz give abc:xyz, which is turned into UTF-8 bytes
            // and then Base64 for the header value.
            string authHeader = $"{authUser}:{authPassword}";

            string authorization = Convert.ToBase64String(encoding.GetBytes(authHeader));


            var client = new RestClient(WsBaseUri);

            var request = new RestRequest()
            {
                Method = method,
                RequestFormat = DataFormat.Json,
            };

            request.AddHeader("Content-Type", "application/json");
            request.AddHeader("X-Requested-With", "XMLHttpRequest");
            request.AddHeader("Authorization", "Basic " + authorization);

            // The body object is serialized as JSON because RequestFormat is Json.
            request.AddBody(corpo);

            // Execute does not throw on HTTP error codes. Failures stay in the returned
            // IRestResponse for the processor to classify by status.
            var response = client.Execute(request);

            return response;
        }
    }
}

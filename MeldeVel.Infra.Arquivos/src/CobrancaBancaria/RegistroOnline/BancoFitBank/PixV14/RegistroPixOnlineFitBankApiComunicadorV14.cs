/*
 * Builds one HTTP request per call for a Pix API that takes HTTP Basic credentials on every call,
 * so callers skip ObterToken, which throws, and go straight to ExecutarRequisicao.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using RestSharp;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoFitBank.PixV14
{
    /// <summary>
    /// Posts the JSON body to the base URL followed by the API method (complementoUrl), with Basic
    /// credentials from ChaveAutenticacao1 and ChaveAutenticacao2; the RestSharp response is
    /// returned as it came.
    /// </summary>
    public class RegistroPixOnlineFitBankApiComunicadorV14 : IRegistroOnlineCobrancaComunicador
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
        /// This API has no token step.
        /// </summary>
        public object ObterToken(object obj = null)
        {
            throw new NotImplementedException("Metodo Não implementado para esse Layout");
        }

        public object ExecutarRequisicao(Method method, object corpo, string complementoUrl = null)
        {
            // ServicePointManager is process-wide, so this forces TLS 1.2 for every later
            // connection in the process, not only this one.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            // The user and password are joined with a colon before encoding, e.g. keys "a" and "b"
            // encode "a:b"; a null key adds nothing.
            var credenciais = Convert.ToBase64String(Encoding.UTF8.GetBytes(ChaveAutenticacao1 + ":" + ChaveAutenticacao2));
            // Plain concatenation with no separator, so the base URI or complementoUrl must carry
            // the slash; a null complementoUrl leaves the base as is.
            var restClient = new RestClient(WsBaseUri + complementoUrl);
            var request = new RestRequest(method) { RequestFormat = WsFormat };
            request.AddHeader("Content-Type", "application/json");
            request.AddHeader("Authorization", "Basic " + credenciais);
            // AddBody serializes corpo using RequestFormat, which is JSON here.
            request.AddBody(corpo);

            // Execute reports HTTP and transport failures inside the response instead of throwing,
            // so callers must check its status.
            return restClient.Execute(request);
        }
    }
}

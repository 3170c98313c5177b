/*
 * Sends one JSON HTTP request with RestSharp and returns the raw response as an object. The caller
 * assigns the connection properties before each call, and ExecutarRequisicao reads only WsBaseUri
 * from them.
 */
using System;
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using RestSharp;
using System.Security.Cryptography.X509Certificates;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBradesco.PagarMeV1
{
    public class RegistroBoletoOnlineBradescoPagarMeComunicadorV1 : IRegistroOnlineCobrancaComunicador
    {
        public string WsBaseUri { get; set; }
        public string ChaveAutenticacao1 { get; set; }
        public string ChaveAutenticacao2 { get; set; }
        public string ChaveAutenticacao3 { get; set; }
        public DataFormat WsFormat { get => DataFormat.Json; }
        public string Token { get; set; }
        public string Identificador { get; set; }
        public X509Certificate2 Certificado { get; set; }
        public EnumTipoAmbienteProcessoApi TipoDeAmbiente { get; set; }
        public List<IParametroApi> ParametrosApi { get; set; }

        public object ObterToken(object obj = null)
        {
            throw new NotImplementedException("Metodo Não implementado para esse Layout");
        }

        public object ExecutarRequisicao(Method method, object corpo, string complementoUrl = null)
        {
            // Plain concatenation with no separator added, so the suffix must carry its own slash:
            // base "x/" plus "cob/1" gives "x/cob/1".
            var uri = string.IsNullOrEmpty(complementoUrl) ? WsBaseUri : WsBaseUri + complementoUrl;
            var client = new RestClient(uri);
            var request = new RestRequest { Method = method, RequestFormat = DataFormat.Json };
            // GET requests carry no body; for any other method the object is serialized as JSON.
            if (method != Method.GET) request.AddBody(corpo);

            // Execute reports HTTP error codes in the response instead of throwing.
            var result = client.Execute(request);

            // Returned as object; callers cast it back to IRestResponse.
            return result;
        }
    }
}

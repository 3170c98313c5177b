/*
 * Makes the HTTP calls for the Serasa V1.4 integration with RestSharp, driven by the settable
 * properties a caller fills in first. ObterToken sends ChaveAutenticacao1 and ChaveAutenticacao2
 * as Basic credentials and returns either a deserialized TokenSerasaV14 or an error string.
 * ExecutarRequisicao sends whatever the caller has placed in Token as a Bearer credential. Both
 * methods read WsBaseUri, but ObterToken posts to it as is while ExecutarRequisicao appends a
 * path, so its value must suit the call about to be made.
 */
using System;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using RestSharp;
using RestSharp.Deserializers;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.OnlineApis.Serasa.V14
{
    public class IntegracaoAdminCreditoOnlineSerasaComunicadorV14 : IIntegracaoAdminCreditoOnlineComunicador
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

        public object ObterToken(object obj = null)
        {
            // The POST goes to WsBaseUri exactly as set, with no path appended and no body added.
            var client = new RestClient(WsBaseUri);

            var request = new RestRequest(Method.POST);

            var login = ChaveAutenticacao1;
            var senha = ChaveAutenticacao2;
            var encodingCredentials = Encoding.UTF8;

            // Example: login "ab" and senha "cd" give "ab:cd", whose UTF-8 bytes encode to
            // "YWI6Y2Q=", sent as "Basic YWI6Y2Q=".
            var credentials = string.Concat( login, ":", senha );
            var base64Credentials = Convert.ToBase64String( encodingCredentials.GetBytes( credentials ) );

            request.AddHeader("Authorization", "Basic " + base64Credentials);
            request.AddHeader("Content-Type", "application/json");
            request.RequestFormat = WsFormat;

            IRestResponse response = client.Execute(request);

            // Only 201 Created counts as success; any other status, 200 included, yields a string
            // holding the numeric status and the content after RemovaSimbolos, with double quotes
            // turned into spaces. Callers must check the returned object's type.
            var retorno = response.StatusCode == HttpStatusCode.Created ? new JsonDeserializer().Deserialize<TokenSerasaV14>(response) : (object)
                string.Format("Erro: na tentativa de obtenção do Token [{0} - {1}]", response.StatusCode.To<int>(), response.Content.RemovaSimbolos().Replace("\"", " "));
            
            return retorno;
        }

        /// <summary>
        /// Token must already hold the bearer value; it is sent as is, so an unset Token produces
        /// "Bearer " with nothing after it.
        /// </summary>
        public object ExecutarRequisicao(Method method, object corpo, string complementoUrl = null)
        {
            // Plain concatenation: base "B" plus "/x" gives "B/x", with no separator inserted, so
            // complementoUrl must supply its own leading slash.
            var wsBaseEndPoint = string.IsNullOrEmpty(complementoUrl) ? WsBaseUri : WsBaseUri + complementoUrl;
            var client = new RestClient(wsBaseEndPoint);

            var request = new RestRequest
            {
                Method = method,
                RequestFormat = this.WsFormat,
            };

            request.AddHeader("Content-Type", "application/json");
            request.AddHeader("Authorization", "Bearer " + Token);
            // corpo is not sent as a body; only its ToString text travels, in this header, and a
            // null corpo passes null as the header value.
            request.AddHeader("X-Document-id", corpo != null ? corpo.ToString() : null);
            
            request.RequestFormat = WsFormat;

            // The raw IRestResponse is returned as object without checking its status; the caller
            // inspects it.
            return client.Execute(request);
        }
    }
}

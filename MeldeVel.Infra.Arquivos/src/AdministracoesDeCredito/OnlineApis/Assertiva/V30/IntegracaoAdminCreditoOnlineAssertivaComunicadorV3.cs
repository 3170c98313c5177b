/*
 * Talks to the score provider over HTTP with RestSharp in two steps: ObterToken trades the client
 * id and secret for a client-credentials token, and ExecutarRequisicao sends an authorized
 * request. The two share state only through the settable properties. ObterToken does not write
 * Token, so the caller must put the token into Token before calling ExecutarRequisicao.
 */
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using RestSharp;
using RestSharp.Deserializers;
using System;
using System.Security.Cryptography.X509Certificates;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.OnlineApis.Assertiva.V30
{
    public class IntegracaoAdminCreditoOnlineAssertivaComunicadorV3 : IIntegracaoAdminCreditoOnlineComunicador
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

        /// <summary>
        /// Uses WsBaseUri as the full token endpoint, whereas ExecutarRequisicao treats it as a
        /// base, so it must be set differently for each call. The result is either an error string
        /// or a TokenAssertivaV3, so callers must check its type.
        /// </summary>
        public object ObterToken(object obj = null)
        {

            var client = new RestClient(this.WsBaseUri);
            var request = new RestRequest(Method.POST);

            // For example, keys "abc" and "xyz" give "abc:xyz", which encodes to "YWJjOnh5eg==".
            var InfoAutenticacao = ChaveAutenticacao1 + ":" + ChaveAutenticacao2;
            var InfoAutenticacaoBase64 = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(InfoAutenticacao));
            request.AddHeader("Authorization", "Basic " + InfoAutenticacaoBase64);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddObject(new { grant_type = "client_credentials" });
            request.RequestFormat = this.WsFormat;

            IRestResponse response = client.Execute(request);
            // Any status other than 200, including other 2xx codes, is reported as an error string
            // holding the numeric code and the body, with double quotes turned into spaces.
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return string.Format("Erro: na tentativa de obtenção do Token [{0} - {1}]", response.StatusCode.To<int>(), response.Content.RemovaSimbolos().Replace("\"", " "));
            }
            else
            {
                return new JsonDeserializer().Deserialize<TokenAssertivaV3>(response);
            }
        }
        /// <summary>
        /// The suffix is appended with no separator, so it must carry its own leading slash; the
        /// raw IRestResponse is returned without any status check.
        /// </summary>
        public object ExecutarRequisicao(Method method, object corpo, string complementoUrl = null)
        {
            var uri = string.IsNullOrEmpty(complementoUrl) ? this.WsBaseUri : this.WsBaseUri + complementoUrl;

            var client = new RestClient(uri);

            var request = new RestRequest()
            {
                Method = method,
                RequestFormat = this.WsFormat
            };
            // Token is sent as the whole header value with no scheme prefix added here.
            request.AddHeader("Authorization", this.Token);

            if (corpo != null)
            {
                request.AddJsonBody(corpo);
            }
            request.RequestFormat = this.WsFormat;
            return client.Execute(request);
        }
    }
}

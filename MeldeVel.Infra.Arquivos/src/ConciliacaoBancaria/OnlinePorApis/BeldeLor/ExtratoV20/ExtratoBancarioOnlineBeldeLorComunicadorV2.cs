/*
 * Sends the HTTP calls for the statement API. ObterToken posts the client id and secret as Basic
 * authentication to WsBaseUri and returns either the token or the error DTO. ExecutarRequisicao
 * sends a query to WsBaseUri plus a path, carrying Token, fixed partner and Accept headers, and
 * the client certificate. The caller fills the properties before each call and repoints WsBaseUri
 * between calls: the token endpoint for ObterToken, the query base for ExecutarRequisicao. When
 * Simulacao is set, it answers queries and token requests throw.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using Newtonsoft.Json;
using RestSharp;
using RestSharp.Deserializers;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis.BeldeLor.ExtratoV20
{
    public class ExtratoBancarioOnlineBeldeLorComunicadorV2 : IExtratoBancarioOnlineComunicador, IProcessoOnlineComunicador, IComunicadorComSimulacao
    {
        #region Propriedades

        public SimulacaoDeApi Simulacao { get; set; }
        public string WsBaseUri { get; set; }
        public string ChaveAutenticacao1 { get; set; }
        public string ChaveAutenticacao2 { get; set; }
        public string ChaveAutenticacao3 { get; set; }
        public DataFormat WsFormat { get { return DataFormat.Json; } }
        public string Token { get; set; }
        public string Identificador { get; set; }
        public X509Certificate2 Certificado { get; set; }
        public EnumTipoAmbienteProcessoApi TipoDeAmbiente { get; set; }
        public List<IParametroApi> ParametrosApi { get; set; }
        public List<ContasApi> ContasApi { get; set; }
        /// <summary>
        /// Sent in a request header only when TipoDeAmbiente is Teste.
        /// </summary>
        private static string MciPadraoTeste => "178961031";

        #endregion

        #region Métodos 

        /// <summary>
        /// Returns either a TokenBeldeLorExtrato or an ErroTokenBeldeLorExtratoApi,
        /// chosen only by whether the status is 200, so callers must check the runtime type.
        /// </summary>
        public object ObterToken(object obj = null)
        {
            // A simulated communicator has no token endpoint, so asking for one is an error rather
            // than a silent empty result.
            if (Simulacao != null)
                throw SimulacaoDeApi.ErroDeObtencaoDeToken();

            var clientId = ChaveAutenticacao1;
            var clientSecret = ChaveAutenticacao2;
            var encoding = Encoding.UTF8;

            string credenciais = clientId + ":" + clientSecret;
            // Basic authentication is "id:secret" in UTF-8, then Base64-encoded.
            var tokenDeAutenticacao = Convert.ToBase64String(encoding.GetBytes(credenciais));

            // Uses WsBaseUri as-is, so the caller must point it at the token endpoint before this
            // call and back at the query base afterwards.
            var client = new RestClient(WsBaseUri);
            var request = new RestRequest(Method.POST);
            request.AddHeader("Authorization", "Basic " + tokenDeAutenticacao);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");

            request.AddParameter("grant_type", "client_credentials");
            request.AddParameter("scope", "extrato-info");
            var restResponse = client.Execute(request);

            object retorno;
            // Any status other than 200 is read with the error shape, including 201 or a body that
            // is not JSON.
            if (restResponse.StatusCode != HttpStatusCode.OK)
                retorno = new JsonDeserializer().Deserialize<ErroTokenBeldeLorExtratoApi>(restResponse);
            else
                retorno = new JsonDeserializer().Deserialize<TokenBeldeLorExtrato>(restResponse);

            return retorno;
        }

        public object ExecutarRequisicao(Method method, object corpo, string complementoUrl = null)
        {
            var requestApi = CriarRequisicao(method);

            // The request is built before this check so the simulator receives the same headers as
            // a real call.
            if (Simulacao != null) return Simulacao.Responder(requestApi);

            // The certificate is attached as a TLS client certificate on each call, so Certificado
            // must be set before querying.
            var restClient = new RestClient(ObterUriDaRequisicao(complementoUrl)) { ClientCertificates = new X509Certificate2Collection { Certificado } };
            return restClient.Execute(requestApi);
        }

        private RestRequest CriarRequisicao(Method method)
        {
            var requestApi = new RestRequest(method) { RequestFormat = WsFormat };

            // Token is sent verbatim, so it must already hold the type prefix, as built by the
            // caller ("type access_token").
            requestApi.AddHeader("Authorization", Token);
            requestApi.AddHeader("x-bb-portal-devx-cnpj-parceiro", "<CNPJ_PARCEIRO>");
            requestApi.AddHeader("Accept", "application/json");
            AdicionarMciDeTesteSeNecessario(requestApi);
            return requestApi;
        }

        private string ObterUriDaRequisicao(string complementoUrl)
        {
            // Base and complement are joined with no separator, so the complement must start with
            // "/".
            return string.IsNullOrEmpty(complementoUrl) ? WsBaseUri : WsBaseUri + complementoUrl;
        }

        private void AdicionarMciDeTesteSeNecessario(IRestRequest requestApi)
        {
            if (TipoDeAmbiente != EnumTipoAmbienteProcessoApi.Teste) return;

            requestApi.AddHeader("x-br-com-bb-ipa-mciteste", MciPadraoTeste);
        }
        #endregion
    }
};

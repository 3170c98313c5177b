/*
 * Talks to a batch Pix payment REST API through RestSharp. ObterToken runs an OAuth
 * client-credentials request with keys 1 and 2 as Basic authentication. It returns either the
 * deserialized token or an error string, and it does not throw on HTTP failure. ExecutarRequisicao
 * builds a request carrying Token, key 3, an optional contrato parameter and an optional JSON
 * body. It hands that request to Simulacao when one is set, and otherwise sends it with the client
 * certificate. Both calls use WsBaseUri as their base, so the caller must point it at the matching
 * endpoint and fill in the credentials before each call.
 */
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using RestSharp;
using RestSharp.Deserializers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BeldeLor.PagBbV12
{
    public class PagamentoOnlinePagBbComunicadorV12 : IPagamentoOnlineComunicador, IComunicadorComSimulacao
    {
        /// <summary>
        /// Name of the query parameter that carries ChaveAutenticacao3 on every API request.
        /// </summary>
        private const string NomeDaChaveDaApi = "gw-dev-app-key";
        
        /// <summary>
        /// Matched against ParametrosApi names case-insensitively after trimming, so " Contrato "
        /// also matches.
        /// </summary>
        public const string NomeDoParametroContrato = "contrato";
        
        /// <summary>
        /// When non-null, ObterToken throws and ExecutarRequisicao returns Simulacao.Responder's
        /// result without any network call.
        /// </summary>
        public SimulacaoDeApi Simulacao { get; set; }

        public string WsBaseUri { get; set; }

        public string ChaveAutenticacao1 { get; set; }

        public string ChaveAutenticacao2 { get; set; }

        public string ChaveAutenticacao3 { get; set; }

        public DataFormat WsFormat => DataFormat.Json;

        /// <summary>
        /// Sent verbatim as the Authorization header, so it must already include the scheme prefix.
        /// </summary>
        public string Token { get; set; }

        public string Identificador { get; set; }

        public X509Certificate2 Certificado { get; set; }

        public EnumTipoAmbienteProcessoApi TipoDeAmbiente { get; set; }

        public List<IParametroApi> ParametrosApi { get; set; }

        /// <summary>
        /// Space-separated scopes, sent as the scope form field of every token request.
        /// </summary>
        private readonly string _escopoPadraoPix = "pagbb.pix-requisicao pagbb.requisicao pagbb.pix-info";

        public string Escopo { get; set; }

        #region [Métodos de acesso]

        public object ObterToken(object obj = null)
        {
            if (Simulacao != null)
                throw SimulacaoDeApi.ErroDeObtencaoDeToken();

            // O Client ID e o Client Secret do desenvolvedor 
            // devem ser codificados em Base64 no formato
            // <client-id>:<client-secret>
            var autenticacao = $"{ChaveAutenticacao1}:{ChaveAutenticacao2}";

            // Codificação Base 64
            var autenticacaoEmBase64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(autenticacao));
            
            // No client certificate is attached here, unlike ExecutarRequisicao.
            var client = new RestClient(WsBaseUri);

            var request = new RestRequest(Method.POST);
            request.AddHeader("Authorization", "Basic " + autenticacaoEmBase64);
            request.AddHeader("Accept", "application/json");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");

            request.AddParameter("grant_type", "client_credentials");
            request.AddParameter("scope", _escopoPadraoPix);

            IRestResponse response = client.Execute(request);

            // Only 200 and 201 are accepted; any other status produces the error string instead of
            // a token.
            var statusCodAceitos = new List<HttpStatusCode> { HttpStatusCode.OK, HttpStatusCode.Created };
            if (statusCodAceitos.Contains(response.StatusCode))
                return new JsonDeserializer().Deserialize<TokenPagBbV12>(response);

            else
                return $"Erro: na tentativa de obtenção do Token [{response.StatusCode.To<int>()} - {response.Content.RemovaSimbolos().Replace("\"", " ")}]";

        }

        /// <summary>
        /// Returns the simulated response or the raw IRestResponse without checking its status, so
        /// the caller must inspect it.
        /// </summary>
        public object ExecutarRequisicao(Method method, object corpo, string complementoUrl = null)
        {
            // The request is built before the simulation check so a simulation sees the same
            // headers, query parameters and body a real call would send.
            var request = CriarRequisicao(method, corpo);

            if (Simulacao != null)
                return Simulacao.Responder(request);

            var uriServidor = ObterUriDoServidor(complementoUrl);
            var client = new RestClient(uriServidor)
            {
                ClientCertificates = new X509Certificate2Collection { Certificado }
            };

            return client.Execute(request);
        }

        private RestRequest CriarRequisicao(Method method, object corpo)
        {
            var request = new RestRequest(method)
            {
                RequestFormat = WsFormat
            };

            request.AddHeader("Authorization", Token);
            request.AddHeader("x-bb-portal-devx-cnpj-parceiro", "00000000000000");
            request.AddHeader("Accept", "application/json");
            request.AddQueryParameter(NomeDaChaveDaApi, ChaveAutenticacao3);
            AdicionarContratoSeNecessario(request);
            AdicionarCorpoSeNecessario(request, corpo);
            return request;
        }

        /// <summary>
        /// Joins base and path with exactly one slash: "base/v1/" plus "/lotes" gives
        /// "base/v1/lotes". An empty path returns the base with its trailing slash removed, and a
        /// null base becomes an empty string.
        /// </summary>
        private string ObterUriDoServidor(string complementoUrl)
        {
            string uriServidor = WsBaseUri?.TrimEnd('/') ?? string.Empty;
            return string.IsNullOrEmpty(complementoUrl)
                ? uriServidor
                : $"{uriServidor}/{complementoUrl.TrimStart('/')}";
        }

        /// <summary>
        /// Adds contrato only when such a parameter exists; its value is sent as stored, even if
        /// empty.
        /// </summary>
        private void AdicionarContratoSeNecessario(IRestRequest requisicao)
        {
            IParametroApi parametroContrato = ObterParametroPor(NomeDoParametroContrato);
            if (parametroContrato == null) return;
            requisicao.AddQueryParameter(NomeDoParametroContrato, parametroContrato.Valor);
        }

        /// <summary>
        /// The body is added only when corpo's text is non-empty, and it is sent as-is, so corpo
        /// must already be serialized JSON.
        /// </summary>
        private static void AdicionarCorpoSeNecessario(IRestRequest requisicao, object corpo)
        {
            string conteudoCorpo = corpo?.ToString();
            if (string.IsNullOrEmpty(conteudoCorpo)) return;
            requisicao.AddParameter("application/json", conteudoCorpo, ParameterType.RequestBody);
        }

        /// <summary>
        /// With duplicate names the first match wins; a null list yields null.
        /// </summary>
        private IParametroApi ObterParametroPor(string nome)
        {
            return ParametrosApi?.FirstOrDefault(x => string.Equals(x.Nome?.Trim(), nome, StringComparison.OrdinalIgnoreCase));
        }

        #endregion
    }
}

/*
 * Talks to the BB batch payment API through RestSharp. ObterToken exchanges the client id and
 * secret for an OAuth token, and ExecutarRequisicao sends authenticated JSON calls that carry the
 * client certificate. State is shared through properties set beforehand: WsBaseUri, the keys,
 * Token, Certificado and TipoDeAmbiente. When Simulacao is set, token retrieval throws and
 * requests are answered by the simulation instead of the network.
 */
using Newtonsoft.Json;
using RestSharp;
using RestSharp.Deserializers;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography.X509Certificates;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BeldeLor.SisPagV10
{
    public class PagamentoOnlineBbComunicadorV1 : IPagamentoOnlineComunicador, IComunicadorComSimulacao
    {
        public SimulacaoDeApi Simulacao { get; set; }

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
        /// Chooses the application key sent on every request from TipoDeAmbiente; any value other
        /// than Teste gets the production key.
        /// </summary>
        private string AplicacaoId => TipoDeAmbiente == EnumTipoAmbienteProcessoApi.Teste ? "APP_KEY_TESTE_PLACEHOLDER" : "APP_KEY_PRODUCAO_PLACEHOLDER";
        private string KeyApi => "gw-dev-app-key";

        public List<IParametroApi> ParametrosApi { get; set; }
        public string Escopo { get; set; }



        /// <summary>
        /// Posts a client_credentials grant to WsBaseUri, so at this point WsBaseUri must hold the
        /// token URL, not the payments URL. Returns a TokenBbSisPag on 200 or 201 and an error
        /// string on any other status, so callers must check the type of the result.
        /// </summary>
        public object ObterToken(object obj = null)
        {
            if (Simulacao != null) throw SimulacaoDeApi.ErroDeObtencaoDeToken();

            var clientId = ChaveAutenticacao1;
            var clientSecret = ChaveAutenticacao2;


            var encoding = System.Text.Encoding.UTF8;
            var todoConatenado = $"{clientId}:{clientSecret}";
            // The Basic auth value is the Base64 of id:secret; for example, id "a" and secret "b"
            // give "a:b", which encodes to "YTpi".
            var Base64Auth = Convert.ToBase64String(encoding.GetBytes(todoConatenado));
            var client = new RestClient($"{WsBaseUri}");
            var request = new RestRequest(Method.POST);
            request.AddHeader("Authorization", "Basic " + Base64Auth);
            request.AddHeader("Accept", "application/json");
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddParameter("grant_type", "client_credentials");
            request.AddParameter("scope", "pagamentos-lote.lotes-requisicao pagamentos-lote.transferencias-info pagamentos-lote.transferencias-requisicao pagamentos-lote.cancelar-requisicao pagamentos-lote.lotes-info pagamentos-lote.pagamentos-guias-sem-codigo-barras-info pagamentos-lote.pagamentos-info pagamentos-lote.pagamentos-guias-sem-codigo-barras-requisicao pagamentos-lote.pagamentos-codigo-barras-info pagamentos-lote.boletos-requisicao pagamentos-lote.guias-codigo-barras-info pagamentos-lote.guias-codigo-barras-requisicao pagamentos-lote.transferencias-pix-info pagamentos-lote.transferencias-pix-requisicao pagamentos-lote.pix-info pagamentos-lote.boletos-info");

            var response = client.Execute(request);
            var ListaHttpStatusc = new List<HttpStatusCode>
                {
                    HttpStatusCode.OK,
                    HttpStatusCode.Created
                };
            // Any other status, e.g. 401, returns "Erro: na tentativa de obtenção do Token [401 -
            // ...]", with the body passed through RemovaSimbolos and its double quotes replaced by
            // spaces.
            if (!ListaHttpStatusc.Contains(response.StatusCode))
                return string.Format("Erro: na tentativa de obtenção do Token [{0} - {1}]", response.StatusCode.To<int>(), response.Content.RemovaSimbolos().Replace("\"", " "));

            var deserial = new JsonDeserializer();
            var resultado = deserial.Deserialize<TokenBbSisPag>(response);
            return resultado;
        }

        /// <summary>
        /// Builds the request first so that a simulation receives the same headers and body as a
        /// live call; only after that check is the URL resolved and the certificate attached.
        /// Returns the raw RestSharp response without checking its status.
        /// </summary>
        public object ExecutarRequisicao(Method method, object corpo, string complementoUrl = null)
        {
            var request = CriarRequisicao(method, corpo);

            if (Simulacao != null) return Simulacao.Responder(request);

            var uri = ObterUriDaRequisicao(complementoUrl);
            var clients = new RestClient(uri)
            {
                ClientCertificates = new X509CertificateCollection { Certificado },
            };
            var response = clients.Execute(request);
            return response;
        }

        private RestRequest CriarRequisicao(Method method, object corpo)
        {
            var request = new RestRequest(method) { RequestFormat = WsFormat };
            // Token is sent verbatim with no scheme prefix added here, so it must already carry
            // one if the server requires it.
            request.AddHeader("Authorization", Token);
            request.AddHeader("x-bb-portal-devx-cnpj-parceiro", "CNPJ_PARCEIRO_PLACEHOLDER");
            request.AddHeader("Accept", "application/json");
            // The application key goes on every call as the query parameter gw-dev-app-key.
            request.AddQueryParameter(KeyApi, AplicacaoId);
            AdicionarCorpo(request, corpo);
            return request;
        }
        private string ObterUriDaRequisicao(string complementoUrl)
        {
            if (string.IsNullOrEmpty(complementoUrl)) return WsBaseUri;
            return $"{WsBaseUri.TrimEnd('/')}/{complementoUrl.TrimStart('/')}";
        }
        private static void AdicionarCorpo(IRestRequest requestApi, object corpo)
        {
            // Relies on ToString, so corpo must already be serialized JSON text; null or empty
            // text sends no body.
            var serializado = corpo?.ToString();
            if (string.IsNullOrEmpty(serializado)) return;
            requestApi.AddParameter("application/json", serializado, ParameterType.RequestBody);
        }
    }
}

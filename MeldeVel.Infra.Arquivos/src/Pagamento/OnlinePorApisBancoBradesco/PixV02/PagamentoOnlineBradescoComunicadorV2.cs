/*
 * Talks to a Pix payment API over RestSharp, presenting Certificado as a client certificate on
 * each connection. ObterToken posts a client-credentials grant to WsBaseUri. ExecutarRequisicao
 * sends JSON requests built by CriarRequisicao, which copies Token into the Authorization header,
 * so Token must be set first. With Simulacao set, ObterToken throws and ExecutarRequisicao returns
 * the simulation's answer instead of calling the network.
 */
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis;
using RestSharp;
using RestSharp.Deserializers;
using System;
using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoBradesco.PixV02.Retorno;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApisBancoBradesco.PixV02
{
    public class PagamentoOnlineBradescoComunicadorV2 : IPagamentoOnlineComunicador, IComunicadorComSimulacao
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
        public List<IParametroApi> ParametrosApi { get; set; }
        public string Escopo { get; set; }

        /// <summary>
        /// Returns the deserialized token type on HTTP 200 and a RetornoErroTokenBradesco
        /// otherwise, both typed as object, so callers must check the runtime type.
        /// </summary>
        public object ObterToken(object obj = null)
        {
            if (Simulacao != null) throw SimulacaoDeApi.ErroDeObtencaoDeToken();

            var client = new RestClient(WsBaseUri)
            { ClientCertificates = new X509Certificate2Collection(Certificado) };

            // Monta a solicitação
            var request = new RestRequest(Method.POST);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            // Form-encoded grant: ChaveAutenticacao1 goes as client_id, ChaveAutenticacao2 as
            // client_secret and Escopo as scope.
            request.AddParameter("grant_type", "client_credentials");
            request.AddParameter("client_id", ChaveAutenticacao1);
            request.AddParameter("client_secret", ChaveAutenticacao2);
            request.AddParameter("scope", Escopo);
            request.RequestFormat = WsFormat;

            var response = client.Execute(request);

            switch (response.StatusCode)
            {
                case HttpStatusCode.OK:
                    return new JsonDeserializer().Deserialize<TokenBradesco>(response);

                default:
                    // A body with no '{' is not JSON, so the error is built from RestSharp's
                    // ErrorMessage and the numeric status, e.g. HttpStatusCode.Unauthorized
                    // becomes code "401".
                    if (!response.Content.Contains("{"))
                        return new RetornoErroTokenBradesco()
                        {
                            message = response.ErrorMessage,
                            code = Convert.ToInt32(response.StatusCode).ToString()
                        };
                    var retorno = new JsonDeserializer().Deserialize<RetornoErroTokenBradesco>(response);
                    // A JSON error body without its own code gets the HTTP status number, so every
                    // error return carries a non-empty code.
                    if (string.IsNullOrEmpty(retorno.code))
                    {
                        retorno.code = Convert.ToInt32(response.StatusCode).ToString();
                    }
                    return retorno;
            }
        }
        public object ExecutarRequisicao(Method method, object corpo, string complementoUrl = null)
        {
            // Plain concatenation with no separator inserted, so complementoUrl must supply any
            // slash between base and path.
            var url = string.IsNullOrEmpty(complementoUrl)
                ? WsBaseUri
                : WsBaseUri + complementoUrl;

            // Built before the simulation check so a simulation receives exactly the headers and
            // body a real call would send.
            var request = CriarRequisicao(method, corpo);
            if (Simulacao != null) return Simulacao.Responder(request);

            var client = new RestClient(url)
            { ClientCertificates = new X509Certificate2Collection(Certificado) };
            var response = client.Execute(request);
            return response;
        }

        private RestRequest CriarRequisicao(Method method, object corpo)
        {
            var request = new RestRequest(method) { RequestFormat = WsFormat };
            // Token is sent verbatim as the Authorization value; nothing is prefixed here.
            request.AddHeader("Authorization", Token);
            request.AddHeader("Content-Type", "application/json");
            if (corpo != null)
                request.AddJsonBody(corpo);
            return request;
        }
    }
}

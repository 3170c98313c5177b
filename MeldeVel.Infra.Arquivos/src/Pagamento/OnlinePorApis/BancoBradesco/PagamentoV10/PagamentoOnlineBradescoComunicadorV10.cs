/*
 * Sends requests to a payment HTTP API over mutual TLS, presenting Certificado as the client
 * certificate. ObterToken posts an OAuth2 client-credentials form to WsBaseUri and returns either
 * a parsed token or an error object. ExecutarRequisicao sends JSON requests built by
 * CriarRequisicao and returns the raw response. Both depend on the properties the caller sets
 * beforehand: Token must already be set for authorized calls, and ParametrosApi must not be null.
 * When Simulacao is set, no network call is made: fetching a token throws, and requests are
 * answered by the simulation.
 */
using RestSharp;
using System;
using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoBradesco.PagamentoV10.Retorno;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using RestSharp.Deserializers;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoBradesco.PagamentoV10
{
    public class PagamentoOnlineBradescoComunicadorV10 : IPagamentoOnlineComunicador
    {
        public SimulacaoDeApi Simulacao { get; set; }

        public string WsBaseUri { get; set; }

        public string ChaveAutenticacao1 { get; set; }

        public string ChaveAutenticacao2 { get; set; }

        public string ChaveAutenticacao3 { get; set; }

        public RestSharp.DataFormat WsFormat => RestSharp.DataFormat.Json;

        public string Token { get; set; }

        public string Identificador { get; set; }

        public X509Certificate2 Certificado { get; set; }

        public EnumTipoAmbienteProcessoApi TipoDeAmbiente { get; set; }

        public List<IParametroApi> ParametrosApi { get; set; }

        public string Escopo { get; set; }

        public object ObterToken(object obj = null)
        {
            // A token cannot be simulated, so this throws before any client is built or any
            // request is sent.
            if (Simulacao != null) throw SimulacaoDeApi.ErroDeObtencaoDeToken();

            // WsBaseUri is used unchanged here, so for this call it must be the full token
            // endpoint.
            var restClient = new RestClient(WsBaseUri)
                             {ClientCertificates = new X509Certificate2Collection(Certificado)};

            var restRequest = new RestRequest(RestSharp.Method.POST);

            restRequest.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            // The credentials go as form fields: ChaveAutenticacao1 is the client id and
            // ChaveAutenticacao2 the secret.
            restRequest.AddParameter("grant_type", "client_credentials");
            restRequest.AddParameter("client_id", ChaveAutenticacao1);
            restRequest.AddParameter("client_secret", ChaveAutenticacao2);
            restRequest.AddParameter("scope", Escopo);

            restRequest.RequestFormat = WsFormat;

            var retorno = restClient.Execute(restRequest);

            // The return type is object, so callers must test for TokenBradescoV10 or
            // RetornoErroBradescoV10.
            switch (retorno.StatusCode)
            {
                case HttpStatusCode.OK:
                    return new JsonDeserializer().Deserialize<TokenBradescoV10>(retorno);
                default:


                    // A body without "{" is not JSON, so the error is built from RestSharp's
                    // message and the numeric status. For example, a 503 gives httpCode "503", and
                    // a transport failure with status 0 gives "0".
                    if (!retorno.Content.Contains("{"))
                        return
                            new RetornoErroBradescoV10
                            {
                                error_description = retorno.ErrorMessage,
                                httpCode = Convert.ToInt32(retorno.StatusCode).ToString()
                            };

                    RetornoErroBradescoV10 erroBradesco =
                        new JsonDeserializer().Deserialize<RetornoErroBradescoV10>(retorno);

                    // A JSON error body may omit httpCode, so the HTTP status fills it in. For
                    // example, a 401 gives "401".
                    if (string.IsNullOrEmpty(erroBradesco.httpCode))
                    {
                        //Tratar como erro Http
                        erroBradesco.httpCode = Convert.ToInt32(retorno.StatusCode).ToString();
                    }

                    return erroBradesco;
            }
        }


        public object ExecutarRequisicao(RestSharp.Method method, object corpo, string complementoUrl = null)
        {
            // The suffix is appended with no separator, so either WsBaseUri or complementoUrl must
            // supply the slash.
            var url = string.IsNullOrEmpty(complementoUrl) ? WsBaseUri : WsBaseUri + complementoUrl;

            // The request is built before the simulation check, so the simulation sees the same
            // headers, parameters and body as a real call.
            var restRequest = CriarRequisicao(method, corpo);

            if (Simulacao != null)
            {
                return Simulacao.Responder(restRequest);
            }

            var restClient = new RestClient(url)
                             {ClientCertificates = new X509Certificate2Collection(Certificado)};


            var retorno = restClient.Execute(restRequest);

            // The response is returned unparsed, and status handling is left to the caller.
            return retorno;
        }

        private RestRequest CriarRequisicao(RestSharp.Method method, object corpo)
        {
            var restRequest = new RestRequest(method) {RequestFormat = WsFormat};

            // Token is sent exactly as stored, so it must already include any scheme prefix the
            // server expects.
            restRequest.AddHeader("Authorization", Token);


            // Every configured parameter is added to every request, and a null ParametrosApi
            // throws here.
            foreach (IParametroApi parametroApi in ParametrosApi)
            {
                restRequest.AddParameter(parametroApi.Nome, parametroApi.Valor);
            }

            if (corpo != null) restRequest.AddJsonBody(corpo);

            return restRequest;
        }
    }
}

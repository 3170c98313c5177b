/*
 * Talks to the Sicredi API over HTTP using RestSharp. The caller sets WsBaseUri, the three keys
 * and TipoDeAmbiente, then calls ObterToken, which posts a password grant and returns either a
 * TokenSicrediApi or a RetornoErroSicrediApiV10 as object, so the caller must test the type. Token
 * and ParametrosApi must be set before ExecutarRequisicao, which sends them as headers and returns
 * the raw IRestResponse without judging its status.
 */
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSicredi;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSicredi.ApiV10;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSicredi.ApiV10.Retornos;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using RestSharp;
using RestSharp.Deserializers;
using System;
using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography.X509Certificates;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSicredi.ApiV10
{
    public class RegistroBoletoOnlineSicrediComunicadorV1 : IRegistroOnlineCobrancaComunicador
    {
        #region atributos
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
        #endregion

        #region métodos
        public object ObterToken(object obj = null)
        {
            //Cria a requisição      
            var apiClient = new RestClient(WsBaseUri);
            var resource = TipoDeAmbiente == EnumTipoAmbienteProcessoApi.Teste ? "/sb/auth/openapi/token" : "/auth/openapi/token";
            var requestApi = new RestRequest(resource, Method.POST);
            requestApi.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            requestApi.AddHeader("x-api-key", ChaveAutenticacao3);
            requestApi.AddHeader("context", "COBRANCA");
            requestApi.AddHeader("Accept", "application/json");
            // AddObject turns each wrapper's public properties into request parameters, so these
            // four carry the user from key 1, the password from key 2, scope "cobranca" and grant
            // type "password".
            requestApi.AddObject(new Username<string>(ChaveAutenticacao1));
            requestApi.AddObject(new Password<string>(ChaveAutenticacao2));
            requestApi.AddObject(new Scope<string>("cobranca"));
            requestApi.AddObject(new GrantType<string>("password"));
            requestApi.RequestFormat = WsFormat;
            //executa a requisição
            IRestResponse restResponse = apiClient.Execute(requestApi);
            // Any status other than 200 yields an error object; a 200 reply is read as a
            // TokenSicrediApi.
            if (restResponse.StatusCode != HttpStatusCode.OK)
            {
                // A body without "{" is not treated as JSON, so the error is built by hand instead
                // of deserialized.
                if (string.IsNullOrEmpty(restResponse.Content) || !restResponse.Content.Contains("{"))//nao é um json?
                {
                    // Both error and message fall back from the body to ErrorMessage and then
                    // StatusDescription, and code holds the numeric status, so Unauthorized gives
                    // "401".
                    return new RetornoErroSicrediApiV10()
                    {
                        error = !string.IsNullOrEmpty(restResponse.Content) ? restResponse.Content : (!string.IsNullOrEmpty(restResponse.ErrorMessage) ? restResponse.ErrorMessage : restResponse.StatusDescription),
                        code = Convert.ToInt32(restResponse.StatusCode).ToString(),
                        message = string.IsNullOrEmpty(restResponse.Content) ? (!string.IsNullOrEmpty(restResponse.ErrorMessage) ? restResponse.ErrorMessage : restResponse.StatusDescription) : restResponse.Content
                    };
                }
                else return new JsonDeserializer().Deserialize<RetornoErroSicrediApiV10>(restResponse);
            }
            else return new JsonDeserializer().Deserialize<TokenSicrediApi>(restResponse);
        }
        public object ExecutarRequisicao(Method method, object corpo, string complementoUrl = null)
        {
            // Joining trims the slashes on both sides so exactly one remains, so ".../v1/boletos/"
            // plus "/abc" becomes ".../v1/boletos/abc".
            var urlFinal = string.IsNullOrEmpty(complementoUrl) ? WsBaseUri : $"{WsBaseUri.TrimEnd('/')}/{complementoUrl.TrimStart('/')}";
            var apiClient = new RestClient(urlFinal);
            // No resource is given, so the client URL built above is the full target.
            var requestApi = new RestRequest(method) { RequestFormat = WsFormat };
            //headers
            ParametrosApi.ForEach(o =>
            {
                // Each parameter becomes a header named by Nome, sent even when its value is
                // empty; ParametrosApi must not be null or ForEach throws.
                requestApi.AddHeader(o.Nome, o.Valor);
            });
            requestApi.AddHeader("x-api-key", ChaveAutenticacao3);
            // Token must already hold the access token from ObterToken, or the header carries an
            // empty bearer value.
            requestApi.AddHeader("Authorization", $"Bearer {Token}");
            requestApi.AddHeader("Content-Type", $"application/json");
            //Body
            requestApi.AddJsonBody(corpo);
            IRestResponse restResponse = apiClient.Execute(requestApi);
            // The raw response is returned unchecked, so the caller handles status codes and
            // deserialization.
            return restResponse;
        }
        #endregion
    }
}

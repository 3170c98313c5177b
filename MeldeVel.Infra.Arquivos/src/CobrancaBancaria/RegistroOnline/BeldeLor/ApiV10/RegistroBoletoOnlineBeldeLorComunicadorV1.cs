using System;
using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using RestSharp;
using RestSharp.Deserializers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BeldeLor.ApiV10
{
    /// <summary>
    /// Client of the bank's OAuth APIs: the token is asked with the client id and secret as Basic
    /// credentials and the scope in ChaveAutenticacao3; the calls send the stored token (already
    /// prefixed by its type) and the application key as the KeyApi query parameter.
    /// </summary>
    public class RegistroBoletoOnlineBeldeLorComunicadorV1 : IRegistroOnlineCobrancaComunicador, IComunicadorComSimulacao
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

        /// <summary>
        /// Name of the query parameter that carries the developer application key.
        /// </summary>
        public string KeyApi => "gw-dev-app-key";

        /// <summary>
        /// Outside the token call ChaveAutenticacao3 holds the application key.
        /// </summary>
        public virtual string AplicacaoId => ChaveAutenticacao3;

        public object ObterToken(object obj = null)
        {
            if (Simulacao != null)
                throw SimulacaoDeApi.ErroDeObtencaoDeToken();

            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            var client = new RestClient(WsBaseUri);
            if (Certificado != null)
                client.ClientCertificates = new X509Certificate2Collection { Certificado };

            var request = new RestRequest(Method.POST);
            var credenciais = Convert.ToBase64String(Encoding.UTF8.GetBytes(ChaveAutenticacao1 + ":" + ChaveAutenticacao2));
            request.AddHeader("Authorization", "Basic " + credenciais);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddParameter("grant_type", "client_credentials");
            request.AddParameter("scope", ChaveAutenticacao3);

            var response = client.Execute(request);
            return response.StatusCode == HttpStatusCode.OK || response.StatusCode == HttpStatusCode.Created
                ? ConverterToken(response)
                : ConverterErroDeToken(response);
        }

        protected virtual object ConverterToken(IRestResponse response)
        {
            return new JsonDeserializer().Deserialize<TokenBeldeLorApiV10>(response);
        }

        protected virtual object ConverterErroDeToken(IRestResponse response)
        {
            var erro = RemessaRegistroBoletoBeldeLorV1.ObterErroRetornoApi(response);
            erro.codigo = ((int)response.StatusCode).ToString();
            return erro;
        }

        public object ExecutarRequisicao(Method method, object corpo, string complementoUrl = null)
        {
            var request = new RestRequest(method) { RequestFormat = WsFormat };
            request.AddHeader("Authorization", Token ?? string.Empty);
            request.AddHeader("Accept", "application/json");
            // Queries pass an empty object or null: only a body with text is sent.
            var texto = corpo?.ToString();
            if (method != Method.GET && !string.IsNullOrEmpty(texto) && texto != typeof(object).FullName)
                request.AddParameter("application/json", texto, ParameterType.RequestBody);

            if (Simulacao != null)
                return Simulacao.Responder(request);

            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            var client = new RestClient(WsBaseUri + complementoUrl);
            if (Certificado != null)
                client.ClientCertificates = new X509Certificate2Collection { Certificado };
            return client.Execute(request);
        }
    }
}

/*
 * Makes the HTTP calls of the statement API with RestSharp, and every call presents the client
 * certificate in Certificado. Callers set the settable properties first. ObterToken is then called
 * with WsBaseUri pointing at the token endpoint, and Token must be filled before
 * ExecutarRequisicao, because CriarRequisicao copies it into the Authorization header. If
 * Simulacao is set, no network call happens.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis.BancoBradesco.ExtratoV10.Retorno;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using Newtonsoft.Json;
using RestSharp;
using RestSharp.Deserializers;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis.BancoBradesco.ExtratoV10
{
    public class ExtratoBancarioOnlineBancoBradescoComunicadorV1 : IExtratoBancarioOnlineComunicador
    {

        public SimulacaoDeApi Simulacao { get; set; }
        public string WsBaseUri { get; set; }
        public string ChaveAutenticacao1 { get; set; }
        public string ChaveAutenticacao2 { get; set; }
        public string ChaveAutenticacao3 { get; set; }
        public DataFormat WsFormat { get => DataFormat.Json; }
        public string Token { get; set; }
        public string Identificador { get; set; }
        public X509Certificate2 Certificado { get; set; }
        public EnumTipoAmbienteProcessoApi TipoDeAmbiente { get; set; }
        /// <summary>
        /// Posts client credentials as form fields. It returns the token type on status 200 and the
        /// error type on any other status, so callers have to check the runtime type of the result.
        /// </summary>
        public object ObterToken(object obj = null)
        {
            if (Simulacao != null)
                throw SimulacaoDeApi.ErroDeObtencaoDeToken();
            // WsBaseUri is used with nothing appended, so it must hold the token URI when this
            // method runs.
            var cliente = new RestClient(WsBaseUri);
            cliente.ClientCertificates = new X509Certificate2Collection();
            cliente.ClientCertificates.Add(Certificado);
            var request = new RestRequest()
            {
                RequestFormat = this.WsFormat,
                Method = Method.POST
            };

            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");

            request.AddParameter("grant_type", "client_credentials");
            request.AddParameter("client_id", ChaveAutenticacao1);
            request.AddParameter("client_secret", ChaveAutenticacao2);

            var response = cliente.Execute(request);

            // Parsing and reserializing with Formatting.None compacts the JSON body; a malformed
            // body makes Newtonsoft throw here.
            dynamic retorno = JsonConvert.DeserializeObject(response.Content);
            response.Content = JsonConvert.SerializeObject(retorno, Formatting.None);

            object resp;
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
                resp = new JsonDeserializer().Deserialize<ErroTokenBancoBradescoExtratoApiV1>(response);
            else
                resp = new JsonDeserializer().Deserialize<TokenBancoBradescoExtratoV1>(response);

            return resp;
        }

        /// <summary>
        /// For example, complementoUrl "agencia=1&amp;conta=2" targets WsBaseUri +
        /// "?agencia=1&amp;conta=2". The request is built before the simulation check, so a
        /// simulation receives the same Authorization header. The raw response is returned, not a
        /// typed object.
        /// </summary>
        public object ExecutarRequisicao(Method method, object corpo, string complementoUrl = null)
        {
            string url = (string.IsNullOrEmpty(complementoUrl) ? WsBaseUri : WsBaseUri + "?" + complementoUrl);
            var request = CriarRequisicao(method);
            if (Simulacao != null)
                return Simulacao.Responder(request);
            var cliente = new RestClient(url);
            cliente.ClientCertificates = new X509Certificate2Collection();
            cliente.ClientCertificates.Add(Certificado);
            var response = cliente.Execute(request);
            dynamic retorno = JsonConvert.DeserializeObject(response.Content);
            response.Content = JsonConvert.SerializeObject(retorno, Formatting.None);
            return response;
        }
        /// <summary>
        /// Token is sent exactly as stored, so it must already be the full Authorization value.
        /// </summary>
        private RestRequest CriarRequisicao(Method method)
        {
            var request = new RestRequest(method)
            {
                RequestFormat = DataFormat.Json
            };

            request.AddHeader("Authorization", Token);

            return request;
        }
        public List<IParametroApi> ParametrosApi { get; set; }

        public List<ContasApi> ContasApi { get; set; }
    }
}

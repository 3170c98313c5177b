/*
 * Sends requests to the Itaú API: ObterToken fetches an OAuth token with client credentials, and
 * ExecutarRequisicao sends a JSON call that carries that token. The caller must set the base URI,
 * the certificate, the keys and, before any call, the token and the Identificador, which picks the
 * header set in CriarRequisicao. When a simulation is attached, token requests fail at once and
 * other requests are answered by the simulation without reaching the network.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoItau.ApiV20.Retornos;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using RestSharp;
using RestSharp.Deserializers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoItau.ApiV20BC
{
    public class RegistroBoletoOnlineItauComunicadorV20Bc : IRegistroOnlineCobrancaComunicador, IProcessoOnlineComunicador, IComunicadorComSimulacao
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
        /// Posts a form-encoded client_credentials grant with key 1 as client id and key 3 as
        /// client secret. On any status other than 200 it returns a message string instead of
        /// throwing, for example a 401 gives "Erro: na tentativa de obtenção do Token [401 - …]",
        /// so callers must check whether the result is a string or a TokenItauApi.
        /// </summary>
        public object ObterToken(object obj = null)
        {
            if (this.Simulacao != null)
                throw SimulacaoDeApi.ErroDeObtencaoDeToken();

            var restClient = new RestClient(WsBaseUri)
            {
                ClientCertificates = new X509Certificate2Collection()
            };

            var request = new RestRequest(Method.POST);

            // The client certificate is attached to every token call; the request is sent with
            // whatever Certificado holds.
            restClient.ClientCertificates.Add(Certificado);

            string chaveAutenticacaoErp1 = this.ChaveAutenticacao1;
            string chaveAutenticacaoErp2 = this.ChaveAutenticacao3;

            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddObject(new RequestTokenGrantTypeItauApi<string>("client_credentials"));
            request.AddObject(new RequestTokenClientIdItauApi<string>(chaveAutenticacaoErp1));
            request.AddObject(new RequestTokenClientSecretItauApi<string>(chaveAutenticacaoErp2));
            request.RequestFormat = this.WsFormat;

            var response = restClient.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                string retornoErro = "Erro: na tentativa de obtenção do Token [" + response.StatusCode.To<int>() + " - " + response.Content.RemovaSimbolos().Replace("\"", " ") + "]";
                return retornoErro;
            }
            else
            {
                TokenItauApi retorno = new JsonDeserializer().Deserialize<TokenItauApi>(response);
                return retorno;
            }

        }

        /// <summary>
        /// The suffix is joined by plain concatenation with no separator added, so a base ending in
        /// "/v2" plus "/boletos" gives ".../v2/boletos", while a suffix without a leading slash
        /// would run into the last segment.
        /// </summary>
        public object ExecutarRequisicao(Method method, object corpo, string complementoUrl = null)
        {

            var urlCompleta = string.IsNullOrEmpty(complementoUrl) ? this.WsBaseUri : this.WsBaseUri + complementoUrl;

            // The request is built before the simulation check so the simulation gets the same
            // headers and body that a real call would send.
            var request = CriarRequisicao(method, corpo);

            if (this.Simulacao != null)
                return this.Simulacao.Responder(request);

            var restClient = new RestClient(urlCompleta)
            {
                ClientCertificates = new X509Certificate2Collection()
            };

            restClient.ClientCertificates.Add(Certificado);

            return restClient.Execute(request);
        }

        /// <summary>
        /// Chooses headers by comparing Identificador with the integer value of the process enum as
        /// text. Pix query and boleto registration use the plain correlation header, and
        /// registration also asks for JSON. Any other identifier adds key 1 as the API key and
        /// reuses one correlation id as the flow id. Token goes into Authorization as is, with no
        /// prefix added here.
        /// </summary>
        private RestRequest CriarRequisicao(Method method, object corpo)
        {
            var request = new RestRequest
            {
                Method = method,
                RequestFormat = this.WsFormat
            };

            string correlationID = this.ObterCorrelationId();

            if (this.Identificador == EnumTipoProcessoWebService.ConsultarPixCobranca.To<int>().ToString())
            {
                request.AddHeader("Authorization", Token);
                request.AddHeader("x-correlationID", correlationID);
                request.AddHeader("Content-Type", "application/json");
                request.AddJsonBody(corpo);
                return request;
            }
            else if (this.Identificador == EnumTipoProcessoWebService.RegistroBoleto.To<int>().ToString())
            {
                request.AddHeader("Authorization", Token);
                request.AddHeader("x-correlationID", correlationID);
                request.AddHeader("Accept", "application/json");
                request.AddHeader("Content-Type", "application/json");
                request.AddJsonBody(corpo);
                return request;
            }
            else
            {
                request.AddHeader("Authorization", Token);
                request.AddHeader("x-itau-apikey", ChaveAutenticacao1);
                request.AddHeader("x-itau-correlationID", correlationID);
                request.AddHeader("x-itau-flowID", correlationID);
                request.AddHeader("Content-Type", "application/json");
                request.AddJsonBody(corpo);
                return request;
            }
        }

        /// <summary>
        /// A fresh GUID per request, with symbols stripped and upper-cased, so no two calls share
        /// an id.
        /// </summary>
        private string ObterCorrelationId()
        {
            return Guid.NewGuid().ToString().RemovaSimbolos().ToUpper();
        }
    }
}

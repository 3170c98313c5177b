/*
 * Sends HTTP calls to the bank over TLS 1.2 with RestSharp, attaching the client certificate to
 * each request. ObterToken posts client credentials to WsBaseUri and returns either the parsed
 * token or an error string. ExecutarRequisicao builds a bearer-authenticated JSON request. It
 * either passes that request to the simulator or sends it to WsBaseUri plus an optional suffix and
 * returns the raw response. Token must be set before ExecutarRequisicao, because CriarRequisicao
 * copies it into the header.
 */
using System;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using Newtonsoft.Json;
using RestSharp;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis.BancoSantander.ExtratoV10
{
    public class ExtratoBancarioOnlineBancoSantanderComunicadorV1 : IExtratoBancarioOnlineComunicador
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

        public object ObterToken(object obj = null)
        {
            // In simulation mode, fetching a token throws instead of returning a simulated token.
            if (this.Simulacao != null)
                throw SimulacaoDeApi.ErroDeObtencaoDeToken();

            // ServicePointManager is static, so this setting applies to every connection in the
            // process, not just this client.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            var cliente = new RestClient(WsBaseUri)
            {
                ClientCertificates = new X509CertificateCollection() { Certificado }
            };

            var requisicao = new RestRequest(Method.POST);
            requisicao.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            requisicao.AddParameter("client_id", ChaveAutenticacao1);
            requisicao.AddParameter("client_secret", ChaveAutenticacao2);
            requisicao.AddParameter("grant_type", "client_credentials");

            var retorno = cliente.Execute(requisicao);

            // The status description stands in when the body is null. Surrounding quotes and
            // backslashes are stripped so a body that arrives as a JSON string becomes plain JSON.
            // For example, "{\"x\":1}" turns into {"x":1}.
            var conteudo = (retorno.Content ?? retorno.StatusDescription).Trim(new char[] { '"' }).Replace("\\n", "").Replace("\\", "");

            object resultado = null;
            // A non-200 reply returns a string that holds the numeric status, not a token object,
            // so callers must check the result's type.
            if (retorno.StatusCode != HttpStatusCode.OK)
                resultado = $@"Erro: na tentativa de obtenção do Token [{retorno.StatusCode.To<int>()} - {conteudo}]";
            else
                resultado = JsonConvert.DeserializeObject<TokenBancoSantanderExtratoV1>(conteudo);

            return resultado;
        }

        public object ExecutarRequisicao(Method method, object corpo, string complementoUrl = null)
        {
            // The request is built before the simulation check, so the simulator receives the same
            // headers and body a real call would carry.
            var requisicao = CriarRequisicao(method, corpo, complementoUrl);

            if (this.Simulacao != null)
                return this.Simulacao.Responder(requisicao);

            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            // The suffix is concatenated with no separator. A base ending in /v1 plus "/x" gives
            // ".../v1/x", so the suffix must bring its own slash.
            var uri = string.IsNullOrEmpty(complementoUrl) ? WsBaseUri : WsBaseUri + complementoUrl;
            var cliente = new RestClient(uri)
            {
                ClientCertificates = new X509CertificateCollection() { Certificado }
            };

            var retorno = cliente.Execute(requisicao);

            // The real path returns the RestSharp response unparsed. The simulated path returns
            // whatever Responder produces.
            return retorno;
        }

        private RestRequest CriarRequisicao(Method method, object corpo, string complementoUrl)
        {
            var requisicao = new RestRequest(method)
            {
                RequestFormat = WsFormat
            };
            // If Token has not been set yet, the header is sent as "Bearer " with nothing after
            // it.
            requisicao.AddHeader("Authorization", "Bearer " + Token);
            requisicao.AddHeader("Content-Type", "application/json");
            requisicao.AddHeader("X-Application-Key", ChaveAutenticacao1);

            // The body is sent as corpo's ToString() text, so callers pass JSON that is already
            // serialized. A null or empty body sends no payload.
            if (!string.IsNullOrEmpty(corpo?.ToString()))
                requisicao.AddParameter("application/json", corpo.ToString(), ParameterType.RequestBody);

            return requisicao;
        }

        public System.Collections.Generic.List<IParametroApi> ParametrosApi { get; set; }

        public System.Collections.Generic.List<ContasApi> ContasApi { get; set; }
    }
}

/*
 * Talks to the bank's charge API over HTTPS with a client certificate. ObterToken posts
 * client-credentials form fields and returns either a deserialized TokenBancoInterPixV30 or an
 * error string, while ExecutarRequisicao sends an authenticated request and returns the raw
 * RestSharp response. Both methods read only the public properties, so the caller sets them first.
 * WsBaseUri must hold the token URL before ObterToken and the emission URL before
 * ExecutarRequisicao, and Token must be filled before any emission call.
 */
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using RestSharp;
using RestSharp.Deserializers;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoInter.PixV30
{
    public class RegistroOnlinePixBancoInterComunicadorV30 : IRegistroOnlineCobrancaComunicador
    {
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
        /// Any environment other than Teste yields the production id.
        /// </summary>
        internal string AplicacaoId => TipoDeAmbiente == EnumTipoAmbienteProcessoApi.Teste
            ? "APLICACAO_ID_TESTE"
            : "APLICACAO_ID_PRODUCAO";

        internal string KeyApi => "gw-dev-app-key";

        public List<IParametroApi> ParametrosApi { get; set; }

        #region ObterToken
        /*
        Request:
            grant_type = client_credentials
            client_id = {client_id}
            client_secret = {client_secret}
            scope = { scope}

        Response [ 200 - OK ]
        {
            access_token: { access_token },
            expires_in: { expires_in },
            token_type: { token_type },
            expires_at: { expires_at }
        }*/

        private string Escopo = "boleto-cobranca.read boleto-cobranca.write";

        /// <summary>
        /// Returns object: a string beginning "Erro:" on failure or a token object on success, so
        /// callers must check the runtime type.
        /// </summary>
        public object ObterToken(object obj = null)
        {
            // A fresh client is built per call with an empty collection, so that adding the
            // certificate has a list to go into.
            var restClient = new RestClient(WsBaseUri)
            {
                ClientCertificates = new X509Certificate2Collection()
            };

            var methodVerb = Method.POST;
            var request = new RestRequest(methodVerb);
            restClient.ClientCertificates.Add(Certificado);

            var chaveAutenticacao1 = ChaveAutenticacao1; //ClientId
            var chaveAutenticacao2 = ChaveAutenticacao2; //Client_secret;
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            // Each anonymous object contributes one parameter, and with the form content type they
            // travel as url-encoded body fields.
            request.AddObject(new { grant_type = "client_credentials" });
            request.AddObject(new { client_id = chaveAutenticacao1 });
            request.AddObject(new { client_secret = chaveAutenticacao2 });
            request.AddObject(new { scope = Escopo });
            request.RequestFormat = WsFormat;
            var response = restClient.Execute(request);
            // Only 200 counts as success, so any other status, 201 included, takes the error
            // branch.
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                // The message carries the numeric status plus the body with symbols removed and
                // quotes turned into spaces.
                return
                    $"Erro: na tentativa de obtenção do Token [{response.StatusCode.To<int>()} - {response.Content.RemovaSimbolos().Replace("\"", " ")}]";
            }
            else
            {
                var deserializer = new JsonDeserializer();
                var ret = deserializer.Deserialize<TokenBancoInterPixV30>(response);
                return ret;
            }
        }
        #endregion

        #region ExecutarRequisicao
        public object ExecutarRequisicao(Method method, object corpo, string complementoUrl = null)
        {
            // The suffix is appended verbatim with no slash inserted: ".../cobrancas" plus "/123"
            // gives ".../cobrancas/123".
            var url = string.IsNullOrEmpty(complementoUrl) ? WsBaseUri : WsBaseUri + complementoUrl;
            var restClient = new RestClient(url) { ClientCertificates = new X509Certificate2Collection() };
            restClient.ClientCertificates.Add(Certificado);
            var request = new RestRequest
            {
                Method = method,
                RequestFormat = WsFormat
            };
            request.AddHeader("Authorization", Token);
            // Leading zeros are stripped, so "000123" is sent as "123". ChaveAutenticacao3 must
            // not be null here.
            request.AddHeader("x-conta-corrente", ChaveAutenticacao3.TrimStart('0'));
            request.AddHeader("Accept", "application/problem+json");
            // GET requests carry no body or Content-Type, while every other verb serializes corpo
            // as JSON.
            if (method != Method.GET)
            {
                request.AddHeader("Content-Type", "application/json");
                request.AddBody(corpo);
            }

            // The response is returned unchecked, so the caller must inspect its status and
            // content.
            var retorno = restClient.Execute(request);
            return retorno;
        }
        #endregion
    }
}

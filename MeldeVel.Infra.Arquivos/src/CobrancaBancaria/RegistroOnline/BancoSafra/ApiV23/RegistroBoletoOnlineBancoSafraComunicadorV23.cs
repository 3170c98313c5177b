/*
 * Talks to the Safra API over HTTP with RestSharp, using state the caller sets on the properties
 * first. ObterToken posts the three authentication keys as a form-encoded password grant to
 * WsBaseUri and returns either a token object or an error object. ExecutarRequisicao sends a JSON
 * body to WsBaseUri, with an optional suffix, carrying Token in the Authorization header, and
 * returns the raw response. Both methods read the same WsBaseUri, so the caller points it at the
 * token URL before ObterToken and at the registration URL before ExecutarRequisicao.
 */
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSafra.ApiV23.Retornos;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using RestSharp;
using RestSharp.Deserializers;
using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography.X509Certificates;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSafra.ApiV23
{
    public class RegistroBoletoOnlineBancoSafraComunicadorV23 : IRegistroOnlineCobrancaComunicador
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

        public List<IParametroApi> ParametrosApi { get; set; }

        /// <summary>
        /// The caller has to check the runtime type of the result: it is
        /// RetornoErroBancoSafraApiV23 for an empty 403 or any status other than 200, and
        /// TokenBancoSafraApiV23 only on 200.
        /// </summary>
        public object ObterToken(object obj = null)
        {
            var clientId = ChaveAutenticacao1;
            var username = ChaveAutenticacao2;
            var password = ChaveAutenticacao3;

            var client = new RestClient(WsBaseUri);
            var request = new RestRequest(Method.POST);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddParameter("client_id", clientId);
            request.AddParameter("username", username);
            request.AddParameter("password", password);
            // An empty refresh_token is sent along with the password grant on every call.
            request.AddParameter("refresh_token", "");
            request.AddParameter("grant_type", "password");
            request.RequestFormat = WsFormat;
            var response = client.Execute(request);

            // An empty 403 body has nothing to deserialize, so an error object is built by hand
            // with code "403" and message "Forbidden".
            if (string.IsNullOrEmpty(response.Content) && response.StatusCode == HttpStatusCode.Forbidden)
            {
                return new RetornoErroBancoSafraApiV23()
                {
                    code = ((int)HttpStatusCode.Forbidden).ToString(),
                    message = "Forbidden"
                };
            }
            else
            {
                // Any other status, for example a 401 with a JSON body, is read as an error; a 403
                // that does have a body also takes this branch.
                return response.StatusCode != HttpStatusCode.OK
                ? new JsonDeserializer().Deserialize<RetornoErroBancoSafraApiV23>(response)
                : (object)new JsonDeserializer().Deserialize<TokenBancoSafraApiV23>(response);
            }
        }

        public object ExecutarRequisicao(Method method, object corpo, string complementoUrl = null)
        {
            // The suffix is appended with no separator, so WsBaseUri ".../boletos" plus "/123"
            // gives ".../boletos/123", and the suffix has to carry its own slash.
            var urlCompleta = string.IsNullOrEmpty(complementoUrl) ? WsBaseUri : WsBaseUri + complementoUrl;
            // The same correlation id goes out on every request.
            string safraCorrelationId = "41fa65a3-1a71-4437-a169-5bd209eb2d3a";
            var client = new RestClient(urlCompleta);
            var request = new RestRequest(method)
            {
                RequestFormat = DataFormat.Json
            };

            request.AddHeader("Safra-Correlation-ID", safraCorrelationId);
            request.AddHeader("Content-Type", "application/json");
            // Token is sent unchanged, so any scheme prefix the server expects has to be part of
            // the stored string.
            request.AddHeader("Authorization", Token);
            request.AddBody(corpo);
            var response = client.Execute(request);
            // The status is not checked here; the caller reads StatusCode and Content from the
            // returned response.
            return response;
        }
    }
}

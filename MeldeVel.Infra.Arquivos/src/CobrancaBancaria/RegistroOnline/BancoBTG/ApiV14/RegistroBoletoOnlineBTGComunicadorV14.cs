using System;
using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBTG.ApiV14;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using RestSharp;
using RestSharp.Authenticators;
using RestSharp.Deserializers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBTG.ApiV14
{
    /// <summary>
    /// Classe que provê comunicação com o banco BTG, realiza autenticação e retorno do token, também envia e recebe os dados de registro ou alteração dos boletos.
    /// </summary>
    public class RegistroBoletoOnlineBTGComunicadorV14 : IRegistroOnlineCobrancaComunicador
    {
        /// <summary>
        /// Utilizado como URL base sempre. Ex. URL fixa de Token e complementada de Registro.
        /// </summary>
        public string WsBaseUri {get;set;}
        /// <summary>
        /// Chave que alimenta o parametro client_id no request do token.
        /// </summary>
        public string ChaveAutenticacao1 { get; set; }
        /// <summary>
        /// Chave que alimenta o parametro client_secret no request do token. 
        /// </summary>
        public string ChaveAutenticacao2 { get; set; }
        /// <summary>
        /// Chave que alimenta o parametro code no request do token, caso seja refresh_token o request também utiliza esse token.
        /// </summary>
        public string ChaveAutenticacao3 { get; set; }
        public DataFormat WsFormat => DataFormat.Json;
        public string Token { get; set; }
        public string Identificador { get; set; }
        public X509Certificate2 Certificado { get; set; }
        public EnumTipoAmbienteProcessoApi TipoDeAmbiente { get; set; }
        public List<ProcessamentoOnline.IParametroApi> ParametrosApi { get; set; }

        /// <summary>
        /// Returns either an error message string or a TokenBTGV14, so callers must check the type
        /// of the result.
        /// </summary>
        public object ObterToken(object obj = null)
        {
            // client_id and client_secret are joined with a colon and Base64-encoded for HTTP
            // Basic authentication.
            var arrayAuth = $"{ChaveAutenticacao1}:{ChaveAutenticacao2}";
            var arrAuthB64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(arrayAuth));

            var client = new RestClient(WsBaseUri);
            var request = new RestRequest(Method.POST);
            request.AddHeader("Authorization", "Basic " + arrAuthB64);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");

            // With no current Token the auth code in ChaveAutenticacao3 is exchanged; otherwise
            // ChaveAutenticacao3 is sent as the refresh token.
            if (String.IsNullOrEmpty(Token))
            {
                request.AddParameter("grant_type", "authorization_code");
                // This redirect_uri must be the one registered for the authorization code, or the
                // exchange is rejected.
                request.AddParameter("redirect_uri", "https://software.example/retorno");
                request.AddParameter("code", ChaveAutenticacao3);
            }
            else
            {
                request.AddParameter("grant_type", "refresh_token");
                request.AddParameter("refresh_token", ChaveAutenticacao3);
            }

            request.RequestFormat = WsFormat;
            var response = client.Execute(request);
            // Quotes, literal "\n" sequences and backslashes are stripped so the body reads
            // cleanly inside the error message.
            var resultado =
                response.Content.TrimStart('"').TrimEnd('"').Replace(@"\n", "").Replace(@"\", "");

            // Any status other than 200, including other 2xx codes, is treated as an error.
            return response.StatusCode != HttpStatusCode.OK
                ? $"Erro: na tentativa de obtenção do Token [{response.StatusCode.To<int>()} - {resultado}]"
                : (object)new JsonDeserializer().Deserialize<Retornos.TokenBTGV14>(response);
        }

        public object ExecutarRequisicao(RestSharp.Method method, object corpo, string complementoUrl = null)
        {
            // WsBaseUri alone is used when no complement is given; the complement is appended as
            // is, so it must bring its own leading slash.
            var url = string.IsNullOrEmpty(complementoUrl) ? WsBaseUri : WsBaseUri + complementoUrl;

            var client = new RestClient(url);

            var request = new RestRequest(method)
            {
                RequestFormat = WsFormat,
            };
            // Token is sent as the whole header value, so it must already hold the scheme prefix,
            // for example "Bearer ...".
            request.AddHeader("Authorization", Token);
            request.AddHeader("Content-Type", "application/json");

            request.AddBody(corpo);
            var response = client.Execute(request);
            // The raw response is returned; status and content are left for the caller to
            // interpret.
            return response;

        }
    }
}

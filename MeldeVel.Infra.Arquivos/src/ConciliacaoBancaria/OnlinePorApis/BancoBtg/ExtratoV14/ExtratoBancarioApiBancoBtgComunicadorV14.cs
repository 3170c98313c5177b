/*
 * Talks to the bank statement API over RestSharp. The caller sets the base URI, key fields and
 * Token before use. ObterToken posts a form-encoded OAuth request with Basic credentials built
 * from the first two keys. It picks the authorization_code or refresh_token grant depending on
 * whether Token is empty, and in both cases the third key carries the code or refresh token.
 * ExecutarRequisicao sends a JSON body to the base URI plus an optional suffix, with Token as the
 * Authorization header, and hands back the raw response.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis.BancoBtg.ExtratoV10.Retorno;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using RestSharp;
using RestSharp.Deserializers;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis.BancoBtg.ExtratoV14
{
    public class ExtratoBancarioApiBancoBtgComunicadorV14 : IExtratoBancarioOnlineComunicador
    {
        public string WsBaseUri { get; set; }

        public RestSharp.DataFormat WsFormat => DataFormat.Json;

        public string Token { get; set; }

        public string ChaveAutenticacao1 { get; set; }

        public string ChaveAutenticacao2 { get; set; }

        public string ChaveAutenticacao3 { get; set; }

        public string Identificador { get; set; }

        public System.Security.Cryptography.X509Certificates.X509Certificate2 Certificado { get; set; }

        public EnumTipoAmbienteProcessoApi TipoDeAmbiente { get; set; }

        public List<IParametroApi> ParametrosApi { get; set; }

        public List<ContasApi> ContasApi { get; set; }

        private static string MciPadraoTeste => "178961031";

        private string UriProxy => TipoDeAmbiente == EnumTipoAmbienteProcessoApi.Teste ? "https://webhook-stg.example/api/proxy/proxy" : "https://webhook.example/api/proxy/proxy";

        /// <summary>
        /// The object result is either a string starting with "Erro:" or a TokenBtgApiV14, so
        /// callers must check its type.
        /// </summary>
        public object ObterToken(object obj = null)
        {            
            string keychavePix;
            keychavePix = ChaveAutenticacao1;

            // Key1 and key2 joined by a colon and Base64-encoded as UTF-8, e.g. "a:b" becomes
            // "YTpi".
            string autenticacao = keychavePix + ":" + ChaveAutenticacao2;
            string token = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(autenticacao));

            var client = new RestClient(WsBaseUri);
            var request = new RestRequest(Method.POST);
            request.AddHeader("Authorization", "Basic " + token);
            request.AddHeader("Content-Type","application/x-www-form-urlencoded");
            // Token is only tested here, never sent; the third key is read as an authorization
            // code on first login and as a refresh token afterwards.
            if (string .IsNullOrEmpty(Token))
            {
                request.AddParameter("grant_type", "authorization_code");
                request.AddParameter("redirect_uri", "https://software.example/retorno");
                request.AddParameter("code",ChaveAutenticacao3);
            }
            else
            {                
                request.AddParameter("grant_type", "refresh_token");
                request.AddParameter("refresh_token", ChaveAutenticacao3);
                
            }
            request.RequestFormat =WsFormat;

            var response = client.Execute(request);
            // Strips surrounding quotes, literal \n sequences and backslashes for the error text
            // only; the success path deserializes the untouched response.
            var JsonRetorno = response.Content.TrimStart('"').TrimEnd('"').Replace("\\n", "").Replace("\\", "");

            // Any status other than 200, including other 2xx codes, is reported as failure.
            if (response.StatusCode != HttpStatusCode.OK)
                return string.Format("Erro: na tentativa de obtenção do Token [{0} - {1}]", response.StatusCode.To<int>(), JsonRetorno);
            else
                return new JsonDeserializer().Deserialize<TokenBtgApiV14>(response);
        }


        public object ExecutarRequisicao(Method method, object corpo, string complementoUrl = null)
        {
            // The suffix is appended as-is, so it must bring its own leading slash or query
            // marker.
            string UriRequest = string.IsNullOrEmpty(complementoUrl) ? WsBaseUri : WsBaseUri + complementoUrl;

            var client = new RestClient(UriRequest);
            var request = new RestRequest(method) { RequestFormat = WsFormat };
            // Token is sent verbatim, so it must already carry any scheme prefix the server
            // expects.
            request.AddHeader("Authorization", Token);
            request.AddHeader("Content-Type", "application/json");
            request.AddBody(corpo);

            IRestResponse response = client.Execute(request);

            // The response is returned unread; the caller checks the status and deserializes.
            return response;
        }
    

    }
}

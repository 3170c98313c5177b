/*
 * Talks to the bank's online payment API. PagamentoOnlineCoraApiV10 only publishes fixed settings:
 * bank code, production and stage URLs, and labels for three secret key fields, with certificate
 * and credentialing turned off. PagamentoOnlineCoraComunicadorV10 uses the properties the caller
 * has set to get an OAuth token with ObterToken or to send an authorized JSON request with
 * ExecutarRequisicao. Both methods call WsBaseUri. It must therefore hold the token URL before
 * ObterToken and the payment base URL before ExecutarRequisicao.
 */
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using RestSharp;
using RestSharp.Deserializers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoCora.CoraApiV10
{
    public class PagamentoOnlineCoraApiV10 : IPagamentoOnlineApi
    {
        public PagamentoOnlineCoraApiV10() => 
            ParametrosApi = new List<IParametroApi>();
        public string CodigoApi => "403_CORAAPI_V1.0";
        public string DescricaoApi => "BANCO CORA Pagamento Online V1.0";
        public string BancoCodigo => "403";
        public string Pais => "BR";
        public bool ExibirUriToken => true;
        public string LabelUriToken => "URL do Token";
        public string UriToken => "https://api.cora.com.br/oauth/token";
        public string UriTokenTeste => "https://api.stage.cora.com.br/oauth/token";  
        public bool ExibirUriRegistro => true;
        public string LabelUriRegistro => "URL de Pagamento";
        public string UriRegistro => "https://api.cora.com.br";
        public string UriRegistroTeste => "https://api.stage.cora.com.br";
        public bool ExibirToken => true;
        public string LabelToken => "Token";
        public bool HabilitaChaveAutenticacao1 => true;
        public bool ChaveAutenticacao1EhSenha => true;
        public string LabelChaveAutenticacao1 => "Cliente ID";
        public bool HabilitaChaveAutenticacao2 => true;
        public bool ChaveAutenticacao2EhSenha => true;
        public string LabelChaveAutenticacao2 => "Chave Secreta";
        public bool HabilitaChaveAutenticacao3 => true;
        public bool ChaveAutenticacao3EhSenha => true;
        public string LabelChaveAutenticacao3 => "Chave Cora";
        public bool ExibirGravarValidadeToken => true;
        /// <summary>
        /// No client certificate is requested, and the communicator shown here never reads
        /// Certificado.
        /// </summary>
        public bool HabilitaCertificado => false;
        public string LabelCertificado => "Certificado Digital";
        public List<IParametroApi> ParametrosApi { get; set; }

        public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.Nenhum;
        public string UrlCredenciamento => "";
        public bool HabilitaCredenciamento => false;
    }
    public class PagamentoOnlineCoraComunicadorV10 : IPagamentoOnlineComunicador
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
        public string Escopo { get; set; }

        /// <summary>
        /// Builds HTTP Basic credentials by joining ChaveAutenticacao1 and ChaveAutenticacao2 with
        /// a colon and Base64-encoding them as UTF-8. For example, keys "a" and "b" give "a:b" and
        /// the header "Basic YTpi".
        /// </summary>
        public object ObterToken(object obj = null)
        {
            var api = new RestClient(WsBaseUri);
            var request = new RestRequest(Method.POST);
            var credenciais = $"{ChaveAutenticacao1}:{ChaveAutenticacao2}";
            var Token64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(credenciais));
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Authorization", $"Basic {Token64}");
            // Token is only checked for emptiness. Empty means a first authorization-code
            // exchange, and anything else means a refresh. In both cases the value sent is
            // ChaveAutenticacao3.
            if (string.IsNullOrEmpty(Token))
            {
                request.AddParameter("grant_type", "authorization_code");
                request.AddParameter("redirect_uri", "https://portal.example");
                request.AddParameter("code", ChaveAutenticacao3);
            }
            else
            {
                request.AddParameter("grant_type", "refresh_token");
                request.AddParameter("refresh_token", ChaveAutenticacao3);
            }
            
            request.RequestFormat = WsFormat;
            var response = api.Execute(request);
            // A non-200 reply returns an error string instead of throwing. The string holds the
            // numeric status and the body with symbols removed and double quotes turned into
            // spaces. Callers must check whether the result is a string or a TokenCoraApi.
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
                return $"Erro: na tentativa de obtenção do Token [{response.StatusCode.To<int>()} - {response.Content.RemovaSimbolos().Replace("\"", " ")}]";
            var deserializer = new JsonDeserializer();
            return deserializer.Deserialize<TokenCoraApi>(response);
        }
        public object ExecutarRequisicao(Method method, object corpo, string complementoUrl = null)
        {
            // The suffix "initiate" is added only when both a body and a complementoUrl are given.
            // Path.Combine joins the parts with the platform's directory separator. With no
            // complementoUrl the path is empty and the request goes to WsBaseUri itself. With
            // complementoUrl "x" and no body, it goes to WsBaseUri + "/x".
            var final = corpo != null && complementoUrl != null ? "initiate" : string.Empty;
            var url = Path.Combine(
                complementoUrl ?? string.Empty,
                final);
            var api = new RestClient(
                string.IsNullOrEmpty(url) ? 
                WsBaseUri :
                $"{WsBaseUri}/{url}"); 
            var requestApi = new RestRequest
            {
                Method = method,
                RequestFormat = WsFormat
            };
            // Token is sent unchanged as the Authorization header, with no scheme prefix added
            // here.
            requestApi.AddHeader("Authorization", Token);
            requestApi.AddHeader("Content-Type", "application/json"); 
            // ParametrosApi must not be null, since Any is called on it. A GET with parameters
            // sends them as the query string and skips empty values. Every other request,
            // including a GET with an empty list, gets an Idempotency-Key.
            if (ParametrosApi.Any() && method == Method.GET)
            {
                ParametrosApi.ForEach((p) =>
                {
                    if (!string.IsNullOrEmpty(p.Valor))
                        requestApi.AddQueryParameter(p.Nome, p.Valor);
                });
            }
            else
            {
                // Each call makes a new GUID, so a retry by calling again sends a different key.
                requestApi.AddHeader("Idempotency-Key", ObterCorrelationId());
            }
            if (corpo != null)
                requestApi.AddJsonBody(corpo);
            requestApi.RequestFormat = WsFormat;
            // Returns the raw response without checking its status, unlike ObterToken.
            return api.Execute(requestApi);
        }
        string ObterCorrelationId() => 
            Guid.NewGuid().ToString().ToLower();
    }
}

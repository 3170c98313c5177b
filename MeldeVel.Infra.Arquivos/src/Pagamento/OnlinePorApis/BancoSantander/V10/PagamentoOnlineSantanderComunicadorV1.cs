/*
 * Sends HTTP calls to the Santander API over TLS 1.2 with the configured client certificate
 * attached. ObterToken posts client credentials as a form and returns either a token object or an
 * error string. ExecutarRequisicao builds a JSON request that carries the application key and the
 * stored Token, then sends it to WsBaseUri plus an optional suffix. When Simulacao is set, it
 * hands the request to the simulation instead. Both calls use the same WsBaseUri, so the caller
 * must point it at the token URL or the payment URL before each call.
 */
using MeldeVel.Infra.Arquivos.Pagamento.DDAs.DdaOnlinePorApis.BancoSantander;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using Newtonsoft.Json;
using RestSharp;
using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography.X509Certificates;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoSantander.V10;

public class PagamentoOnlineSantanderComunicadorV1 : IPagamentoOnlineComunicador, IComunicadorComSimulacao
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
  
    string KeyApi => "X-Application-Key";
    string ClientId => ChaveAutenticacao1;
    public List<IParametroApi> ParametrosApi { get; set; }

    public string Escopo { get; set; }
    /// <summary>
    /// Returns either a TokenSantanderApiDda or an error message string, so callers must check the
    /// type.
    /// </summary>
    public object ObterToken(object obj = null)
    {
        // With a simulation attached, a token request throws the simulation's error instead of
        // reaching the network.
        if (Simulacao != null) throw SimulacaoDeApi.ErroDeObtencaoDeToken();

        // This setting is process-wide, so it affects every connection that uses
        // ServicePointManager.
        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

        var client = new RestClient(WsBaseUri)
        {
            ClientCertificates = new X509Certificate2Collection
            {
                Certificado
            }
        };

        var request = new RestRequest(Method.POST);

        request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
        request.AddParameter("client_id", ChaveAutenticacao1);
        request.AddParameter("client_secret", ChaveAutenticacao2);
        request.AddParameter("grant_type", "client_credentials");

        var response = client.Execute(request);

        // Unwraps a reply that arrives as a quoted, escaped string. For example,
        // "{\"access_token\":\"x\"}" becomes {"access_token":"x"}.
        var content = response
            .Content
            .TrimStart('"').TrimEnd('"')
            .Replace("\\n", "")
            .Replace("\\", "");

        // Any status other than 200, including other 2xx codes, produces an error string. A 401,
        // for example, gives "Erro: na tentativa de obtenção do Token [401 - ...]".
        object objToken = response.StatusCode != HttpStatusCode.OK
            ? $"Erro: na tentativa de obtenção do Token [{response.StatusCode.To<int>()} - {content}]"
            : JsonConvert.DeserializeObject<TokenSantanderApiDda>(content);

        return objToken;
    }
    public object ExecutarRequisicao(Method method, object corpo, string complementoUrl = null)
    {
        // The request is built before the simulation check, so a simulation receives the same
        // headers and body as a real call.
        var request = CriarRequisicao(method, corpo, complementoUrl);

        if (Simulacao != null) return Simulacao.Responder(request);

        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
        // The suffix is appended with no separator, so it must carry its own leading "/" when one
        // is needed.
        var uri = string.IsNullOrEmpty(complementoUrl)
            ? WsBaseUri
            : WsBaseUri + complementoUrl;

        var client = new RestClient(uri)
        {
            ClientCertificates = new X509Certificate2Collection
            {
                Certificado
            }
        };

        // Returns the RestSharp response as an object; the caller must inspect its status and
        // content.
        return client.Execute(request);
    }
    RestRequest CriarRequisicao(Method method, object corpo, string complementoUrl)
    {
        var request = new RestRequest(method)
        {
            RequestFormat = WsFormat
        };

        // The same value as client_id travels in the application-key header. Token goes into
        // Authorization exactly as stored, with no scheme prefix added.
        request.AddHeader(KeyApi, ClientId);
        request.AddHeader("Authorization", Token);
        request.AddHeader("Accept", "application/json");
        request.AddHeader("Content-Type", "application/json");

        // The body is taken from corpo.ToString(), so corpo should already be JSON text or an
        // object whose ToString yields JSON. A null corpo, or one whose text is empty, sends no
        // body.
        if (!string.IsNullOrEmpty(corpo?.ToString()))
            request.AddParameter("application/json", corpo.ToString(), ParameterType.RequestBody);

        return request;
    }

}

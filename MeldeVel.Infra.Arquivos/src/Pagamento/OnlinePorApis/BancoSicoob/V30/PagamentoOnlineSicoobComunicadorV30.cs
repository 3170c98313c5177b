using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoSicoob.V30.Retorno;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using RestSharp;
using RestSharp.Serialization.Json;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoSicoob.V30;

/// <summary>
/// Sends requests to the payments API over mutual TLS with the client certificate; when
/// Simulacao is set, no network call is made.
/// </summary>
public class PagamentoOnlineSicoobComunicadorV30 : IPagamentoOnlineComunicador, IComunicadorComSimulacao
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
    /// Space-separated scopes asked with the token; the caller sets them for the operation.
    /// </summary>
    public string Escopo { get; set; }

    /// <summary>
    /// Returns a TokenSicoobV30, or the RetornoErroSicoob the token endpoint answered, so callers
    /// must check the type.
    /// </summary>
    public object ObterToken(object obj = null)
    {
        if (Simulacao != null) throw SimulacaoDeApi.ErroDeObtencaoDeToken();

        var client = new RestClient(WsBaseUri)
        {
            ClientCertificates = new X509Certificate2Collection(Certificado)
        };

        var request = new RestRequest(Method.POST);
        request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
        request.AddParameter("grant_type", "client_credentials");
        request.AddParameter("client_id", ChaveAutenticacao1);
        request.AddParameter("scope", Escopo);

        var response = client.Execute(request);

        if (response.StatusCode != HttpStatusCode.OK)
        {
            var erro = new JsonDeserializer().Deserialize<RetornoErroSicoob>(response) ?? new RetornoErroSicoob();
            erro.httpCode = ((int)response.StatusCode).ToString();
            erro.httpMessage = erro.httpMessage ?? response.ErrorMessage;
            return erro;
        }

        return new JsonDeserializer().Deserialize<TokenSicoobV30>(response);
    }

    /// <summary>
    /// Returns the simulated answer in simulation mode, otherwise the raw RestSharp response.
    /// complementoUrl is appended to the base address as it is.
    /// </summary>
    public object ExecutarRequisicao(Method method, object corpo, string complementoUrl = null)
    {
        var request = CriarRequisicao(method, corpo);

        if (Simulacao != null) return Simulacao.Responder(request);

        var uri = string.IsNullOrEmpty(complementoUrl) ? WsBaseUri : WsBaseUri + complementoUrl;
        var client = new RestClient(uri)
        {
            ClientCertificates = new X509Certificate2Collection(Certificado)
        };

        return client.Execute(request);
    }

    private RestRequest CriarRequisicao(Method method, object corpo)
    {
        var request = new RestRequest(method) { RequestFormat = WsFormat };
        request.AddHeader("Content-Type", "application/json");
        request.AddHeader("Accept", "application/json");
        request.AddHeader("client_id", ChaveAutenticacao1);
        // The stored token already carries its type, as in "Bearer abc".
        request.AddHeader("Authorization", Token);

        if (!string.IsNullOrEmpty(corpo?.ToString()))
            request.AddParameter("application/json", corpo.ToString(), ParameterType.RequestBody);

        return request;
    }
}

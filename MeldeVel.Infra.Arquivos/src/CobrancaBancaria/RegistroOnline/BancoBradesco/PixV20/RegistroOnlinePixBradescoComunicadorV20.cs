/*
 * Sends HTTP calls to the Bradesco PIX API with RestSharp, presenting the client certificate on
 * each real call. ObterToken posts client-credentials form data to WsBaseUri and returns either a
 * TokenBradescoApiV10 or an error string, so callers must check the returned type.
 * ExecutarRequisicao sends Token as the Authorization header and any body as JSON, then either
 * hands the request to Simulacao or executes it against WsBaseUri joined with a path suffix. All
 * configuration comes from properties that must be set before calling.
 */
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBradesco.ApiV22;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using RestSharp;
using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography.X509Certificates;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBradesco.PixV20;

public class RegistroOnlinePixBradescoComunicadorV20 : IRegistroOnlineCobrancaComunicador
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

    public object ObterToken(object obj = null)
    {
        // With a simulation attached, token retrieval throws instead of answering.
        if (Simulacao != null)
            throw SimulacaoDeApi.ErroDeObtencaoDeToken();

        var client = new RestClient(WsBaseUri)
        {
            ClientCertificates = new X509CertificateCollection { Certificado }
        };

        var request = new RestRequest(Method.POST);

        request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
        request.AddParameter("grant_type", "client_credentials");
        request.AddParameter("client_id", ChaveAutenticacao1);
        request.AddParameter("client_secret", ChaveAutenticacao2);

        var response = client.Execute(request);

        // Any status other than 200 yields a message with the numeric code and the body, or the
        // transport error text when the body is empty; a 401 with body x gives [401 - x].
        return response.StatusCode != HttpStatusCode.OK ?
             string.Format("Erro: na tentativa de obtenção do Token [{0} - {1}]", response.StatusCode.To<int>(), string.IsNullOrEmpty(response.Content) ? response.ErrorMessage : response.Content) :
             new RestSharp.Deserializers.JsonDeserializer().Deserialize<TokenBradescoApiV10>(response);
    }

    public object ExecutarRequisicao(Method method, object corpo, string complementoUrl = null)
    {
        var request = new RestRequest(method)
        {
            RequestFormat = WsFormat
        };

        request.AddHeader("Authorization", Token);
        request.AddHeader("Content-Type", "application/json");

        if (corpo != null)
            request.AddJsonBody(corpo);

        // Checked after headers and body are added, so the simulated response sees the complete
        // request.
        if (Simulacao != null)
            return Simulacao.Responder(request);

        var client = new RestClient($"{WsBaseUri.TrimEnd('/')}/{complementoUrl}")
        {
            ClientCertificates = new X509CertificateCollection { Certificado }
        };

        var response = client.Execute(request);

        return response;
    }

}

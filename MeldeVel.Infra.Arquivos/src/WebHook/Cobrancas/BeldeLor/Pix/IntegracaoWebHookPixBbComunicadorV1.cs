using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using RestSharp;
using RestSharp.Authenticators;

namespace MeldeVel.Infra.Arquivos.WebHook.Cobrancas.BeldeLor.Pix;

/// <summary>
/// Communicator for the Pix relay. It uses no token and no authentication; ObterToken returns a
/// placeholder object.
/// </summary>
public class IntegracaoWebHookPixBbComunicadorV1 :  IIntegracaoWebHookComunicador
{
    #region IIntegracaoComunicador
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

    public dynamic ObterToken(dynamic obj = null)
    {
        return new object();
    }

    /// <summary>
    /// The method and body arguments are ignored, and the request is always a GET.
    /// </summary>
    public dynamic ExecutarRequisicao(Method method, object corpo, string complementoUrl = null)
    {
        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
        var ws = new RestClient(Path.Combine(WsBaseUri, complementoUrl ?? ""));
        var request = new RestRequest{Method = Method.GET,RequestFormat = DataFormat.Json};
        var response =  ws.Execute(request);
        return response;
    }

    /// <summary>
    /// Sends a PUT with no body to mark one message as read. The result is not checked, so a
    /// failure leaves the message unread for the next poll.
    /// </summary>
    public void MarcarComoLida(string complementoUrl = null)
    {
        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
        var ws = new RestClient(Path.Combine(WsBaseUri, complementoUrl??""));
        var request = new RestRequest{Method = Method.PUT,RequestFormat = DataFormat.Json};
        ws.Execute(request);
    }
    #endregion IIntegracaoComunicador
}

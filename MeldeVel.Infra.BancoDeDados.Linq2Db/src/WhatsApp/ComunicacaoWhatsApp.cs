/*
 * Sends raw HTTP calls to the messaging API through RestSharp. Autenticar posts a JSON credential
 * body, and EnviarMensagem sends a JSON body with a bearer token using any HTTP method. Each call
 * builds a fresh client and applies a 15-second timeout. The response is returned without checking
 * its status, so error handling is left to the caller.
 */
using System.Net;
using MeldeVel.Dominio.WhatsApp;
using MeldeVel.Infra.Tipos.Extensoes;
using RestSharp;
using SimpleJson;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.WhatsApp;

public class ComunicacaoWhatsApp : IComunicacaoWhatsApp
{
    private const int QuinzeSegundoEmMilisegundos = 15000;
    public IRestResponse Autenticar(string url, JsonObject corpo)
    {
        var client = new RestClient(url);
        var request = new RestRequest(Method.POST);

        request.AddHeader("Content-Type", "application/json");
        request.AddHeader("TenantId", "WhatsappDB");
        request.AddJsonBody(corpo);
        request.RequestFormat = DataFormat.Json;
        client.Timeout = QuinzeSegundoEmMilisegundos;

        var response = client.Execute(request);

        return response;
    }

    public IRestResponse EnviarMensagem(string url, Method metodo, string token, object corpo)
    {
        var client = new RestClient(url);

        var request = new RestRequest(metodo);
        request.AddHeader("Authorization", "Bearer " + token);
        request.AddHeader("Content-Type", "application/json");
        // When the body is null, the request goes out with no payload attached.
        if (corpo is not null)
            request.AddJsonBody(corpo);
        request.RequestFormat = DataFormat.Json;
        client.Timeout = QuinzeSegundoEmMilisegundos;


        var response = client.Execute(request);

        return response;
    }
}

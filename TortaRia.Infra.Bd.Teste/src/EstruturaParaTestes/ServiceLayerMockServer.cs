/*
 * Runs an in-process WireMock HTTP server that stands in for a Service Layer under the /b1s/v1
 * path, so tests can point connections at ServiceLayerRoot. The constructor starts the server and
 * stubs the login POST with a fixed session cookie and JSON body. Tests then add stubs per
 * endpoint with ConfigurarResposta, and Dispose stops and releases the server.
 */
using WireMock.RequestBuilders;
using WireMock.ResponseBuilders;
using WireMock.Server;
using WireMock.Settings;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes;

public sealed class ServiceLayerMockServer : IDisposable
{
    public WireMockServer Server { get; }
    public string ServiceLayerRoot { get; }

    public ServiceLayerMockServer()
    {
        Server = WireMockServer.Start();

        // Urls[0] is the address WireMock chose at start. The suffix must match the /b1s/v1 prefix
        // that every stub path uses.
        ServiceLayerRoot = Server.Urls[0] + "/b1s/v1";

        // Login básico - sempre responde com sessão válida
        Server
            .Given(Request.Create()
                .WithPath("/b1s/v1/Login")
                .UsingPost())
            .RespondWith(Response.Create()
                .WithStatusCode(200)
                .WithHeader("Set-Cookie", "B1SESSION=sessao-de-teste; Path=/")
                .WithHeader("Content-Type", "application/json")
                .WithBodyAsJson(new
                {
                    SessionId = "sessao-de-teste",
                    CookieExpiration = "1000135",
                    SessionTimeout = 30
                }));
    }

    /// <summary>
    /// Configura uma resposta para um endpoint específico.
    /// </summary>
    public void ConfigurarResposta(string metodoHttp, string caminho, int statusCode, object corpo = null)
    {
        var builder = Request.Create()
            .WithPath($"/b1s/v1/{caminho}")
            .UsingMethod(metodoHttp);

        var responseBuilder = Response.Create().WithStatusCode(statusCode);

        // With a null body the stub returns only the status code, with no Content-Type header and
        // no body.
        if (corpo != null)
            responseBuilder = responseBuilder.WithHeader("Content-Type", "application/json")
                                             .WithBodyAsJson(corpo);

        Server.Given(builder).RespondWith(responseBuilder);
    }

    public void Dispose()
    {
        Server?.Stop();
        Server?.Dispose();
    }
}

/*
 * Wraps two synchronous calls to Microsoft endpoints. ObterToken posts form fields to a token URL
 * and turns the JSON reply into a TokenResponse. Enviar sends a prepared Graph message as the
 * token's user, using a private provider that stamps the bearer token on each request. The two
 * methods share no state, so Enviar uses whatever access token the caller passes.
 */
using MeldeVel.Dominio.Emails;
using Microsoft.Graph;
using Microsoft.Graph.Models;
using Microsoft.Graph.Me.SendMail;
using RestSharp;
using RestSharp.Deserializers;
using Microsoft.Kiota.Abstractions.Authentication;
using Microsoft.Kiota.Abstractions;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Emails;

public sealed class ComunicacaoMicrosoftGraph : IComunicacaoMicrosoftGraph
{
    private const int QuinzeSegundoEmMilisegundos = 15000;

    public TokenResponse ObterToken(string url, Dictionary<string, string> parametros)
    {
        // Every entry of parametros becomes a form field of the POST body, and the request gives
        // up after 15 seconds.
        var cliente = new RestClient(url);
        var request = new RestRequest(RestSharp.Method.POST);
        request.AddHeader("Content-Type", "application/x-www-form-urlencoded");

        foreach (var p in parametros)
            request.AddParameter(p.Key, p.Value);

        cliente.Timeout = QuinzeSegundoEmMilisegundos;
        var response = cliente.Execute(request);

        // The error text prefers the response body and falls back to the transport exception
        // message when the body is empty; double quotes are turned into spaces.
        var conteudo = !string.IsNullOrEmpty(response.Content)
            ? response.Content?.Replace("\"", " ")
            : response.ErrorException?.Message?.Replace("\"", " ");

        // Any status other than 200 throws, carrying the numeric status and that text.
        if (response.StatusCode != System.Net.HttpStatusCode.OK)
            throw new InvalidOperationException($"Erro OAuth [{(int)response.StatusCode} - {conteudo}]");

        // A null deserialization result becomes an exception, so this method never returns null.
        var token = new JsonDeserializer().Deserialize<TokenResponse>(response);
        return token ?? throw new InvalidOperationException("Resposta OAuth inválida.");
    }

    public void Enviar(Message mensagem, string tokenDeAcesso)
    {
        var graphClient = new GraphServiceClient(
            new BearerAuthenticationProvider(tokenDeAcesso)
        );

        // SaveToSentItems keeps a copy in the sender's Sent Items folder.
        var body = new SendMailPostRequestBody
        {
            Message = mensagem,
            SaveToSentItems = true
        };

        // Me addresses the mailbox of the user the access token was issued for.
        ExecutarSync(
            graphClient.Me
                .SendMail
                .PostAsync(body)
        );
    }

    /// <summary>
    /// GetResult rethrows the task's original exception rather than an AggregateException.
    /// </summary>
    private static void ExecutarSync(System.Threading.Tasks.Task task) =>
        task.ConfigureAwait(false).GetAwaiter().GetResult();

    // 🔹 AUTH KIOTA
    private sealed class BearerAuthenticationProvider : IAuthenticationProvider
    {
        /// <summary>
        /// The provider holds the token as given and never refreshes it, so an expired token makes
        /// every Graph call fail.
        /// </summary>
        private readonly string _accessToken;

        public BearerAuthenticationProvider(string accessToken)
        {
            _accessToken = accessToken;
        }

        public Task AuthenticateRequestAsync(
            RequestInformation request,
            CancellationToken cancellationToken = default)
        {
            // An Authorization header with the stored token is added to each request built by the
            // Graph client.
            request.Headers.Add("Authorization", new[] { $"Bearer {_accessToken}" });
            return Task.CompletedTask;
        }

        public Task AuthenticateRequestAsync(
            RequestInformation request,
            Dictionary<string, object>? additionalAuthenticationContext = null,
            CancellationToken cancellationToken = default)
        {
            // The extra authentication context is ignored, and the call is forwarded to the
            // overload above.
            return AuthenticateRequestAsync(request, cancellationToken);
        }
    }
}

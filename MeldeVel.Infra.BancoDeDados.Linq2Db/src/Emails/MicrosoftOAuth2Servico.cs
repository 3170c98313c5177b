/*
 * Runs the two steps of the Microsoft OAuth 2.0 authorization code flow for sending mail.
 * GerarUrlAutorizacao builds the URL where a user signs in and consents. After the redirect, the
 * caller passes the bare code or the whole redirected URL to ObterToken, which trades it for
 * tokens at the tenant's token endpoint. Both steps read Comunicacao1 as the tenant, Comunicacao2
 * as the client id and Comunicacao3 as the secret, and both use the same redirect and scope
 * constants.
 */
using MeldeVel.Dominio.Emails;
using RestSharp.Deserializers;
using RestSharp;
using System.Collections.Specialized;
using System.Web;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Emails;

public class MicrosoftOAuth2Servico : IMicrosoftOAuth2Servico
{
    /// <summary>
    /// The token request must repeat this exact redirect URI, or the endpoint rejects the code.
    /// </summary>
    private const string RedirectUri = "https://oauth.pstmn.io/v1/browser-callback";
    /// <summary>
    /// offline_access asks for a refresh token alongside the access token; Mail.Send allows sending
    /// mail through Graph.
    /// </summary>
    private const string Scope = "offline_access https://graph.microsoft.com/Mail.Send";
    private const string UrlBase = "https://login.microsoftonline.com";


    public string GerarUrlAutorizacao(ParametroEmailOAuth2 parametro)
    {
        var tenantId = parametro.Comunicacao1;
        var query = new Dictionary<string, string>
        {
            ["client_id"] = parametro.Comunicacao2,
            ["response_type"] = "code",
            ["redirect_uri"] = RedirectUri,
            ["response_mode"] = "query",
            ["scope"] = Scope
        };
        // Each value is percent-encoded, while the plain ASCII keys stay as they are. For example,
        // the spaces in the scope become %20, its colons %3A and its slashes %2F.
        var parametros = string.Join("&", query.Select(x => x.Key + "=" + Uri.EscapeDataString(x.Value)));
        return $"{UrlBase}/{tenantId}/oauth2/v2.0/authorize?{parametros}";
    }

    public TokenResponse ObterToken(ParametroEmailOAuth2 parametro, string authorizationCode)
    {
        // Same base and tenant as the authorization URL, but the token endpoint instead of
        // authorize.
        var urlOAuth = "https://login.microsoftonline.com/" + parametro.Comunicacao1 + "/oauth2/v2.0/token";

        var clienteRest = new RestClient(urlOAuth);
        var requisicaoRest = new RestRequest(Method.POST);
        requisicaoRest.AddHeader("Content-Type", "application/x-www-form-urlencoded");
        requisicaoRest.AddParameter("client_id", parametro.Comunicacao2);
        requisicaoRest.AddParameter("client_secret", parametro.Comunicacao3);
        requisicaoRest.AddParameter("grant_type", "authorization_code");
        requisicaoRest.AddParameter("code", ExtrairCode(authorizationCode));
        requisicaoRest.AddParameter("redirect_uri", RedirectUri);
        requisicaoRest.AddParameter("scope", Scope);

        var resposta = clienteRest.Execute(requisicaoRest);

        // The error text is the body with quotes turned into spaces, or the transport error
        // message when the body is empty.
        var conteudo = !string.IsNullOrEmpty(resposta.Content)
            ? resposta.Content?.Replace("\"", " ")
            : resposta.ErrorException?.Message?.Replace("\"", " ");

        // Any status other than 200 throws with that status and text.
        if (resposta.StatusCode != System.Net.HttpStatusCode.OK)
            throw new Exception($"Erro ao obter token OAuth [{(int)resposta.StatusCode} - {conteudo}]");

        var retorno = new JsonDeserializer().Deserialize<TokenResponse>(resposta);
        if (retorno is null)
            throw new InvalidOperationException("Resposta OAuth inválida.");

        return retorno;
    }

    /// <summary>
    /// Accepts a bare code or the full redirect URL. Input containing "code=" is parsed as an
    /// absolute URI, and the decoded code query value is returned; other input is returned
    /// unchanged. For example, "…callback?code=abc&amp;state=x" gives "abc".
    /// </summary>
    private static string ExtrairCode(string urlOuCode)
    {
        if (!urlOuCode.Contains("code=")) return urlOuCode;
        var uri = new Uri(urlOuCode);
        NameValueCollection query = HttpUtility.ParseQueryString(uri.Query);
        return query["code"];
    }
}

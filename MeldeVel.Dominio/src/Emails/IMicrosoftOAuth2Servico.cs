/*
 * Declares the two OAuth 2.0 steps: first build the authorization URL, then exchange the returned
 * authorization code for a token.
 */
namespace MeldeVel.Dominio.Emails
{
    public interface IMicrosoftOAuth2Servico
    {
        string GerarUrlAutorizacao(ParametroEmailOAuth2 parametro);

        TokenResponse ObterToken(ParametroEmailOAuth2 parametro, string authorizationCode);
    }
}

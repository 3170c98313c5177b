/*
 * Sends a fully built message through the Gmail API. The OAuth client secrets are read from the
 * byte array in the parameters and run through the Google authorization broker for the login
 * account. The resulting credential signs a Gmail service, which posts the raw message under the
 * sender's address, and the call blocks until the send completes.
 */
using MeldeVel.Dominio.Emails;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Gmail.v1;
using Google.Apis.Gmail.v1.Data;
using Google.Apis.Services;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Emails;

public class ComunicacaoGmail : IComunicacaoGmail
{
    private readonly string[] _scopes = new[] { GmailService.Scope.GmailSend };

    public void Enviar(string emailEmBase64, ParametroEmail parametroEmail)
    {
        var credenciais = ObterCredenciais(parametroEmail);

        var servico = new GmailService(new BaseClientService.Initializer
        {
            HttpClientInitializer = credenciais,
            ApplicationName = parametroEmail.ParamOAuth2.Comunicacao1
        });

        var message = new Message { Raw = emailEmBase64 };
        // Raw carries the whole encoded message, and the sender address serves as the Gmail user
        // id. Wait blocks the caller and surfaces failures wrapped in an AggregateException.
        servico.Users.Messages.Send(message, parametroEmail.Mensagem.De.Email).ExecuteAsync().Wait();
    }

    private UserCredential ObterCredenciais(ParametroEmail parametroEmail)
    {
        var resposta = GoogleWebAuthorizationBroker.AuthorizeAsync(
            GoogleClientSecrets.Load(new MemoryStream(parametroEmail.ParamOAuth2.JsonCredenciais)).Secrets,
            _scopes,
            parametroEmail.ParamOAuth2.EmailLogin,
            CancellationToken.None);
        return resposta.Result;
    }
}

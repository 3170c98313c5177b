/*
 * Turns a sending type into a sender object that wraps the matching injected communication
 * service: SMTP, Gmail or Microsoft Graph.
 */
using MeldeVel.Dominio.Emails;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Emails;

public class FabricaEnvioDeEmail : IFabricaEnvioDeEmail
{
    private readonly IComunicacaoSmtp _comunicacaoSmtp;
    private readonly IComunicacaoMicrosoftGraph _comunicacaoMicrosoftGraph;
    private readonly IComunicacaoGmail _comunicacaoGmail;

    /// <summary>
    /// All three services are held for the factory's lifetime and shared by every sender it
    /// returns, even though each call uses only one of them.
    /// </summary>
    public FabricaEnvioDeEmail(IComunicacaoSmtp comunicacaoSmtp ,IComunicacaoMicrosoftGraph comunicacaoMicrosoftGraph, IComunicacaoGmail comunicacaoGmail)
    {
        _comunicacaoSmtp = comunicacaoSmtp;
        _comunicacaoMicrosoftGraph = comunicacaoMicrosoftGraph;
        _comunicacaoGmail = comunicacaoGmail;
    }
    /// <summary>
    /// Chooses the sending strategy by type; any unknown enum value falls back to SMTP.
    /// </summary>
    public ITodosOsEnvioDeEmail ObterEnvioDeEmail(TipoEnvioEmailEnum tipoEnvioEmailEnum)
    {
        switch (tipoEnvioEmailEnum)
        {
            case TipoEnvioEmailEnum.SmtpNativo:
                // Each call builds a new sender, and nothing is cached between calls, so two calls
                // with the same type return distinct objects over the same shared service.
                return new TodosOsEnvioDeEmail(_comunicacaoSmtp);
            case TipoEnvioEmailEnum.GoogleOAuth2:
                return new TodosOsEnvioDeEmailGoogleOAuth2(_comunicacaoGmail);
            case TipoEnvioEmailEnum.MicrosoftOAuth2:
                return new TodosOsEnviosDeEmailMicrosoftAuth2(_comunicacaoMicrosoftGraph);
            default:
                return new TodosOsEnvioDeEmail(_comunicacaoSmtp);
        }
    }
}

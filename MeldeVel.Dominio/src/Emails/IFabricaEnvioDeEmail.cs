/*
 * Returns an ITodosOsEnvioDeEmail sender for a given TipoEnvioEmailEnum value.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.Emails
{
    public interface IFabricaEnvioDeEmail
    {
        ITodosOsEnvioDeEmail ObterEnvioDeEmail(TipoEnvioEmailEnum tipoEnvioEmailEnum);
    }

    /// <summary>
    /// Only SmtpNativo has an explicit value (0), so GoogleOAuth2 is 1 and MicrosoftOAuth2 is 2.
    /// Reordering the members changes their numeric values.
    /// </summary>
    public enum TipoEnvioEmailEnum
    {
        [Description("SMTP Nativo")]
        SmtpNativo = 0,

        [Description("Google com OAuth 2.0")]
        GoogleOAuth2,

        [Description("Microsoft com OAuth 2.0")]
        MicrosoftOAuth2
    }
}

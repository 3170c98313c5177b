/*
 * Describes which email settings are enabled and what label each one shows, including whether each
 * Comunicacao value is a password. Unset booleans default to false and labels default to null.
 */
namespace MeldeVel.Dominio.Emails
{
    /// <summary>
    /// Every setter is internal, so only code in this assembly can fill these properties. Other
    /// assemblies can only read them.
    /// </summary>
    public class PropriedadaEmailOAuth2
    {
        public bool HabilitaSmtpNativo { get; internal set; }
        public bool HabilitaOAuth2 { get; internal set; }

        public bool HabilidadeComunicacao1 { get; internal set; }
        public string LabelComunicacao1 { get; internal set; }
        public bool Comunicacao1EhSenha { get; internal set; }

        public bool HabilidadeComunicacao2 { get; internal set; }
        public string LabelComunicacao2 { get; internal set; }
        public bool Comunicacao2EhSenha { get; internal set; }
        public bool HabilidadeComunicacao3 { get; internal set; }

        public string LabelComunicacao3 { get; internal set; }
        public bool Comunicacao3EhSenha { get; internal set; }


        public bool HabilitaJsonCredencial { get; internal set; }
        public string LabelJsonCredencial { get; internal set; }


        public bool HabilitaRefreshToken { get; internal set; }
        public string LabelRefreshToken { get; internal set; }
    }
}

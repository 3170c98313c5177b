/*
 * Maps an email sending type to a description of the settings form: which credential fields it
 * shows, their labels, and whether a field is masked as a password. Obter builds a new object on
 * every call and keeps no state between calls. Every returned object turns on exactly one of the
 * native SMTP and OAuth2 flags, never both.
 */
namespace MeldeVel.Dominio.Emails
{
    public class ServicoPropriedadeEmail : IServicoPropriedadeEmail
    {
        /// <summary>
        /// Google uses one text field plus a JSON credential. Microsoft uses three fields, with the
        /// third masked, plus a refresh token.
        /// </summary>
        public PropriedadaEmailOAuth2 Obter(TipoEnvioEmailEnum tipoEnvio)
        {
            // Each case returns a fresh instance, so a caller can change the result without
            // affecting later calls.
            switch (tipoEnvio)
            {

                // Only slot 1 and the JSON credential are set for Google; slots 2 and 3 and the
                // refresh token stay unset.
                case TipoEnvioEmailEnum.GoogleOAuth2:
                    {
                        return new PropriedadaEmailOAuth2
                        {
                            HabilitaSmtpNativo = false,
                            HabilitaOAuth2 = true,


                            HabilidadeComunicacao1 = true,
                            LabelComunicacao1 = "Aplicação Nome",
                            Comunicacao1EhSenha = false,


                            HabilitaJsonCredencial = true,
                            LabelJsonCredencial = "Json Credencial"
                        };
                    }
                // Microsoft uses all three slots and a refresh token but no JSON credential, the
                // reverse of the Google case.
                case TipoEnvioEmailEnum.MicrosoftOAuth2:
                    {
                        return new PropriedadaEmailOAuth2
                        {
                            HabilitaSmtpNativo = false,
                            HabilitaOAuth2 = true,

                            HabilidadeComunicacao1 = true,
                            LabelComunicacao1 = "Tenant",
                            Comunicacao1EhSenha = false,
                            HabilidadeComunicacao2 = true,

                            LabelComunicacao2 = "Client Id",
                            Comunicacao2EhSenha = false,

                            HabilidadeComunicacao3 = true,
                            LabelComunicacao3 = "Client Secret",
                            Comunicacao3EhSenha = true,

                            HabilitaRefreshToken = true,
                            LabelRefreshToken = "Refresh Token"
                        };
                    }
                case TipoEnvioEmailEnum.SmtpNativo:
                // Unknown values fall back to native SMTP, so a new enum member shows only the
                // SMTP fields until it gets a case.
                default:
                    {
                        // No OAuth2 field is set here, so every communication slot keeps its unset
                        // value.
                        return new PropriedadaEmailOAuth2
                        {
                            HabilitaSmtpNativo = true,
                            HabilitaOAuth2 = false,
                        };
                    }

            }
        }
    }
}

/*
 * Carries OAuth2 data for sending email: three Comunicacao values, the credential JSON as bytes,
 * the refresh and access tokens, the login address and the access token's expiry.
 */
using System;

namespace MeldeVel.Dominio.Emails
{
    public class ParametroEmailOAuth2
    {
        public string Comunicacao1 { get; set; }
        public string Comunicacao2 { get; set; }
        public string Comunicacao3 { get; set; }
        public byte[] JsonCredenciais { get; set; }
        public string RefreshToken { get; set; }
        public string EmailLogin { get; set; }
        public string TokenAcesso { get; set; }
        public DateTime ValidadeTokenAcesso { get; set; }
    }
}

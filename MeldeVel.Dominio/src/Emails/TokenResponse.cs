/*
 * Token endpoint reply. The lowercase, underscore-separated property names let a name-matching
 * JSON serializer bind fields such as access_token and expires_in directly.
 */
namespace MeldeVel.Dominio.Emails
{
    public sealed class TokenResponse
    {
        public string token_type { get; set; }
        public string scope { get; set; }
        public int expires_in { get; set; }
        public int ext_expires_in { get; set; }
        public string access_token { get; set; }
        public string refresh_token { get; set; }
     }
}

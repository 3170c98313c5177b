/*
 * Receives the token response, with snake_case names bound to the JSON keys and expires_in holding
 * the lifetime as an integer.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSafra.ApiV30
{
    public class TokenBancoSafraApiV30
    {
        public string access_token { get; set; }
        public string token_type { get; set; }
        public int expires_in { get; set; }
        public string refresh_token { get; set; }
    }
}

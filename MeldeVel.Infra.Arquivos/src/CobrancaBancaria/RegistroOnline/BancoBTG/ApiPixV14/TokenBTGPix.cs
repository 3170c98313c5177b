/*
 * Token reply; access_token, refresh_token and expires_in are stored, and the validity is the
 * current time plus expires_in seconds.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBTG.ApiPixV14
{
    public class TokenBTGPix
    {
        public string access_token { get; set; }
        public string refresh_token { get; set; }
        public string scope { get; set; }
        public string id_token { get; set; }
        public string session_id { get; set; }
        public string sessionId { get; set; }
        public string token_type { get; set; }
        public int expires_in { get; set; }
    }
}

/*
 * Token reply fields, combined into "token_type access_token" and cached for expires_in seconds.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BeldeLor.PixV23
{
    public class TokenBeldeLorPixV23
    {
        public string access_token { get; set; }
        public string token_type { get; set; }
        public int expires_in { get; set; }
    }
}

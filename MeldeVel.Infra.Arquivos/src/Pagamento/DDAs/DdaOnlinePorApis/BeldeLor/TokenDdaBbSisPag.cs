/*
 * OAuth token reply; the caller stores "token_type access_token" and an expiry of now plus
 * expires_in seconds.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.DDAs.DdaOnlinePorApis.BeldeLor
{
    public class TokenDdaBbSisPag
    {
        public string access_token { get; set; }
        public string token_type { get; set; }
        public int expires_in { get; set; }
    }
}

/*
 * Holds the OAuth token fields that ObterToken deserializes from a successful response.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BeldeLor
{
    public class TokenBbSisPag
    {
        public string access_token { get; set; }
        public string token_type { get; set; }
        public int expires_in { get; set; }
    }
}

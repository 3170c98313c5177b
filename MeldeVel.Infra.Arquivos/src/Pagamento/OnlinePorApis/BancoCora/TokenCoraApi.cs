/*
 * Holds the OAuth token reply that ObterToken fills through RestSharp's JsonDeserializer;
 * access_token and refresh_token carry the credentials.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoCora
{
    public class TokenCoraApi
    {   
        public string access_token { get; set; }
        public int expires_in { get; set; }
        public int refresh_expires_in { get; set; }
        public string refresh_token { get; set; }
        public string token_type { get; set; }
        public int NotBeforePolicy { get; set; } 
        public string session_state { get; set; }
        public string scope { get; set; }
    }
}

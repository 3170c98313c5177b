/*
 * Holds an OAuth token reply: the token, its type and its lifetime in seconds.
 */
namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis.BeldeLor
{
    public class TokenBeldeLorExtrato
    {
        public string access_token { get; set; }
        public string token_type { get; set; }
        public int expires_in { get; set; }
    }
}

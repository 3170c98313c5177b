/*
 * Token endpoint reply: access, refresh and id tokens, scope, type and expires_in. Both session_id
 * and sessionId exist so either JSON spelling gets filled.
 */
namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis.BancoBtg.ExtratoV10.Retorno
{
    public class TokenBtgApiV14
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

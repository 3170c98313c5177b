/*
 * Token response shape. token_type and access_token are joined into the stored token, and
 * expires_in seconds sets when it expires.
 */
namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis.BancoBradesco.ExtratoV10
{
    public class TokenBancoBradescoExtratoV1
    {
        public string access_token { get; set; }
        public string token_type { get; set; }
        public int expires_in { get; set; }
        public string scopes { get; set; }
    }
}

/*
 * Holds the OAuth token response that ObterToken deserializes, with properties named after the
 * JSON keys.
 */
using FastReport.Utils.Json.Serialization;

namespace MeldeVel.Infra.Arquivos.Pagamento.DDAs.DdaOnlinePorApis.BancoSantander
{
    public class TokenSantanderApiDda
    {
        public string access_token { get; set; }
        public int expires_in { get; set; }
        public string token_type { get; set; }
        /// <summary>
        /// The attribute names the hyphenated key not-before-policy, which cannot be a C# property
        /// name.
        /// </summary>
        [JsonProperty("not-before-policy", true)]
        public int notbeforepolicy { get; set; }
        public string session_state { get; set; }
        public string scope { get; set; }        
    }
}

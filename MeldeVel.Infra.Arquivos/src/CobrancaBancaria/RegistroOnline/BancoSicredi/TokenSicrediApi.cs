/*
 * Receives the JSON reply of the token endpoint as ObterToken deserializes it, with property names
 * matching the reply's keys.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSicredi
{
    public class TokenSicrediApi
    {
        public string access_token { get; set; }
        public string token_type { get; set; }
        /// <summary>
        /// The attribute ties this property to the hyphenated key when Newtonsoft.Json reads it.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("not-before-policy")]
        public int notbeforepolicy { get; set; }
        public string session_state { get; set; }
        public string scope { get; set; }
        public int expires_in { get; set; }
    }
}

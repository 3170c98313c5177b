/*
 * Holds an access-token reply; the attribute maps the hyphenated key not-before-policy, which
 * cannot be a C# name, onto notbeforepolicy.
 */
using Newtonsoft.Json;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoBradesco.PagamentoV10.Retorno
{
    public class TokenBradescoV10
    {
        public string access_token { get; set; }
        public int expires_in { get; set; }
        public string token_type { get; set; }

        [JsonProperty("not-before-policy")]
        public int notbeforepolicy { get; set; }
        public string session_state { get; set; }
        public string scope { get; set; }
    }
}

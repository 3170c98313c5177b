/*
 * Maps the token endpoint's JSON reply. The statement processor keeps TokenDeAcesso and sets the
 * token's validity from SegundosParaExpirar minus a 30-second margin.
 */
using Newtonsoft.Json;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis.BancoItau.ExtratoV10
{
    public class TokenBancoItauExtratoV1
    {
        [JsonProperty("access_token")]
        public string TokenDeAcesso { get; set; }

        [JsonProperty("token_type")]
        public string TipoDoToken { get; set; }

        [JsonProperty("expires_in")]
        public int SegundosParaExpirar { get; set; }

        [JsonProperty("scope")]
        public string Escopo { get; set; }
    }
}

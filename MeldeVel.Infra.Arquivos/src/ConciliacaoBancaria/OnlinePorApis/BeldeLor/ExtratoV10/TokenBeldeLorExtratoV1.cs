/*
 * Holds an access token, its token type and an integer expiry value as plain settable properties.
 */
using System;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis.BeldeLor.ExtratoV10
{
    public class TokenBeldeLorExtratoV1
    {

        public String access_token { get; set; }
        public String token_type { get; set; }
        public int expires_in { get; set; }
    }
}

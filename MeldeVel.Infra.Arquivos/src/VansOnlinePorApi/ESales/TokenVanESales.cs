/*
 * The token reply that ObterToken fills from E-Sales; its lowercase names mirror the JSON keys,
 * and the validity in seconds is kept as text.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.VansOnlinePorApi.ESales
{
    public  class TokenVanESales
    {
        public string token { get; set; }
        public string refreshToken { get; set; }
        public string validForSeconds { get; set; }
        public string tokenRefreshed { get; set; }
        public List<string> roles { get; set; }
    }
}

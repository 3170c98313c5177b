/*
 * Token response from the Banco ABC API: access and refresh tokens, their type, the lifetime as an
 * int in expires_in, the scope and a username.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoABC.BolePixV10
{
    public class TokenBancoABCBrasilApiV10
    {
        public string access_token { get; set; } // string
        public string token_type { get; set; } // Bearer
        public int expires_in { get; set; } // 2022
        public string refresh_token { get; set; } // string
        public string scope { get; set; } // escopo1 escopo2 escopo3
        public string Username { get; set; } // teste
    }
}

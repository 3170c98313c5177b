namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoInter.PixV30
{
    /// <summary>
    /// OAuth token reply of the bank's API, with fields named to match the JSON response.
    /// </summary>
    public class TokenBancoInterPixV30
    {
        public string access_token { get; set; }
        public string token_type { get; set; }
        public int expires_in { get; set; }
        public string scope { get; set; }
    }
}

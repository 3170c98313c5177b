namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BeldeLor.PixV10
{
    /// <summary>
    /// OAuth token reply of the bank's API; expires_in is in seconds.
    /// </summary>
    public class TokenBeldeLorPixV10
    {
        public string access_token { get; set; }
        public string token_type { get; set; }
        public int expires_in { get; set; }
    }
}

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.Justa.ApiLinkPagamento
{
    /// <summary>
    /// Token reply of the payment-link API; expires_in is in seconds.
    /// </summary>
    public class TokenJustaLinkPagamento
    {
        public string access_token { get; set; }
        public string token_type { get; set; }
        public int expires_in { get; set; }
    }
}

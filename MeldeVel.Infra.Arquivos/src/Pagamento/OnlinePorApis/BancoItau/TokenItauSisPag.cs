namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoItau
{
    /// <summary>
    /// OAuth token answer of the payments API. Property names follow the JSON keys.
    /// </summary>
    public class TokenItauSisPag
    {
        public string access_token { get; set; }
        public string token_type { get; set; }
        public int expires_in { get; set; }
        public string scope { get; set; }
    }
}

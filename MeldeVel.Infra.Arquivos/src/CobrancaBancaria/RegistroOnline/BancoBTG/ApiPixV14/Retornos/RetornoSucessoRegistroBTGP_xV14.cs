namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBTG.ApiPixV14.Retornos
{
    /// <summary>
    /// Registration reply; txId, emv and location.url are copied into the document.
    /// </summary>
    public class RetornoSucessoRegistroBTGPìxV14
    {
        public string id { get; set; }
        public string txId { get; set; }
        public string taxId { get; set; }
        public string status { get; set; }
        public string pixKey { get; set; }
        public string displayText { get; set; }
        public Amount amount { get; set; }
        public string emv { get; set; }
        public Location location { get; set; }
    }
}

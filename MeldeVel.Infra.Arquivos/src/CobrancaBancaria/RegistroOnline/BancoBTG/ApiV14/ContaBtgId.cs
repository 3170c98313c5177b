namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBTG.ApiV14
{     
    /// <summary>
    /// Classes e propriedades referente a resposta da API do Banco BTG V14
    /// </summary>    
    public class ContaBtgId
    {
        /// <summary>
        /// Property names are lowercase to match the JSON field names of the response, so renaming
        /// them breaks deserialization.
        /// </summary>
        public string accountId { get; set; }
        public string taxId { get; set; }
        public string bankCode { get; set; }
        public string type { get; set; }
        public string currency { get; set; }
        public string branchCode { get; set; }
        public string number { get; set; }
        public string status { get; set; }
    }
}

/*
 * Shape of a successful link or payment reply. The remessa class reads id, url and deleted, and
 * fills JsonRetorno with the cleaned reply text.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoAsa.ApiLinkDePagamentoV3.Retornos
{
    public class RetornoSucessoAsaLinkPagamento
    {
        public string id { get; set; }
        public string name { get; set; }
        public decimal value { get; set; }
        public bool active { get; set; }
        public string chargeType { get; set; }
        public string url { get; set; }
        public string billingType { get; set; }
        public string subscriptionCycle { get; set; }
        public string description { get; set; }
        public string endDate { get; set; }
        /// <summary>
        /// Read only after a DELETE; true is what marks a document cancelled.
        /// </summary>
        public bool deleted { get; set; }
        public string viewCount { get; set; }
        public string maxInstallmentCount { get; set; }
        public string dueDateLimitDays { get; set; }
        public bool notificationEnabled { get; set; }
        public bool isAddressRequired { get; set; }
        public string externalReference { get; set; }
        /// <summary>
        /// Not part of the API payload; it is set by name through reflection, so renaming it stops
        /// the raw JSON from being saved.
        /// </summary>
        public string JsonRetorno { get; set; }
    }
}

/*
 * A single flat data class for a Justa webhook payload describing one transaction: identifiers,
 * status, authorization and NSU codes, card and brand details, installments, two monetary totals
 * and the transaction date. Installments and date are kept as text, so any parsing is left to the
 * caller.
 */
namespace MeldeVel.Infra.Arquivos.WebHook.Cobrancas.JustaV1
{
    public class RetornoJustaWebHook
    {
        public string legalDocument { get; set; }
        public string id { get; set; }
        public string status { get; set; }
        public string authorizationCode { get; set; }
        public string nsu { get; set; }
        public string saleProduct { get; set; }
        public string acquirerMessage { get; set; }
        public string description { get; set; }
        public string flagName { get; set; }
        public string cardNumber { get; set; }


        public string installments { get; set; }
        public decimal totalValueCents { get; set; }
        public decimal totalLiquidValueCents { get; set; }
        public string dateTransaction { get; set; }

        public string saleType { get; set; }
    }
}

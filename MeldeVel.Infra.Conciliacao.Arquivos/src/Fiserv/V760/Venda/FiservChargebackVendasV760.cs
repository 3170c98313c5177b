/*
 * Models one chargeback record from a V760 sales file, held in
 * ArquivoFiservVendaV760.salesChargeBackTransactions. It carries identifying data (client, scheme,
 * card, authorization, slips, acquirer reference), the installment position and two amounts. Only
 * chargeBackAmount and netAmount are decimal. All other values, including dates and installment
 * counts, stay strings, so ordering or arithmetic on them needs explicit parsing.
 */
namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V760.Venda
{
    public class FiservChargebackVendasV760
    {
        public string recordType { get; set; }
        public string processingDate { get; set; }
        public string clientCode { get; set; }
        public string cardScheme { get; set; }
        public string transactionType { get; set; }
        public string clientName { get; set; }
        public string chargeBackKey { get; set; }
        public string clientControlNumber { get; set; }
        public string slipChargeback { get; set; }
        public string socChargeBackCode { get; set; }
        public string socChargeBackCodeDescription { get; set; }
        public string chargeBackTypeDescription { get; set; }
        public string transactionDate { get; set; }
        public string originalSlip { get; set; }
        public string tidAmex { get; set; }
        public string cardNumber { get; set; }
        public string authorizationCode { get; set; }
        public string acquirerReference { get; set; }
        /// <summary>
        /// Decimal properties default to 0 when not set, so a missing amount cannot be told apart
        /// from a zero amount.
        /// </summary>
        public decimal chargeBackAmount { get; set; }
        public decimal netAmount { get; set; }
        public string installmentNumber { get; set; }
        public string totalInstallments { get; set; }
        public string productAccount { get; set; } //Número de conta do produto
        public string terminalNumber { get; set; } //Número do equipamento
        public string chargeBackMessage { get; set; } // Mensagem do Chargeback
        public string recordNumber { get; set; }

    }
}

/*
 * Models one debit sales summary, held in ArquivoFiservVendaV760.debitSalesSummary, with its
 * receipts in debitSalesReceipt. Its fields follow the credit summary's, with cash-back and
 * reverse-interchange values added and the split gross amount kept as text.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V760.Venda
{
    public class FiservResumoVendasCartaoDebitoV760
    {
        public string recordType { get; set; }
        public string matrixClientCode { get; set; }
        public string clientCode { get; set; }
        public string salesDate { get; set; }
        public string salesSummaryNumber { get; set; }
        public string quantityOfSales { get; set; }
        public CodigoDescricaoFiservV760 cardScheme { get; set; }
        public string cardSchemeDescription { get; set; }
        public CodigoDescricaoFiservV760 transactionType { get; set; }
        public string transactionTypeDescription { get; set; }
        public CodigoDescricaoFiservV760 transactionStatus { get; set; }
        public string transactionStatusDescription { get; set; }
        /// <summary>
        /// The gross, discount and net decimals read 0 when unassigned; their Field twins are
        /// separate strings.
        /// </summary>
        public string grossAmountField { get; set; }
        public decimal grossAmount { get; set; }
        public string discountAmountField { get; set; }
        public decimal discountAmount { get; set; }
        public string netAmountField { get; set; }
        public decimal netAmount { get; set; }
        public string creditDate { get; set; }
        /// <summary>
        /// Cash-back is decimal; reverse interchange stays text in both of its properties.
        /// </summary>
        public string cashBackAmountField { get; set; }
        public decimal cashBackAmount { get; set; }
        public string reverseInterchangeField { get; set; }
        public string reverseInterchange { get; set; }
        /// <summary>
        /// The bank details are strings, so leading zeros survive.
        /// </summary>
        public string bank { get; set; }
        public string agency { get; set; }
        public CodigoDescricaoFiservV760 accountType { get; set; }
        public string accountTypeDescription { get; set; }
        public string accountNumber { get; set; }
        public string splitOriginalSlip { get; set; }
        /// <summary>
        /// The split gross amount and its Field companion are both strings.
        /// </summary>
        public string splitGrossAmount { get; set; }
        public string splitGrossAmountField { get; set; }
        public string recordNumber { get; set; }
        /// <summary>
        /// Null until assigned; guard against that before iterating the receipts.
        /// </summary>
        public List<FiservComprovanteVendaDebitoV760> debitSalesReceipt { get; set; }
    }
}

/*
 * Models one voucher and complementary-scheme sales summary, held in
 * ArquivoFiservVendaV760.salesVoucherFlagsTransaction, with its receipts in
 * salesReceiptVoucherFlagsTransaction.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V760.Venda
{
    public class FiservResumoVendasVoucherV760
    {
        public string recordType { get; set; }
        public string matrixClientCode { get; set; }
        public string clientCode { get; set; }
        public string salesDate { get; set; }
        public string salesSummaryNumber { get; set; }
        /// <summary>
        /// The sale count is text and is not tied to the length of the receipt list.
        /// </summary>
        public string quantityOfSales { get; set; }
        /// <summary>
        /// Each classified value is a CodigoDescricaoFiservV760 object plus its own description
        /// string, and the two are set independently.
        /// </summary>
        public CodigoDescricaoFiservV760 cardScheme { get; set; }
        public string cardSchemeDescription { get; set; }
        public CodigoDescricaoFiservV760 transactionType { get; set; }
        public string transactionTypeDescription { get; set; }
        public CodigoDescricaoFiservV760 transactionStatus { get; set; }
        public string transactionStatusDescription { get; set; }
        /// <summary>
        /// Gross, discount and net exist only as Field strings with no decimal counterparts, so
        /// totals need parsing.
        /// </summary>
        public string grossAmountField { get; set; }
        public string discountAmountField { get; set; }
        public string netAmountField { get; set; }
        public string creditDate { get; set; }
        public string bank { get; set; }
        public string agency { get; set; }
        public CodigoDescricaoFiservV760 accountType { get; set; }
        public string accountTypeDescription { get; set; }
        public string accountNumber { get; set; }
        public string splitOriginalSlip { get; set; }
        /// <summary>
        /// The split gross amount is text as well.
        /// </summary>
        public string splitGrossAmount { get; set; }
        public string recordNumber { get; set; }
        /// <summary>
        /// Null until assigned; guard against that before iterating.
        /// </summary>
        public List<FiservDetalheVendasVoucherV760> salesReceiptVoucherFlagsTransaction { get; set; }
    }
}

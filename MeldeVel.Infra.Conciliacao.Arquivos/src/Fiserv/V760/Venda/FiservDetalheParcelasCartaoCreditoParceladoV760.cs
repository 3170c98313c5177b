/*
 * Models one installment of an installment credit sale, listed in
 * FiservResumoVendasCartaoCreditoParceladoV760.salesReceiptInstallmentTransaction. It carries the
 * sale identity, scheme and transaction type, per-installment split and net amounts, the
 * whole-sale net, a credit date and the installment position.
 */
namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V760.Venda
{
    public class FiservDetalheParcelasCartaoCreditoParceladoV760
    {
        public string recordType { get; set; }
        public string clientCode { get; set; }
        public string salesDate { get; set; }
        public string salesSummaryNumber { get; set; }
        public string salesReceiptNumber { get; set; }
        public CodigoDescricaoFiservV760 cardScheme { get; set; }
        public string cardSchemeDescription { get; set; }
        public CodigoDescricaoFiservV760 transactionType { get; set; }
        public string transactionTypeDescription { get; set; }
        /// <summary>
        /// Each decimal amount has a Field string twin, and the decimal reads 0 when never
        /// assigned.
        /// </summary>
        public decimal splitGrossAmountInstallment { get; set; }
        public string splitGrossAmountInstallmentField { get; set; }
        public decimal splitDiscountFranchiseAmountParcel { get; set; }
        public string splitDiscountFranchiseAmountParcelField { get; set; }
        public decimal splitGrossParcelDiscountedAmount { get; set; }
        public string splitGrossParcelDiscountedAmountField { get; set; }
        public decimal discountAmount { get; set; }
        public string discountAmountField { get; set; }
        public decimal netAmountParcel { get; set; }
        public string netAmountParcelField { get; set; }
        /// <summary>
        /// totalNetAmount sits beside netAmountParcel; nothing here derives one from the other.
        /// </summary>
        public decimal totalNetAmount { get; set; }
        public string totalNetAmountField { get; set; }
        public string creditDate { get; set; }
        public string salesInstallmentReceiptNumber { get; set; }
        /// <summary>
        /// The installment number and total are text, so "10" sorts before "2" unless they are
        /// parsed.
        /// </summary>
        public string installmentNumber { get; set; }
        public string totalInstallments { get; set; }
        public string acquirerReference { get; set; }
        public string idUr { get; set; }
        public string recordNumber { get; set; }
    }
}

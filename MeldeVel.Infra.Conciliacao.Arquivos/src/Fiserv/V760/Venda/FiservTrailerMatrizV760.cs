/*
 * Holds the totals record closing one matrix client's group. It has the same category totals and
 * raw string figures as FiservTrailerArquivoV760, and also identifies the branch and centralizing
 * clients.
 */
namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V760.Venda
{
    public class FiservTrailerMatrizV760
    {
        public string recordType { get; set; }
        public ClienteFiservV760 matrixClient { get; set; }
        public string matrixClientCode { get; set; }
        /// <summary>
        /// Each client appears both as a ClienteFiservV760 object and as a separate code string.
        /// Nothing here keeps the two in agreement, so code that reads one should not assume the
        /// other is set.
        /// </summary>
        public ClienteFiservV760 branchClient { get; set; }
        public string branchClientCode { get; set; }
        public ClienteFiservV760 centralizingClient { get; set; }
        public string centralizingClientCode { get; set; }
        public TrailerVendasFiservV760 debitSales { get; set; }
        public TrailerVendasFiservV760 creditSales { get; set; }
        public TrailerVendasFiservV760 installmentSales { get; set; }
        public TrailerVendasFiservV760 installmentSalesIssuer { get; set; }
        public TrailerVendasFiservV760 voucherPatSales { get; set; }
        public TrailerVendasFiservV760 installmentPlanSales { get; set; }
        public string cashBackAmount { get; set; }
        public string cashBackAmountField { get; set; }
        public string reverseInterchange { get; set; }
        public string reverseInterchangeField { get; set; }
        public string quantityOfRecharge { get; set; }
        public string recordNumber { get; set; }
    }
}

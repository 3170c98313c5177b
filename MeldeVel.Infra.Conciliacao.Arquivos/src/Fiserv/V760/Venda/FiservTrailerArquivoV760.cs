/*
 * Holds the closing totals record of a whole sales file. It names the matrix client both as a
 * ClienteFiservV760 object and as a code string, and keeps one TrailerVendasFiservV760 per sales
 * category. Cash back, reverse interchange and recharge figures are kept as raw strings. Cash back
 * and reverse interchange each have a plain property and a Field property, and the two are set
 * independently.
 */
namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V760.Venda
{
    public class FiservTrailerArquivoV760
    {
        public string recordType { get; set; }
        public ClienteFiservV760 matrixClient { get; set; }
        public string matrixClientCode { get; set; }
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

/*
 * Carries one record of a suspended payment amount, gathered in the financeSuspendedTransactions
 * list of ArquivoFiservPagamentoV760. It has no nested list. All values are strings except the
 * paymentType and receiptType codes, which use CodigoDescricaoFiservV760 with a separate
 * description string.
 */
using FileHelpers;
using MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V760;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V760.Pagamento
{
    public class FiservPagamentosValoresSuspensosV760
    {
        public string recordType { get; set; }
        public string clientCode { get; set; }
        public string paymentDate { get; set; }
        public string salesSummaryNumber { get; set; }
        public string transactionDescription { get; set; }
        public string socTransactionDescription { get; set; }
        public string quantityOfSales { get; set; }
        public CodigoDescricaoFiservV760 paymentType { get; set; }
        public string paymentTypeDescription { get; set; }
        public string financeSummaryNumber { get; set; }
        public string slipReference { get; set; }
        public string salesReceiptNumber { get; set; }
        public string paymentStatus { get; set; }
        public string paymentTransactionDescription { get; set; }
        public string recordDate { get; set; }
        public string valueDate { get; set; }
        public CodigoDescricaoFiservV760 receiptType { get; set; }
        public string receiptTypeDescription { get; set; }
        /// <summary>
        /// The net amount and its Field companion are both text and neither is parsed here, so a
        /// blank or malformed value stays as it is until a consumer converts it.
        /// </summary>
        public string feeModeNetAmount { get; set; }
        public string feeModeNetAmountField { get; set; }
        public string paymentOriginDate { get; set; }
        public string installmentNumber { get; set; }
        public string totalInstallments { get; set; }
        public string acquirerReference { get; set; }
        public string recordNumber { get; set; }
    }
}

/*
 * Carries one scheduled adjustment record, collected in the financeAdjustments list of
 * ArquivoFiservPagamentoV760. Apart from the two CodigoDescricaoFiservV760 fields, every value is
 * a string, amounts included. Unlike the installment detail record, no decimal is kept, so any
 * arithmetic must parse the text first.
 */
using FileHelpers;
using MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V760;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V760.Pagamento
{
    public class FiservPagamentoAjustesProgramadosV760
    {
        public string recordType { get; set; }
        public string cardSchemeDescription { get; set; }
        public string adjustmentPaymentDate { get; set; }
        public string adjustmentClientCode { get; set; }
        public string adjustmentNumber { get; set; }
        /// <summary>
        /// Here transactionType is a plain string, whereas several other record types in this
        /// namespace type it as CodigoDescricaoFiservV760. Code shared across record types
        /// therefore cannot read it the same way.
        /// </summary>
        public string transactionType { get; set; }
        public string transactionDescription { get; set; }
        public string salesReceiptNumber { get; set; }
        public string transactionDate { get; set; }
        public string installmentNumber { get; set; }
        public string totalInstallments { get; set; }
        public string recordDate { get; set; }
        public string clientControlNumber { get; set; }
        public string maskedCardNumber { get; set; }
        public string paymentAccountReference { get; set; }
        public string authorizationCode { get; set; }
        public string chargebackReferenceCode { get; set; }
        public CodigoDescricaoFiservV760 receiptType { get; set; }
        public string receiptTypeDescription { get; set; }
        /// <summary>
        /// Each amount and its Field companion are both strings and are set independently; nothing
        /// here checks that they agree.
        /// </summary>
        public string grossAmount { get; set; }
        public string grossAmountField { get; set; }
        public string adjustmentAmount { get; set; }
        public string adjustmentAmountField { get; set; }
        public string grossAdjustmentAmount { get; set; }
        public string grossAdjustmentAmountField { get; set; }
        public string adjustmentDescription { get; set; }
        public CodigoDescricaoFiservV760 solicitationType { get; set; }
        public string solicitationTypeDescription { get; set; }
        public string terminalNumber { get; set; }
        public string acquirerReference { get; set; }
        public string cancelId { get; set; }
        public string idSubSeller { get; set; }
        public string idUr { get; set; }
        public string recordNumber { get; set; }
    }
}

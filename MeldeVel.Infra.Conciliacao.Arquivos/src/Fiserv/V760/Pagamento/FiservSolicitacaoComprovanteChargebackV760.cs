/*
 * Carries one chargeback receipt request record, collected in chargebackReceipt of
 * ArquivoFiservPagamentoV760; it has no nested list. Four fields are CodigoDescricaoFiservV760
 * values, each followed by its own description string. Everything else is a string, including
 * dates and the amount.
 */
using FileHelpers;
using MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V760;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V760.Pagamento
{
    public class FiservSolicitacaoComprovanteChargebackV760
    {
        public string recordType { get; set; }
        public CodigoDescricaoFiservV760 cardScheme { get; set; }
        public string cardSchemeDescription { get; set; }
        public string clientCode { get; set; }
        public CodigoDescricaoFiservV760 transactionType { get; set; }
        public string transactionTypeDescription { get; set; }
        /// <summary>
        /// transaction and transactionType are separate coded fields, each with its own description
        /// property.
        /// </summary>
        public CodigoDescricaoFiservV760 transaction { get; set; }
        public string transactionDescription { get; set; }
        public CodigoDescricaoFiservV760 paymentTransactionType { get; set; }
        public string paymentTransactionTypeDescription { get; set; }
        public string chargebackReferenceReceipt { get; set; }
        public string salesReference { get; set; }
        public string transactionDate { get; set; }
        public string recordDate { get; set; }
        public string clientControlNumber { get; set; }
        public string maskedCardNumber { get; set; }
        public string authorizationCode { get; set; }
        public string salesReceiptNumber { get; set; }
        /// <summary>
        /// Only the Field string of the gross amount exists here; there is no decimal counterpart.
        /// </summary>
        public string grossAmountField { get; set; }
        public string requestCode { get; set; }
        public string recordNumber { get; set; }
    }
}

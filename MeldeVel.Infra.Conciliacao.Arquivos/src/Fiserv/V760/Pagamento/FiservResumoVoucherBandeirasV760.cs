/*
 * Carries a payment summary for voucher card schemes, collected in financeVoucherFlagsSummary of
 * ArquivoFiservPagamentoV760, with detail records in financeReceiptVoucherFlags.
 */
using System.Collections.Generic;
using FileHelpers;
using MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V760;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V760.Pagamento
{
    public class FiservResumoVoucherBandeirasV760
    {
        public string recordType { get; set; }
        public string cardSchemeDescription { get; set; }
        public string paymentDate { get; set; }
        public string clientCode { get; set; }
        public string centralizingClientCode { get; set; }
        public string paymentInstructionNumber { get; set; }
        /// <summary>
        /// On this type, paymentValue has no Field companion.
        /// </summary>
        public string paymentValue { get; set; }
        public string bank { get; set; }
        public string branch { get; set; }
        /// <summary>
        /// accountType is a plain string here, not CodigoDescricaoFiservV760 as in the credit and
        /// debit summaries, and it has no separate description.
        /// </summary>
        public string accountType { get; set; }
        public string accountNumber { get; set; }
        public string transactionGenerationDate { get; set; }
        public string quantityOfSalesSummary { get; set; }
        public string recordNumber { get; set; }
        public List<FiservDetalhamentoVoucherBandeirasV760> financeReceiptVoucherFlags { get; set; }
    }
}

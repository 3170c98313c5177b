/*
 * Holds one parsed payment file as a tree: a single file header and file trailer, with a list for
 * each kind of record in between. Several of the list element types carry their own nested lists
 * of detail records. The class does no reading or checking itself, so whatever builds it must fill
 * the properties.
 */
using System.Collections.Generic;
using FileHelpers;
using MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V760;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V760.Pagamento
{
    public class ArquivoFiservPagamentoV760
    {
        public FiservHeaderArquivoV760 fileHeader { get; set; }
        /// <summary>
        /// The client headers and client trailers are lists, while the file header and file trailer
        /// are single objects.
        /// </summary>
        public List<FiservHeaderMatrizV760> clientHeaders { get; set; }
        public List<FiservResumoOrdemPagamentoDebitoV760> debitFinanceSummary { get; set; }
        public List<FiservResumoOrdemPagamentoCreditoV760> creditFinanceSummary { get; set; }
        public List<FiservResumoOrdemPagamentoCreditoParceladoV760> installmentFinanceSummary { get; set; }
        public List<FiservPagamentosValoresSuspensosV760> financeSuspendedTransactions { get; set; }
        public List<FiservResumoOperacoesEntreContasV760> intraCountSummary { get; set; }
        public List<FiservPagamentoAjustesProgramadosV760> financeAdjustments { get; set; }
        public List<FiservSolicitacaoComprovanteChargebackV760> chargebackReceipt { get; set; }
        public List<FiservResumoPagamentoAntecipacoesV760> financeSummaryAdvancement { get; set; }
        public List<FiservTrailerAntecipacoesV760> financeAdvancementFileTrailer { get; set; }
        public List<FiservResumoVoucherBandeirasV760> financeVoucherFlagsSummary { get; set; }
        public List<FiservTrailerMatrizPagamentoV760> financeClientFileTrailers { get; set; }
        public FiservTrailerArquivoPagamentoV760 financeFileTrailer { get; set; }

        
        /// <summary>
        /// Leaves every property unset, so all lists and both the header and trailer are null until
        /// a caller assigns them; readers must check for null rather than expect empty lists.
        /// </summary>
        public ArquivoFiservPagamentoV760()
        {
        }
    }
}

using System.Collections.Generic;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V760.Venda
{
    /// <summary>
    /// The root of a parsed sales file. Any list may be null when the file holds no records of that
    /// type, so check before iterating.
    /// </summary>
    public class ArquivoFiservVendaV760
    {

        public FiservHeaderArquivoV760 fileHeader { get; set; }

        /// <summary>
        /// There is one client header per client block, and clientFileTrailers closes those blocks.
        /// </summary>
        public List<FiservHeaderMatrizV760> clientHeaders { get; set; }


        /// <summary>
        ///Registro de Resumo de Vendas com Cartão de Débito 
        /// </summary>
        public List<FiservResumoVendasCartaoDebitoV760> debitSalesSummary { get; set; }

        /// <summary>
        /// Registro de Resumo de Vendas com Cartão de Crédito
        /// </summary>
        public List<FiservResumoVendasCartaoCreditoV760> creditSalesSummary { get; set; }

        /// <summary>
        /// Registro de Resumo de Vendas com Cartão de Crédito Parcelado. 
        /// </summary>
        public List<FiservResumoVendasCartaoCreditoParceladoV760> salesInstallmentTransaction { get; set; }

        /// <summary>
        /// Registro de Resumo de Vendas para Vouchers e Bandeiras Complementares.
        /// </summary>
        public List<FiservResumoVendasVoucherV760> salesVoucherFlagsTransaction { get; set; }

        /// <summary>
        /// Registro de Resumo de Antecipação.
        /// </summary>
        public List<FiservResumoAceleracaoParcelasV760> salesInstallmentAcceleration { get; set; }

        /// <summary>
        /// Registro de Movimento de Cancelamento Vendas
        /// </summary>
        public List<FiservCancelamentoV760> salesCancelInfo { get; set; }

        /// <summary>
        /// Registro de Movimento de Chargebacks Vendas
        /// </summary>
        public List<FiservChargebackVendasV760> salesChargeBackTransactions { get; set; }

        /// <summary>
        /// Registro Final do Cliente Principal
        /// </summary>
        public List<FiservTrailerMatrizV760> clientFileTrailers { get; set; }

        /// <summary>
        /// Registro Final do Arquivo
        /// </summary>
        public FiservTrailerArquivoV760 finalFileTrailer { get; set; }

    }
}

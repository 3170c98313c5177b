using System.Collections.Generic;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Scores
{
    /// <summary>
    /// Persistence of the payment history rows a credit consultation returned, kept by ScoreCodigo.
    /// </summary>
    public interface ITodosOsAdministracaoCreditoScoreHistoricoPagamento
    {
        List<AdministracaoCreditoScoreHistoricoDePagamento> ObterPor(int scoreCodigo);
        /// <summary>
        /// The consultation's rows of one type of operation (Identificador).
        /// </summary>
        List<AdministracaoCreditoScoreHistoricoDePagamento> ObterPor(int identificador, int scoreCodigo);
        void Incluir(List<AdministracaoCreditoScoreHistoricoDePagamento> itens);
    }
}

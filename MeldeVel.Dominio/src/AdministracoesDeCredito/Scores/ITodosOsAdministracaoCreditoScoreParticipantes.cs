using System.Collections.Generic;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Scores
{
    /// <summary>
    /// Persistence of the participants of the holdings a credit consultation returned, kept by ScoreCodigo.
    /// </summary>
    public interface ITodosOsAdministracaoCreditoScoreParticipantes
    {
        List<AdministracaoCreditoScoreParticipantes> ObterPor(int scoreCodigo);
        /// <summary>
        /// The participants of one holding (by its document) found in the consultation.
        /// </summary>
        List<AdministracaoCreditoScoreParticipantes> ObterPor(string documentoDaParticipacao, int scoreCodigo);
        void Incluir(List<AdministracaoCreditoScoreParticipantes> itens);
    }
}

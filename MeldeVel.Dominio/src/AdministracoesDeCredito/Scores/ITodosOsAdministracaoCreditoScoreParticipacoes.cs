using System.Collections.Generic;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Scores
{
    /// <summary>
    /// Persistence of the holdings a credit consultation returned, kept by ScoreCodigo.
    /// </summary>
    public interface ITodosOsAdministracaoCreditoScoreParticipacoes
    {
        List<AdministracaoCreditoScoreParticipacoes> ObterPor(int scoreCodigo);
        void Incluir(List<AdministracaoCreditoScoreParticipacoes> itens);
    }
}

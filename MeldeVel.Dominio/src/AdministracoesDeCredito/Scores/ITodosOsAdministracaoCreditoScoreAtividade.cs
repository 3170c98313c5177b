using System.Collections.Generic;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Scores
{
    /// <summary>
    /// Persistence of the activities a credit consultation returned, kept by ScoreCodigo.
    /// </summary>
    public interface ITodosOsAdministracaoCreditoScoreAtividade
    {
        List<AdministracaoCreditoScoreAtividade> ObterPor(int scoreCodigo);
        void Incluir(List<AdministracaoCreditoScoreAtividade> itens);
    }
}

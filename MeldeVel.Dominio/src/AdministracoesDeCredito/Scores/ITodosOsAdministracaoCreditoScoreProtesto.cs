using System.Collections.Generic;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Scores
{
    /// <summary>
    /// Persistence of the protests a credit consultation returned, kept by ScoreCodigo.
    /// </summary>
    public interface ITodosOsAdministracaoCreditoScoreProtesto
    {
        List<AdministracaoCreditoScoreProtesto> ObterPor(int scoreCodigo);
        void Incluir(List<AdministracaoCreditoScoreProtesto> itens);
    }
}

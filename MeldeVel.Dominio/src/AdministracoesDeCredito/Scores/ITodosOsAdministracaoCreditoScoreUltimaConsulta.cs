using System.Collections.Generic;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Scores
{
    /// <summary>
    /// Persistence of the latest consultations a credit consultation returned, kept by ScoreCodigo.
    /// </summary>
    public interface ITodosOsAdministracaoCreditoScoreUltimaConsulta
    {
        List<AdministracaoCreditoScoreUltimaConsulta> ObterPor(int scoreCodigo);
        void Incluir(List<AdministracaoCreditoScoreUltimaConsulta> itens);
    }
}

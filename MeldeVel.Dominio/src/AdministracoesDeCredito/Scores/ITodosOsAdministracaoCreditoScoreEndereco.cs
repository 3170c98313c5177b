using System.Collections.Generic;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Scores
{
    /// <summary>
    /// Persistence of the addresses a credit consultation returned, kept by ScoreCodigo.
    /// </summary>
    public interface ITodosOsAdministracaoCreditoScoreEndereco
    {
        List<AdministracaoCreditoScoreEndereco> ObterPor(int scoreCodigo);
        void Incluir(List<AdministracaoCreditoScoreEndereco> itens);
    }
}

using System.Collections.Generic;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Scores
{
    /// <summary>
    /// Persistence of the contacts a credit consultation returned, kept by ScoreCodigo.
    /// </summary>
    public interface ITodosOsAdministracaoCreditoScoreContato
    {
        List<AdministracaoCreditoScoreContato> ObterPor(int scoreCodigo);
        void Incluir(List<AdministracaoCreditoScoreContato> itens);
    }
}

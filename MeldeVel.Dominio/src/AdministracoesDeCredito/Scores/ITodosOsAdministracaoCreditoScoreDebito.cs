using System.Collections.Generic;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Scores
{
    /// <summary>
    /// Persistence of the debts a credit consultation returned, kept by ScoreCodigo.
    /// </summary>
    public interface ITodosOsAdministracaoCreditoScoreDebito
    {
        List<AdministracaoCreditoScoreDebito> ObterPor(int scoreCodigo);
        void Incluir(List<AdministracaoCreditoScoreDebito> itens);
    }
}

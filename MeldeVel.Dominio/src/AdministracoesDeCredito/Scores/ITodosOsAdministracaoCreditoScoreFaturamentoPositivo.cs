using System.Collections.Generic;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Scores
{
    /// <summary>
    /// Persistence of the positive billing bands a credit consultation returned, kept by ScoreCodigo.
    /// </summary>
    public interface ITodosOsAdministracaoCreditoScoreFaturamentoPositivo
    {
        List<AdministracaoCreditoScoreFaturamentoPositivo> ObterPor(int scoreCodigo);
        void Incluir(List<AdministracaoCreditoScoreFaturamentoPositivo> itens);
    }
}

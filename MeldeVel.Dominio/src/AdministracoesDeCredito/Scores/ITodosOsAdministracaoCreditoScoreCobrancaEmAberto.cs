using System.Collections.Generic;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Scores
{
    /// <summary>
    /// Persistence of the open receivables a credit consultation returned, kept by ScoreCodigo.
    /// </summary>
    public interface ITodosOsAdministracaoCreditoScoreCobrancaEmAberto
    {
        List<AdministracaoCreditoScoreCobrancaEmAberto> ObterPor(int scoreCodigo);
        void Incluir(List<AdministracaoCreditoScoreCobrancaEmAberto> itens);
    }
}

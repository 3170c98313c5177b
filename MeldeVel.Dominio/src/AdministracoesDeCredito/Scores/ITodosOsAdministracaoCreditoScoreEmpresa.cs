using System.Collections.Generic;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Scores
{
    /// <summary>
    /// Persistence of the companies a credit consultation returned, kept by ScoreCodigo.
    /// </summary>
    public interface ITodosOsAdministracaoCreditoScoreEmpresa
    {
        List<AdministracaoCreditoScoreEmpresa> ObterPor(int scoreCodigo);
        void Incluir(List<AdministracaoCreditoScoreEmpresa> itens);
    }
}

using System.Collections.Generic;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Scores
{
    /// <summary>
    /// Persistence of the predecessor companies a credit consultation returned, kept by ScoreCodigo.
    /// </summary>
    public interface ITodosOsAdministracaoCreditoScoreEmpresasAntecessora
    {
        List<AdministracaoCreditoScoreEmpresasAntecessora> ObterPor(int scoreCodigo);
        void Incluir(List<AdministracaoCreditoScoreEmpresasAntecessora> itens);
    }
}

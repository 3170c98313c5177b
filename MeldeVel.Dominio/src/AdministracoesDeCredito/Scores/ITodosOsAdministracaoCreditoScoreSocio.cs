using System.Collections.Generic;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Scores
{
    /// <summary>
    /// Persistence of the partners (socios) a credit consultation returned, kept by ScoreCodigo.
    /// </summary>
    public interface ITodosOsAdministracaoCreditoScoreSocio
    {
        List<AdministracaoCreditoScoreSocio> ObterPor(int scoreCodigo);
        void Incluir(List<AdministracaoCreditoScoreSocio> itens);
    }
}

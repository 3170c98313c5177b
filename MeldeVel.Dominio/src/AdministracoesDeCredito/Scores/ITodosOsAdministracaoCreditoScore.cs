using MeldeVel.Dominio.AdministracoesDeCredito.Scores.Filtros;
using System.Collections.Generic;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Scores
{
    /// <summary>
    /// Persistence of the credit consultations; their details are kept by the repositories of
    /// each part under the consultation's Codigo.
    /// </summary>
    public interface ITodosOsAdministracaoCreditoScore
    {
        /// <summary>
        /// The consultations that meet every filter that gives a condition.
        /// </summary>
        List<AdministracaoCreditoScore> ObterPor(IFiltroAdministracaoCreditoScore[] filtros);
        int Incluir(AdministracaoCreditoScore score);
        void Atualizar(AdministracaoCreditoScore score);
    }
}

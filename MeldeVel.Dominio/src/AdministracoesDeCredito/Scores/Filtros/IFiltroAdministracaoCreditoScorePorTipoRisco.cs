using System.Collections.Generic;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Scores.Filtros
{
    /// <summary>
    /// Consultations whose credit risk is one of the given types.
    /// </summary>
    public interface IFiltroAdministracaoCreditoScorePorTipoRisco : IFiltroAdministracaoCreditoScore
    {
        List<int> TiposRisco { get; set; }
    }
}

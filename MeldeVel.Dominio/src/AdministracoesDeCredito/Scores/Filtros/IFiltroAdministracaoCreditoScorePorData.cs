using MeldeVel.Dominio.Filtros;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Scores.Filtros
{
    /// <summary>
    /// Consultations made within the period.
    /// </summary>
    public interface IFiltroAdministracaoCreditoScorePorData : IFiltroAdministracaoCreditoScore, IFiltroPorPeriodo
    {
    }
}

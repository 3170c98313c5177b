using MeldeVel.Dominio.Filtros;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Retornos.Filtros
{
    /// <summary>
    /// Retornos whose file date falls within the period.
    /// </summary>
    public interface IFiltraAdminCreditoRetornoPorData : IFiltraAdminCreditoRetorno, IFiltroPorPeriodo
    {
    }
}

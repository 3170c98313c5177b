using System.Collections.Generic;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Retornos.Filtros
{
    /// <summary>
    /// Retornos in one of the given statuses.
    /// </summary>
    public interface IFiltraAdminCreditoRetornoPorStatus : IFiltraAdminCreditoRetorno
    {
        List<int> StatusIds { get; set; }
    }
}

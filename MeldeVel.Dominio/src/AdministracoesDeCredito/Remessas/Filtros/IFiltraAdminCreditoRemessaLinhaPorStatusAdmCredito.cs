using System.Collections.Generic;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Remessas.Filtros
{
    /// <summary>
    /// Boletos in one of the given credit bureau statuses.
    /// </summary>
    public interface IFiltraAdminCreditoRemessaLinhaPorStatusAdmCredito : IFiltraAdminCreditoRemessaLinha
    {
        List<AdminCreditoStatusEnum> StatusEnum { get; set; }
    }
}

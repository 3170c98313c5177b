using System.Collections.Generic;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Remessas.Filtros
{
    /// <summary>
    /// Boletos of the given receivables that are in one of the given credit bureau statuses.
    /// </summary>
    public interface IFiltraAdminCreditoRemessaLinhaPorStatusEContasAReceber : IFiltraAdminCreditoRemessaLinha
    {
        List<AdminCreditoStatusEnum> StatusEnum { get; set; }

        List<int> ContasAReceberIds { get; set; }
    }
}

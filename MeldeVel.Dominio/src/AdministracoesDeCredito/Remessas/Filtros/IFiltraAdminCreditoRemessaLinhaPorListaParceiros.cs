using System.Collections.Generic;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Remessas.Filtros
{
    /// <summary>
    /// Boletos of any of the given business partners.
    /// </summary>
    public interface IFiltraAdminCreditoRemessaLinhaPorListaParceiros : IFiltraAdminCreditoRemessaLinha
    {
        List<string> ParceirosCodigos { get; set; }
    }
}

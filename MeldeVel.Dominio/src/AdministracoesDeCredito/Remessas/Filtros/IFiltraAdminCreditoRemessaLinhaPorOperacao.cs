using System.Collections.Generic;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Remessas.Filtros
{
    /// <summary>
    /// Boletos asked one of the given operations.
    /// </summary>
    public interface IFiltraAdminCreditoRemessaLinhaPorOperacao : IFiltraAdminCreditoRemessaLinha
    {
        List<int> OperacaoId { get; set; }
    }
}

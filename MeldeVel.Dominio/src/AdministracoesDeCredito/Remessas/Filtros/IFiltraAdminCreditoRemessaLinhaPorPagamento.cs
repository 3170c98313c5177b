using MeldeVel.Dominio.Filtros;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Remessas.Filtros
{
    /// <summary>
    /// Boletos paid within the period.
    /// </summary>
    public interface IFiltraAdminCreditoRemessaLinhaPorPagamento : IFiltraAdminCreditoRemessaLinha, IFiltroPorPeriodo
    {
    }
}

using MeldeVel.Dominio.Filtros;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Remessas.Filtros
{
    /// <summary>
    /// Boletos due within the period.
    /// </summary>
    public interface IFiltraAdminCreditoRemessaLinhaPorVencimento : IFiltraAdminCreditoRemessaLinha, IFiltroPorPeriodo
    {
    }
}

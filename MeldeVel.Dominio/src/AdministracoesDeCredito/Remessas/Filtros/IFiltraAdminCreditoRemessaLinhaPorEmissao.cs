using MeldeVel.Dominio.Filtros;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Remessas.Filtros
{
    /// <summary>
    /// Boletos whose document date falls within the period.
    /// </summary>
    public interface IFiltraAdminCreditoRemessaLinhaPorEmissao : IFiltraAdminCreditoRemessaLinha, IFiltroPorPeriodo
    {
    }
}

using MeldeVel.Dominio.Filtros;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Filtros
{
    /// <summary>
    /// Filters records by a due date period; either end may be open.
    /// </summary>
    public interface IFiltraAdministracaoDeCreditoPorVencimento : IFiltraAdministracaoDeCredito, IFiltroPorPeriodo
    {
    }
}

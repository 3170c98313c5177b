using MeldeVel.Dominio.Filtros;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Filtros
{
    /// <summary>
    /// Filters records by a document date period; either end may be open.
    /// </summary>
    public interface IFiltraAdministracaoDeCreditoPorEmissao : IFiltraAdministracaoDeCredito, IFiltroPorPeriodo
    {
    }
}

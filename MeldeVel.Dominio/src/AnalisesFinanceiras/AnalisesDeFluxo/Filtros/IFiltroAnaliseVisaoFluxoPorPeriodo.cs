using MeldeVel.Dominio.Filtros;

namespace MeldeVel.Dominio.AnalisesFinanceiras.AnalisesDeFluxo.Filtros
{
    /// <summary>
    /// Lines dated within the period; either end may be open.
    /// </summary>
    public interface IFiltroAnaliseVisaoFluxoPorPeriodo : IFiltroAnaliseVisaoFluxo, IFiltroPorPeriodo
    {
    }
}

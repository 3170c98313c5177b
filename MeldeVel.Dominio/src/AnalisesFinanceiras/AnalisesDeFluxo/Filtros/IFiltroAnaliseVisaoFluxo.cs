namespace MeldeVel.Dominio.AnalisesFinanceiras.AnalisesDeFluxo.Filtros
{
    /// <summary>
    /// A filter of the cash-flow analysis; the repository turns each kind into its part of the
    /// query.
    /// </summary>
    public interface IFiltroAnaliseVisaoFluxo
    {
    }
}

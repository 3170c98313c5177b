namespace MeldeVel.Dominio.AnalisesFinanceiras.AnalisesDeFluxo.Filtros
{
    /// <summary>
    /// Lines of one kind of flow: 0 forecast, 1 actual.
    /// </summary>
    public interface IFiltroAnaliseVisaoFluxoPorTipoFluxo : IFiltroAnaliseVisaoFluxo
    {
        int TipoFluxo { get; set; }
    }
}

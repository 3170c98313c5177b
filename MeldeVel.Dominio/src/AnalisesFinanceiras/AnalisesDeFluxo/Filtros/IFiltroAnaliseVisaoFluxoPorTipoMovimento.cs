namespace MeldeVel.Dominio.AnalisesFinanceiras.AnalisesDeFluxo.Filtros
{
    /// <summary>
    /// Lines of one kind of movement: 1 in, 2 out.
    /// </summary>
    public interface IFiltroAnaliseVisaoFluxoPorTipoMovimento : IFiltroAnaliseVisaoFluxo
    {
        int TipoMovimento { get; set; }
    }
}

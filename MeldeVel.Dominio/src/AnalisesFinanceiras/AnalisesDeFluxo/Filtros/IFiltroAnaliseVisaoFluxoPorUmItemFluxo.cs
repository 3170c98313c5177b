namespace MeldeVel.Dominio.AnalisesFinanceiras.AnalisesDeFluxo.Filtros
{
    /// <summary>
    /// Lines of one cash-flow item.
    /// </summary>
    public interface IFiltroAnaliseVisaoFluxoPorUmItemFluxo : IFiltroAnaliseVisaoFluxo
    {
        int ItemFluxo { get; set; }
    }
}

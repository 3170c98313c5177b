namespace MeldeVel.Dominio.AnalisesFinanceiras.AnalisesDeFluxo.Filtros
{
    /// <summary>
    /// Lines of one financial category.
    /// </summary>
    public interface IFiltroAnaliseVisaoFluxoPorUmaCategoria : IFiltroAnaliseVisaoFluxo
    {
        string CategoriaFinanceira { get; set; }
    }
}

namespace MeldeVel.Dominio.AnalisesFinanceiras.AnalisesDeFluxo.Filtros
{
    /// <summary>
    /// Lines of one project.
    /// </summary>
    public interface IFiltroAnaliseVisaoFluxoPorUmProjeto : IFiltroAnaliseVisaoFluxo
    {
        string Projeto { get; set; }
    }
}

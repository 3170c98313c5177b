namespace MeldeVel.Dominio.AnalisesFinanceiras.AnalisesDeFluxo.Filtros
{
    /// <summary>
    /// Lines of one branch.
    /// </summary>
    public interface IFiltroAnaliseVisaoFluxoPorUmaFilial : IFiltroAnaliseVisaoFluxo
    {
        int FilialId { get; set; }
    }
}

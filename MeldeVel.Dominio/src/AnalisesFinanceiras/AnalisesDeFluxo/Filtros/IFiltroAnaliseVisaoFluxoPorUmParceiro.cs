namespace MeldeVel.Dominio.AnalisesFinanceiras.AnalisesDeFluxo.Filtros
{
    /// <summary>
    /// Lines of one business partner.
    /// </summary>
    public interface IFiltroAnaliseVisaoFluxoPorUmParceiro : IFiltroAnaliseVisaoFluxo
    {
        string ParceiroCodigo { get; set; }
    }
}

namespace MeldeVel.Dominio.AdministracoesDeCredito.Scores.Filtros
{
    /// <summary>
    /// Consultations of one business partner.
    /// </summary>
    public interface IFiltroAdministracaoCreditoScorePorParceiro : IFiltroAdministracaoCreditoScore
    {
        string ParceiroCodigo { get; set; }
    }
}

namespace MeldeVel.Dominio.AdministracoesDeCredito.Scores.Filtros
{
    /// <summary>
    /// Consultations made under one agreement.
    /// </summary>
    public interface IFiltroAdministracaoCreditoScorePorConvenio : IFiltroAdministracaoCreditoScore
    {
        int ConvenioId { get; set; }
    }
}

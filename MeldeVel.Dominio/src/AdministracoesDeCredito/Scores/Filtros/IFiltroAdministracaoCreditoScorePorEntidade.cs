namespace MeldeVel.Dominio.AdministracoesDeCredito.Scores.Filtros
{
    /// <summary>
    /// Consultations made at one credit bureau.
    /// </summary>
    public interface IFiltroAdministracaoCreditoScorePorEntidade : IFiltroAdministracaoCreditoScore
    {
        int EntidadeId { get; set; }
    }
}

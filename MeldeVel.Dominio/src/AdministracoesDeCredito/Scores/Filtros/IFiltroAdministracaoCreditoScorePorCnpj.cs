namespace MeldeVel.Dominio.AdministracoesDeCredito.Scores.Filtros
{
    /// <summary>
    /// Consultations of one CPF/CNPJ (the partner's document).
    /// </summary>
    public interface IFiltroAdministracaoCreditoScorePorCnpj : IFiltroAdministracaoCreditoScore
    {
        string CpfCnpj { get; set; }
    }
}

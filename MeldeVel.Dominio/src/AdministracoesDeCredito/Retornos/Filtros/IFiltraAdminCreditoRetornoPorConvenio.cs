namespace MeldeVel.Dominio.AdministracoesDeCredito.Retornos.Filtros
{
    /// <summary>
    /// Retornos of one agreement.
    /// </summary>
    public interface IFiltraAdminCreditoRetornoPorConvenio : IFiltraAdminCreditoRetorno
    {
        int ConvenioId { get; set; }
    }
}

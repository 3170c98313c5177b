namespace MeldeVel.Dominio.AdministracoesDeCredito.Retornos.Filtros
{
    /// <summary>
    /// Retornos linked, or not, to a reconciliation remessa.
    /// </summary>
    public interface IFiltraAdminCreditoRetornoPorVinculoRemessa : IFiltraAdminCreditoRetorno
    {
        int VinculadoRemessa { get; set; }
    }
}

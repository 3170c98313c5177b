namespace MeldeVel.Dominio.AdministracoesDeCredito.Retornos.Filtros
{
    /// <summary>
    /// Retornos of one kind of movement.
    /// </summary>
    public interface IFiltraAdminCreditoRetornoPorTipoMovimento : IFiltraAdminCreditoRetorno
    {
        int TipoMovimento { get; set; }
    }
}

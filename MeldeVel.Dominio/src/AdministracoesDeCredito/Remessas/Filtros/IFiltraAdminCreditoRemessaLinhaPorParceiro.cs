namespace MeldeVel.Dominio.AdministracoesDeCredito.Remessas.Filtros
{
    /// <summary>
    /// Boletos of one business partner.
    /// </summary>
    public interface IFiltraAdminCreditoRemessaLinhaPorParceiro : IFiltraAdminCreditoRemessaLinha
    {
        string ParceiroCodigo { get; set; }
    }
}

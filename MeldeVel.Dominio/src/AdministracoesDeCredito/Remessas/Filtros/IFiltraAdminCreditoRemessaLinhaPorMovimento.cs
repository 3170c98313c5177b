namespace MeldeVel.Dominio.AdministracoesDeCredito.Remessas.Filtros
{
    /// <summary>
    /// Boletos of one kind of movement.
    /// </summary>
    public interface IFiltraAdminCreditoRemessaLinhaPorMovimento : IFiltraAdminCreditoRemessaLinha
    {
    }
}

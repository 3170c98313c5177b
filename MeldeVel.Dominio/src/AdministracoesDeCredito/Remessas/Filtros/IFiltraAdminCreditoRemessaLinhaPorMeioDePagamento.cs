namespace MeldeVel.Dominio.AdministracoesDeCredito.Remessas.Filtros
{
    /// <summary>
    /// Boletos of one payment method.
    /// </summary>
    public interface IFiltraAdminCreditoRemessaLinhaPorMeioDePagamento : IFiltraAdminCreditoRemessaLinha
    {
        string MeioDePagamento { get; set; }
    }
}

namespace MeldeVel.Dominio.AnalisesFinanceiras.AnalisesDeFluxo.Filtros
{
    /// <summary>
    /// Lines of one ledger account.
    /// </summary>
    public interface IFiltroAnaliseVisaoFluxoPorUmaContaTransacao : IFiltroAnaliseVisaoFluxo
    {
        string ContaTransacao { get; set; }
    }
}

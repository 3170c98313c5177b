
/*
 * Balance filter with a ContaCaixa flag on top of its predicate expression.
 */
namespace MeldeVel.Dominio.Sbo.SaldosContaContabil.Filtros
{
    public interface IFiltroSaldoContaContabilPorContaCaixa : IFiltroSaldoContaContabil
    {
        bool ContaCaixa { get; set; }
    }
}

namespace MeldeVel.Dominio.Sbo.SaldosContaContabil.Filtros
{
    public interface IFiltroSaldoContaContabilPorContaCaixa : IFiltroSaldoContaContabil
    {
    }
}

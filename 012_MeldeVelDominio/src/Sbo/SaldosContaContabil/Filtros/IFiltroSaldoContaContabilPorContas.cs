namespace MeldeVel.Dominio.Sbo.SaldosContaContabil.Filtros
{
    public interface IFiltroSaldoContaContabilPorContas : IFiltroSaldoContaContabil
    {
    }
}

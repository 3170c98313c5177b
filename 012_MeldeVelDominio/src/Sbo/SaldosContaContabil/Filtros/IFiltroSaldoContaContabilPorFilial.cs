namespace MeldeVel.Dominio.Sbo.SaldosContaContabil.Filtros
{
    public interface IFiltroSaldoContaContabilPorFilial : IFiltroSaldoContaContabil
    {
    }
}

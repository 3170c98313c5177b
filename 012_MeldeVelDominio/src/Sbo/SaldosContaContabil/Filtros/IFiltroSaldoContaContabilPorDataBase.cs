namespace MeldeVel.Dominio.Sbo.SaldosContaContabil.Filtros
{
    public interface IFiltroSaldoContaContabilPorDataBase : IFiltroSaldoContaContabil
    {
    }
}

namespace MeldeVel.Dominio.Sbo.SaldosContaContabil
{
    public interface IServicoSaldoContaContabil
    {
    }
}

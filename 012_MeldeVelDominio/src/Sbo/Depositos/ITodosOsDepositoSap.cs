namespace MeldeVel.Dominio.Sbo.Depositos
{
    public interface ITodosOsDepositoSap
    {
    }
}

namespace MeldeVel.Dominio.Sbo.ContasPagar
{
    public interface ITodosOsContaPagarDoSap
    {
    }
}

namespace MeldeVel.Dominio.Sbo.Descontos
{
    public interface ITodosOsSboDesconto
    {
    }
}

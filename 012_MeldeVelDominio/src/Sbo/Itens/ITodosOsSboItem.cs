namespace MeldeVel.Dominio.Sbo.Itens
{
    public interface ITodosOsSboItem
    {
    }
}

namespace MeldeVel.Dominio.Sbo.Municipios
{
    public interface ITodosOsSboEstado
    {
    }
}

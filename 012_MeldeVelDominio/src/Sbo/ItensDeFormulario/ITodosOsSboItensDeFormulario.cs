namespace MeldeVel.Dominio.Sbo.ItensDeFormulario
{
    public interface ITodosOsSboItensDeFormulario
    {
    }
}

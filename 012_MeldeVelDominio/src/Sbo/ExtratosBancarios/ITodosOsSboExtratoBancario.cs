namespace MeldeVel.Dominio.Sbo.ExtratosBancarios
{
    public interface ITodosOsSboExtratoBancario
    {
    }
}

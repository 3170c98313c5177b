namespace MeldeVel.Dominio.Sbo.Usuarios
{
    public interface ITodosOsUsuariosSbo
    {
    }
}

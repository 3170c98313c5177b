namespace MeldeVel.Dominio.Sbo.PropriedadeDados
{
    public interface ITodasAsPropriedadeDadoUsuario
    {
    }
}

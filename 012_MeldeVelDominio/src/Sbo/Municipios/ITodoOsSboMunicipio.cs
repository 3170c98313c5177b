namespace MeldeVel.Dominio.Sbo.Municipios
{
    public interface ITodoOsSboMunicipio
    {
    }
}

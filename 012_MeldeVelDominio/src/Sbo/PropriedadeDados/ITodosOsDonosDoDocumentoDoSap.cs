namespace MeldeVel.Dominio.Sbo.PropriedadeDados
{
    public interface ITodosOsDonosDoDocumentoDoSap
    {
    }
}

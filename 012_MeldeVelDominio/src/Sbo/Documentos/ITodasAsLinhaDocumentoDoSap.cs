namespace MeldeVel.Dominio.Sbo.Documentos
{
    public interface ITodasAsLinhaDocumentoDoSap
    {
    }
}

namespace MeldeVel.Dominio.Sbo.Documentos
{
    public interface ITodasAsParcelasDosDocumentosDoSap
    {
    }
}

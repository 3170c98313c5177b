namespace MeldeVel.Dominio.Sbo.Documentos.Filtros
{
    public interface IFiltroDocumentoSapPorOrder : IFiltroDocumentoSap
    {
    }
}

namespace MeldeVel.Dominio.Sbo.Documentos.Filtros
{
    public interface IFiltroDocumentoSapPorStatus : IFiltroDocumentoSap
    {
    }
}

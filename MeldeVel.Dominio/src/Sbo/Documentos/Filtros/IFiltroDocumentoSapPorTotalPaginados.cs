
/*
 * A document filter that carries a count of paginated records.
 */
namespace MeldeVel.Dominio.Sbo.Documentos.Filtros
{
    public interface IFiltroDocumentoSapPorTotalPaginados : IFiltroDocumentoSap
    {
        int RegistrosPaginados { get; set; }
    }
}


/*
 * A document filter that carries one integer document number.
 */
namespace MeldeVel.Dominio.Sbo.Documentos.Filtros
{
    public interface IFiltroDocumentoSapPorNumeroDocumento : IFiltroDocumentoSap
    {
        int NumeroDocumento { get; set; }
    }
}


/*
 * A document filter that carries one partner code.
 */
namespace MeldeVel.Dominio.Sbo.Documentos.Filtros
{
    public interface IFiltroDocumentoSapPorParceiroCodigo : IFiltroDocumentoSap
    {
        string ParceiroCodigo { get; set; }
    }
}

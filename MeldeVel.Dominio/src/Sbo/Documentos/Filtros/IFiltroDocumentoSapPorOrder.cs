/*
 * A document filter that carries the kind of ordering.
 */
using MeldeVel.Dominio.Comum;

namespace MeldeVel.Dominio.Sbo.Documentos.Filtros
{
    public interface IFiltroDocumentoSapPorOrder : IFiltroDocumentoSap
    {
        TipoOrdenacaoEnum TipoOrdenacao { get; set; }
    }
}

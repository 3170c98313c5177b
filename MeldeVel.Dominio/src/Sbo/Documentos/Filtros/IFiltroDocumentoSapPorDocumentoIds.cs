/*
 * A document filter that carries a list of document ids.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Sbo.Documentos.Filtros
{
    public interface IFiltroDocumentoSapPorDocumentoIds : IFiltroDocumentoSap
    {
        List<int> DocumentosIds { get; set; }
    }
}

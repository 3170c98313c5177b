/*
 * A document filter that carries a list of integer document types.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Sbo.Documentos.Filtros
{
    public interface IFiltroDocumentoSapPorTipo : IFiltroDocumentoSap
    {
        List<int> Tipos { get; set; }
    }
}

/*
 * A document filter that carries a list of status values and a cancelled flag.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Sbo.Documentos.Filtros
{
    public interface IFiltroDocumentoSapPorStatus : IFiltroDocumentoSap
    {
        List<string> Status { get; set; }
        
        bool Cancelado { get; set; }
    }
}

/*
 * Declares a service that returns the documents matching a FiltroDocumentoSap.
 */
using MeldeVel.Dominio.Sbo.Documentos.Filtros;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.Sbo.Documentos
{
    public interface IServicoDocumentoSap
    {
        List<DocumentoDoSap> ObterPor(FiltroDocumentoSap filtro);
    }
}

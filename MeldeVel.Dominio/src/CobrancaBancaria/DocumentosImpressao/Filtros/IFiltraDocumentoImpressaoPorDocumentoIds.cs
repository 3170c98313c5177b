/*
 * A print-document filter carrying a list of DocumentoIds as integers.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros
{
    public interface IFiltraDocumentoImpressaoPorDocumentoIds : IFiltraDocumentoImpressao
    {
        List<int> DocumentoIds { get; set; }
    }
}

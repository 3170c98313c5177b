/*
 * Declares a document-print filter that carries a list of integer document type codes.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros
{
    public interface IFiltraDocumentoImpressaoPorTipo : IFiltraDocumentoImpressao
    {
        List<int> Tipos {get; set; }
    }
}

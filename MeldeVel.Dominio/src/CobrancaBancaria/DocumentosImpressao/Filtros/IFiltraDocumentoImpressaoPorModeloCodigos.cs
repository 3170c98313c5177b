/*
 * Declares a document-print filter that carries a list of model codes to match.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros
{
    public interface IFiltraDocumentoImpressaoPorModeloCodigos : IFiltraDocumentoImpressao
    {
        List<string> ModeloCodigos { get; set; }
    }
}

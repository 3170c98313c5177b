/*
 * Declares a document-print filter that carries a list of partner codes, where the single-partner
 * filter carries one.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros
{
    public interface IFiltraDocumentoImpressaoPorParceiroCodigos : IFiltraDocumentoImpressao
    {
        List<string> ParceirosCodigos { get; set; }
    }
}

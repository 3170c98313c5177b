/*
 * Declares a document-print filter that carries a list of integer serial numbers to match.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros
{
    public interface IFiltraDocumentoImpressaoPorNumerosSerial : IFiltraDocumentoImpressao
    {
        List<int> NumerosSerial { get; set; }
    }
}

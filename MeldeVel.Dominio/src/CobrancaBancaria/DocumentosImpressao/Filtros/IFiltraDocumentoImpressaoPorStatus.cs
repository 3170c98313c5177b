/*
 * Declares a document-print filter that carries a list of status values as strings.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros
{
    public interface IFiltraDocumentoImpressaoPorStatus : IFiltraDocumentoImpressao
    {
       List<string> Status { get; set; }
    }
}

/*
 * A print-document filter carrying a list of FilialIds as integers.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros
{
    public interface IFiltraDocumentoImpressaoPorFilial : IFiltraDocumentoImpressao
    {
        List<int> FilialIds { get; set; }
    }
}

/*
 * Declares a document-print filter that carries a list of MeiosDaFormaDePagamento values, taken
 * from the FormasDePagamento namespace.
 */
using System.Collections.Generic;
using MeldeVel.Dominio.FormasDePagamento;

namespace MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros
{
    public interface IFiltraDocumentoImpressaoPorTipoDeFormaPagamento : IFiltraDocumentoImpressao
    {
        List<MeiosDaFormaDePagamento> TiposDaFormaDePagameto { get; set; }
    }
}

/*
 * Adds a settable list of TiposDeDocumentosDaParcelaEnum values to the base installment filter.
 */
using MeldeVel.Dominio.Pagamentos.Parcelas;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.Pagamentos.Parcelas.Filtros;
public interface IFiltroPorTipoDeDocumento : IFiltroDaParcela
{
    List<TiposDeDocumentosDaParcelaEnum> TiposDeDocumentosDaParcelas { get; set; }
}

/*
 * Adds a settable list of contract codes to the base payment-order filter.
 */
using System.Collections.Generic;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.Pagamentos.OrdemDePagamento.Filtros;
public interface IFiltraOrdemDePagamentoPorContrato : IFiltraOrdemDePagamento
{
    List<int> ContratosCodigo {
        get;
        set;
    }
}

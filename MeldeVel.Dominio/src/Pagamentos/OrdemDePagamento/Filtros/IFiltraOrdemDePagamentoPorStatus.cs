/*
 * Adds a settable list of status values, held as ints, to the base payment-order filter.
 */
using System.Collections.Generic;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.Pagamentos.OrdemDePagamento.Filtros;
public interface IFiltraOrdemDePagamentoPorStatus : IFiltraOrdemDePagamento
{
    List<int> ListaDeStatus {
        get;
        set;
    }
}

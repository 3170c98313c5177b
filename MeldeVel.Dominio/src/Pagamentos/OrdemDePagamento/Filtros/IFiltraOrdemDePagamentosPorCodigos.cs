/*
 * Adds a settable list of integer ids to the base payment-order filter.
 */
using System.Collections.Generic;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.Pagamentos.OrdemDePagamento.Filtros;
public interface IFiltraOrdemDePagamentosPorCodigos : IFiltraOrdemDePagamento
{
    List<int> ListaIds {
        get;
        set;
    }
}

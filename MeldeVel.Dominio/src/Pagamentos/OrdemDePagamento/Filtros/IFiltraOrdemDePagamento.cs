/*
 * Each payment-order filter supplies its condition as an expression tree, so a query provider can
 * translate and combine it.
 */
using System;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.Pagamentos.OrdemDePagamento.Filtros;
public interface IFiltraOrdemDePagamento
{
    Expression<Func<OrdemDePagamento, bool>> ObterExpressaoLambdaParaFiltro();
}

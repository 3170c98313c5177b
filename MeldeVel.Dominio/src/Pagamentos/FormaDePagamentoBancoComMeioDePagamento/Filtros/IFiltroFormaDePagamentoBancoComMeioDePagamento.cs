/*
 * Base filter contract for links between bank payment forms and payment means, each filter
 * yielding an expression-tree predicate.
 */
using System;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento.Filtros
{
    public interface IFiltroFormaDePagamentoBancoComMeioDePagamento
    {
        Expression<Func<VinculoDeFormaDePagamentoBancoComMeioDePagamento, bool>> ObterExpressaoLambdaParaFiltro();
    }
}

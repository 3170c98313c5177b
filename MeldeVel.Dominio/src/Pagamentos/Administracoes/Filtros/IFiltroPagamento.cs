/*
 * Each payment filter builds an expression-tree predicate over Pagamento that LINQ queries can
 * use.
 */
using System;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.Filtros
{
    public interface IFiltroPagamento
    {
        Expression<Func<Pagamento, bool>> ObterExpressaoLambdaParaFiltro();
    }
}

/*
 * Declares the contract for card-movement filters: each one supplies a predicate expression tree
 * over MovimentoDeCartao.
 */
namespace MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao.Filtro
{
    using System;
    using System.Linq.Expressions;

    public interface IFiltraMovimentoDeCartao
    {
        Expression<Func<MovimentoDeCartao, bool>> ObterExpressaoLambdaParaFiltro();
    }
}

/*
 * Base filter contract: each filter yields an expression tree predicate over ExtratoProcessamento,
 * which a LINQ query can use.
 */
using System;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.ConciliacaoBancaria.Processamento.Filtros
{
    public interface IFiltraExtratoProcessamento
    {
        Expression<Func<ExtratoProcessamento,Boolean>> ObterExpressaoLambdaParaFiltro();
    }
}

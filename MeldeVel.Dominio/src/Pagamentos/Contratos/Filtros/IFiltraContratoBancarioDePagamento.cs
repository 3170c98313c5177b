/*
 * Base filter contract: each filter supplies an expression-tree predicate over payment contracts.
 */
using System;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.Pagamentos.Contratos.Filtros
{
    public interface IFiltraContratoBancarioDePagamento
    {
        Expression<Func<ContratoBancarioDePagamento, bool>> ObterExpressaoLambdaParaFiltro();
    }
}

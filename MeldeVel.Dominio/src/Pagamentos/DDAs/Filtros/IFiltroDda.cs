/*
 * Base DDA filter contract: each filter supplies an expression-tree predicate over Dda records.
 */
using System;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.Pagamentos.DDAs.Filtros
{
    public interface IFiltroDda
    {
        Expression<Func<Dda, bool>> ObterExpressaoLambdaParaFiltro();
    }
}

/*
 * Base filter contract for BoletoDeCobranca queries, returning the predicate as an expression
 * tree.
 */
using System;
using System.Linq.Expressions;


namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros
{
    public interface IFiltraBoletoCobranca
    {
        Expression<Func<BoletoDeCobranca, bool>> ObterExpressaoParaFiltro();
    }
}

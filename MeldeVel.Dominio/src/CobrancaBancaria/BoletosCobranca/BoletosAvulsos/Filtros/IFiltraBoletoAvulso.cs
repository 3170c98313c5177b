/*
 * Base contract for BoletoAvulso filters: each supplies its predicate as an expression tree.
 */
using System;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletosAvulsos.Filtros
{
    public interface IFiltraBoletoAvulso
    {
        Expression<Func<BoletoAvulso, bool>> ObterExpressaoParaFiltro();
    }
}

/*
 * Base contract for return filters, each producing a boolean expression tree over
 * CustodiaDeChequeRetorno.
 */
using System;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Retornos.Filtros
{
    public interface IFiltraCustodiaDeChequeRetorno
    {
        Expression<Func<CustodiaDeChequeRetorno, bool>> ObterExpressaoParaFiltro();
    }
}

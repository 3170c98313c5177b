/*
 * Base contract for cheque-custody filters, each yielding a boolean expression tree over
 * CustodiaDeCheque.
 */
using System;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Filtros
{
    public interface IFiltraCustodiaDeCheque
    {
        Expression<Func<CustodiaDeCheque, bool>> ObterExpressaoParaFiltro();
    }
}

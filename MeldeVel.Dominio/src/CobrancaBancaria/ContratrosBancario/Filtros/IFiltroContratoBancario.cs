/*
 * Base contract for ContratoBancario filters: each builds a boolean expression tree over a
 * contract, not a compiled delegate.
 */
using System;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario.Filtros
{
    public interface IFiltroContratoBancario
    {
        Expression<Func<ContratoBancario, bool>> ObterExpressaoParaFiltro();
    }
}

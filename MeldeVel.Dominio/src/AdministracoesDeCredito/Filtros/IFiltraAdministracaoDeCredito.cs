/*
 * Filter contract that returns an expression tree over credit-administration records; the record
 * repository accepts an array of these.
 */
using System;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Filtros
{
    public interface IFiltraAdministracaoDeCredito
    {
        Expression<Func<ArquivosAdministracaoDeCredito, bool>> ObterExpressaoParaFiltro();
    }
}

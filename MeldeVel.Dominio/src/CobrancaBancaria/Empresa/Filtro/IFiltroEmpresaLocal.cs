/*
 * Declares the base local-company filter, which yields a LINQ expression tree predicate over
 * EmpresaLocal.
 */
using System;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.CobrancaBancaria.Empresa.Filtro
{
    public interface IFiltroEmpresaLocal
    {
        Expression<Func<EmpresaLocal, bool>> ObterExpressaoLambdaParaFiltro();
    }
}

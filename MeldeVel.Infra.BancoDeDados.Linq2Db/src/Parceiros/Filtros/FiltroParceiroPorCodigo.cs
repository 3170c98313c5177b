/*
 * Builds a predicate that selects partners whose Codigo equals the Codigo set on this filter.
 */
using System;
using System.Linq.Expressions;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Parceiros.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Parceiros.Filtros;

public class FiltroParceiroPorCodigo : IFiltroParceiroPorCodigo
{
    public Expression<Func<Parceiro, bool>> ObterExpressaoLambdaParaFiltro()
    {
        return s => s.Codigo == Codigo;
    }

    public string Codigo { get; set; }
}

/*
 * Returns null instead of a predicate; this filter carries only the RegistrosPaginados value.
 */
using System;
using System.Linq.Expressions;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Parceiros.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Parceiros.Filtros;

public class FiltroParceiroPorTotalPaginados : IFiltroParceiroPorTotalPaginados
{
    public Expression<Func<Parceiro, bool>> ObterExpressaoLambdaParaFiltro() => null;

    public int RegistrosPaginados { get; set; }
}

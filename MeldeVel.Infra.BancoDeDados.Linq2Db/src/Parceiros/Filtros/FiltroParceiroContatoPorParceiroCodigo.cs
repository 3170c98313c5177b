/*
 * Builds a predicate that selects partner contacts whose ParceiroCodigo equals the ParceiroCodigo
 * set on this filter.
 */
using System;
using System.Linq.Expressions;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Parceiros.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Parceiros.Filtros;

public class FiltroParceiroContatoPorParceiroCodigo : IFiltroParceiroContatoPorParceiroCodigo
{
    public Expression<Func<ParceiroContato, bool>> ObterExpressaoLambdaParaFiltro()
    {
        return s => s.ParceiroCodigo == ParceiroCodigo;
    }

    public string ParceiroCodigo { get; set; }
}

/*
 * Builds an optional, inclusive date-range predicate over Renegociacao.Data for renegotiation
 * queries, and returns null when neither bound is set.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.Renegociacoes.Filtros;

public class FiltraRenegociacaoPorData : IFiltraRenegociacaoPorData
{
    public DateTime? DataDeInicio { get; set; }
    public DateTime? DataDeTermino { get; set; }

    /// <summary>
    /// Each lambda captures this, so the bounds are read when the expression is evaluated, not when
    /// it is built. The time of day of both bounds takes part in the comparison.
    /// </summary>
    public Expression<Func<Renegociacao, bool>> ObterExpressaoParaFiltro()
    {
        if (DataDeInicio == null && DataDeTermino == null)
            return null;

        // With only a start bound, the range has no upper limit.
        if (DataDeTermino == null)
            return e => e.Data >= DataDeInicio;

        if (DataDeInicio == null)
            return e => e.Data <= DataDeTermino;

        return e => e.Data >= DataDeInicio && e.Data <= DataDeTermino;
    }
}

/*
 * Builds a filter on DataDoResumoDeVenda for SAP card receipts. It returns null when no bound is
 * set, a one-sided comparison when only one bound is set, and an inclusive range when both are.
 * Because the branches are chosen first, the returned expression holds only the bounds that are
 * set, rather than testing for null inside the lambda as the due-date filter does.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao.Filtro;
using MeldeVel.Dominio.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.ComprovantesDeCartao.Filtros;

public class FiltroComprovanteDeCartaoPorDataDoResumo : IFiltroComprovanteDeCartaoPorDataDoResumo
{
    public DateTime? DataDeInicio { get; set; }
    public DateTime? DataDeTermino { get; set; }

    public Expression<Func<ComprovanteDeCartaoSap, Boolean>> ObterExpressaoLambdaParaFiltro()
    {
        if (DataDeInicio == null && DataDeTermino == null)
            return null;

        if (DataDeTermino == null)
            return c => c.DataDoResumoDeVenda >= DataDeInicio;

        if (DataDeInicio == null)
            return c => c.DataDoResumoDeVenda <= DataDeTermino;

        return c => c.DataDoResumoDeVenda >= DataDeInicio && c.DataDoResumoDeVenda <= DataDeTermino;
    }
}

/*
 * Builds an optional, inclusive range filter on the transaction date, leaving either end open when
 * it is unset.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao.Filtro;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.MovimentosCartao.Filtros;

public class FiltraMovimentoDeCartaoPorDataDaTransacao : IFiltraMovimentoDeCartaoPorDataDaTransacao
{
    public DateTime? DataDeInicio { get; set; }
    public DateTime? DataDeTermino { get; set; }

    public Expression<Func<MovimentoDeCartao, bool>> ObterExpressaoLambdaParaFiltro()
    {
        // With neither bound set there is no expression at all.
        if (DataDeInicio == null && DataDeTermino == null)
            return null;

        // Only a start: with DataDeInicio on day 10, movements dated day 10 or later pass.
        if (DataDeTermino == null)
            return e => e.DataDaTransacao >= DataDeInicio;

        if (DataDeInicio == null)
            return e => e.DataDaTransacao <= DataDeTermino;

        // Both bounds are inclusive, so a start equal to the end keeps only that exact instant,
        // not a whole day, when times are stored.
        return e => e.DataDaTransacao >= DataDeInicio && e.DataDaTransacao <= DataDeTermino;
    }
}

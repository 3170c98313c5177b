/*
 * Builds an optional, inclusive range filter on the due date, with either bound allowed to stay
 * open.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao.Filtro;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.MovimentosCartao.Filtros;

public class FiltraMovimentoDeCartaoPorDataDeVencimento : IFiltraMovimentoDeCartaoPorDataDeVencimento
{
    public DateTime? DataDeInicio { get; set; }
    public DateTime? DataDeTermino { get; set; }

    public Expression<Func<MovimentoDeCartao, bool>> ObterExpressaoLambdaParaFiltro()
    {
        // Nothing set means no expression is produced.
        if (DataDeInicio == null && DataDeTermino == null)
            return null;

        // A lone start keeps due dates from that moment on. Example: a start on day 5 drops a
        // movement due on day 4.
        if (DataDeTermino == null)
            return e => e.DataDeVencimento >= DataDeInicio;

        if (DataDeInicio == null)
            return e => e.DataDeVencimento <= DataDeTermino;

        // Inclusive on both sides. The lambdas read the properties themselves, so values changed
        // before the query runs take effect.
        return e => e.DataDeVencimento >= DataDeInicio && e.DataDeVencimento <= DataDeTermino;
    }
}

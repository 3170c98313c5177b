/*
 * Builds an optional, inclusive range filter on the debit or credit date, with either bound
 * allowed to be missing.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao.Filtro;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.MovimentosCartao.Filtros;

public class FiltraMovimentoDeCartaoPorDataDeDebitoCredito : IFiltraMovimentoDeCartaoPorDataDeDebitoCredito
{
    public DateTime? DataDeInicio { get; set; }
    public DateTime? DataDeTermino { get; set; }

    public Expression<Func<MovimentoDeCartao, bool>> ObterExpressaoLambdaParaFiltro()
    {
        // Both bounds unset gives null, leaving the date unrestricted.
        if (DataDeInicio == null && DataDeTermino == null)
            return null;

        if (DataDeTermino == null)
            return e => e.DataDebitoCredito >= DataDeInicio;

        // Only an end: with DataDeTermino on day 20, dates on or before day 20 at that time pass.
        if (DataDeInicio == null)
            return e => e.DataDebitoCredito <= DataDeTermino;

        // Both ends are compared inclusively. A start after the end matches no movement.
        return e => e.DataDebitoCredito >= DataDeInicio && e.DataDebitoCredito <= DataDeTermino;
    }
}

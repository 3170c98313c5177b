/*
 * Builds a due-date range predicate on DueDate from optional start and end dates, leaving the
 * range open at whichever end is null.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.Boletos;

public class FiltroBoletoPorVencimento : FiltroBoleto, IFiltroBoletoPorVencimento
{
    public DateTime? DataDeInicio { get; set; }
    public DateTime? DataDeTermino { get; set; }

    public override Expression<Func<Boleto, bool>> ObterExpressaoLambdaParaFiltro()
    {
        if (DataDeInicio == null && DataDeTermino == null)
            return null;

        // With only a start, for example the 1st, the predicate keeps slips due on the 1st or
        // later. Both bounds are inclusive whenever they are set.
        if (DataDeTermino == null)
            return e => e.DueDate >= DataDeInicio;

        if (DataDeInicio == null)
            return e => e.DueDate <= DataDeTermino;

        return e => e.DueDate >= DataDeInicio && e.DueDate <= DataDeTermino;
    }
}

/*
 * Keeps instalments whose DataPagamento falls in the given range. Each bound is inclusive and
 * either one is optional.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Pagamentos.Parcelas.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Parcelas.Filtros;

public class FiltroPorDataPagamento : IFiltroPorDataPagamento
{
    public DateTime? DataDeInicio { get; set; }
    public DateTime? DataDeTermino { get; set; }

    public Expression<Func<Parcela, bool>> ObterExpressaoLambdaParaFiltro()
    {
        // With no date the predicate accepts every instalment.
        if (DataDeInicio == null && DataDeTermino == null)
            return e => true;

        // With only a start, it keeps everything on or after that start. The bounds compare full
        // DateTime values, including the time of day, so an end at midnight leaves out later times
        // on that same day.
        if (DataDeTermino == null)
            return e => e.DataPagamento >= DataDeInicio;

        if (DataDeInicio == null)
            return e => e.DataPagamento <= DataDeTermino;

        return e => e.DataPagamento >= DataDeInicio && e.DataPagamento <= DataDeTermino;
    }
}

/*
 * Keeps instalments whose DataLancamento lies in the range, with each bound inclusive and
 * optional.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Pagamentos.Parcelas.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Parcelas.Filtros;

public class FiltroPorLancamento : IFiltroPorLancamento
{
    public DateTime? DataDeInicio { get; set; }
    public DateTime? DataDeTermino { get; set; }

    public Expression<Func<Parcela, bool>> ObterExpressaoLambdaParaFiltro()
    {
        // With neither bound it returns null and adds no condition. The payment-date filter
        // returns an always-true predicate in the same case.
        if (DataDeInicio == null && DataDeTermino == null)
            return null;

        if (DataDeTermino == null)
            return e => e.DataLancamento >= DataDeInicio;

        if (DataDeInicio == null)
            return e => e.DataLancamento <= DataDeTermino;

        return e => e.DataLancamento >= DataDeInicio && e.DataLancamento <= DataDeTermino;
    }
}

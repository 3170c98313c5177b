/*
 * Builds a creation-date predicate for payment orders: null with no bounds, one-sided with one
 * bound, inclusive at both ends with two. A start later than the end yields a predicate no order
 * can meet.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.OrdensDePagamento.Filtros;

public class FiltraOrdemDePagamentoPorData : IFiltraOrdemDePagamentoPorData
{
    public DateTime? DataDeInicio { get; set; }
    public DateTime? DataDeTermino { get; set; }

    public Expression<Func<OrdemDePagamento, bool>> ObterExpressaoLambdaParaFiltro()
    {
        if (DataDeInicio == null && DataDeTermino == null)
            return null;

        if (DataDeTermino == null)
            return c => c.DataDeCriacao >= DataDeInicio;

        if (DataDeInicio == null)
            return c => c.DataDeCriacao <= DataDeTermino;

        return c => c.DataDeCriacao >= DataDeInicio && c.DataDeCriacao <= DataDeTermino;
    }
}

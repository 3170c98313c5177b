/*
 * Builds a predicate on Vencimento from optional start and end dates; a null end leaves that side
 * of the range open.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.Filtros;

public class FiltroPagamentoPorVencimento : IFiltroPagamentoPorVencimento
{
    public DateTime? DataDeInicio { get; set; }
    public DateTime? DataDeTermino { get; set; }

    public Expression<Func<Pagamento, bool>> ObterExpressaoLambdaParaFiltro()
    {
        if (DataDeInicio == null && DataDeTermino == null)
            return null;

        if (DataDeTermino == null)
            return e => e.Vencimento >= DataDeInicio;

        if (DataDeInicio == null)
            return e => e.Vencimento <= DataDeTermino;

        // With both dates set, both ends are inclusive, full DateTime comparisons, so an end at
        // midnight leaves out payments due later that same day.
        return e => e.Vencimento >= DataDeInicio && e.Vencimento <= DataDeTermino;
    }
}

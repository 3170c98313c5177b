/*
 * Keeps payment returns whose DataDeCriacao falls between optional bounds, each inclusive. With no
 * bound it returns null, and ObterPor then leaves the date out.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.RetornoDePagamento;
using MeldeVel.Dominio.Pagamentos.RetornoDePagamento.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.RetornoDePagamento.Filtros;

public class FiltraRetornoDeOrdemDePagamentoPorData : IFiltraRetornoDeOrdemDePagamentoPorData
{
    public DateTime? DataDeInicio { get; set; }
    public DateTime? DataDeTermino { get; set; }

    public Expression<System.Func<MeldeVel.Dominio.Pagamentos.RetornoDePagamento.RetornoDeOrdemDePagamento, bool>> ObterExpressaoLambdaParaFiltro()
    {
        if (DataDeInicio == null && DataDeTermino == null)
            return null;

        // The bounds are read from the properties when the predicate is evaluated, not when it is
        // built.
        if (DataDeTermino == null)
            return c => c.DataDeCriacao >= DataDeInicio;

        if (DataDeInicio == null)
            return c => c.DataDeCriacao <= DataDeTermino;

        return c => c.DataDeCriacao >= DataDeInicio && c.DataDeCriacao <= DataDeTermino;
    }
}

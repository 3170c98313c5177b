/*
 * Gives a predicate on the title's due date from an optional start and an optional end, both
 * inclusive.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.DDAs;
using MeldeVel.Dominio.Pagamentos.DDAs.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.DDAs.Filtros;

public class FiltroDdaPorVencimento : IFiltroDdaPorVencimento
{
    public DateTime? DataDeInicio { get; set; }
    public DateTime? DataDeTermino { get; set; }

    public Expression<Func<Dda, bool>> ObterExpressaoLambdaParaFiltro()
    {
        if (DataDeInicio == null && DataDeTermino == null)
            return null;

        // Only a start gives due date on or after it; only an end gives due date on or before it.
        if (DataDeTermino == null)
            return c => c.VencimentoTitulo >= DataDeInicio;

        if (DataDeInicio == null)
            return c => c.VencimentoTitulo <= DataDeTermino;

        return c => c.VencimentoTitulo >= DataDeInicio && c.VencimentoTitulo <= DataDeTermino;
    }
}

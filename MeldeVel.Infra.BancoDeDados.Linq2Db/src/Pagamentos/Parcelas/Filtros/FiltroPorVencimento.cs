/*
 * Keeps instalments whose DataVencimento lies between optional, inclusive bounds. With no bound it
 * returns null.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Pagamentos.Parcelas.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Parcelas.Filtros;

public class FiltroPorVencimento : IFiltroPorVencimento
{
    public DateTime? DataDeInicio { get; set; }
    public DateTime? DataDeTermino { get; set; }

    public Expression<Func<Parcela, bool>> ObterExpressaoLambdaParaFiltro()
    {
        if (DataDeInicio == null && DataDeTermino == null)
            return null;

        // Only a start gives on-or-after that date, and only an end gives on-or-before it. Both
        // bounds give the closed range.
        if (DataDeTermino == null)
            return e => e.DataVencimento >= DataDeInicio;

        if (DataDeInicio == null)
            return e => e.DataVencimento <= DataDeTermino;

        return e => e.DataVencimento >= DataDeInicio && e.DataVencimento <= DataDeTermino;
    }
}

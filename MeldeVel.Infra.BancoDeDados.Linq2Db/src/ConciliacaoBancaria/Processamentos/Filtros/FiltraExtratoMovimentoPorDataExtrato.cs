/*
 * Builds an inclusive range condition on the statement date DataExtrato of statement processings,
 * where either bound may be missing.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.ConciliacaoBancaria.Processamento;
using MeldeVel.Dominio.ConciliacaoBancaria.Processamento.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoBancaria.Processamentos.Filtros;

public class FiltraExtratoMovimentoPorDataExtrato : IFiltraExtratoProcessamentoPorDataExtrato
{
    public DateTime? DataDeInicio { get; set; }
    public DateTime? DataDeTermino { get; set; }

    public Expression<Func<ExtratoProcessamento,Boolean>> ObterExpressaoLambdaParaFiltro()
    {
        // With no bounds at all it returns null, and the query is not filtered by statement date.
        if (DataDeInicio == null && DataDeTermino == null)
            return null;

        if (DataDeTermino == null)
            return e => e.DataExtrato >= DataDeInicio;

        if (DataDeInicio == null)
            return e => e.DataExtrato <= DataDeTermino;

        // If the start is after the end, no row can match.
        return e => e.DataExtrato >= DataDeInicio && e.DataExtrato <= DataDeTermino;
    }
}

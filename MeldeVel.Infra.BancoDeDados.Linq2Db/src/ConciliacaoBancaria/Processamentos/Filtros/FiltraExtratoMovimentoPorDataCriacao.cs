/*
 * Builds an inclusive range condition on the DataDeCriacao of statement processings, where start
 * and end are each optional.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.ConciliacaoBancaria.Processamento;
using MeldeVel.Dominio.ConciliacaoBancaria.Processamento.Filtros;
using MeldeVel.Dominio.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoBancaria.Processamentos.Filtros;

public class FiltraExtratoMovimentoPorDataCriacao : IFiltraExtratoProcessamentoPorDataCriacao
{
    public DateTime? DataDeInicio { get; set; }
    public DateTime? DataDeTermino { get; set; }

    public Expression<Func<ExtratoProcessamento,Boolean>> ObterExpressaoLambdaParaFiltro()
    {
        if (DataDeInicio == null && DataDeTermino == null)
            return null;

        // With only a start the range is open at the top; with only an end it is open at the
        // bottom.
        if (DataDeTermino == null)
            return c => c.DataDeCriacao >= DataDeInicio;

        if (DataDeInicio == null)
            return c => c.DataDeCriacao <= DataDeTermino;

        // With both bounds set, a row created exactly at either bound is kept.
        return c => c.DataDeCriacao >= DataDeInicio && c.DataDeCriacao <= DataDeTermino;
    }
}

/*
 * Builds an optional, inclusive date-range predicate over RetornoCobranca.DataArquivo, and returns
 * null when neither bound is set.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.RetornosBancarios.RetornosDeCobranca.Filtros;

public class FiltraRetornoCobrancaPorData : IFiltraRetornoCobrancaPorData
{
    public DateTime? DataDeInicio { get; set; }
    public DateTime? DataDeTermino { get; set; }

    /// <summary>
    /// Each branch uses the bounds that are present. Only DataDeInicio gives DataArquivo &gt;=
    /// start, only DataDeTermino gives DataArquivo &lt;= end, and both give the closed range. The
    /// lambdas read the properties through this when evaluated.
    /// </summary>
    public Expression<Func<RetornoCobranca, bool>> ObterExpressaoParaFiltro()
    {
        if (DataDeInicio == null && DataDeTermino == null)
            return null;

        if (DataDeTermino == null)
            return e => e.DataArquivo >= DataDeInicio;

        if (DataDeInicio == null)
            return e => e.DataArquivo <= DataDeTermino;

        return e => e.DataArquivo >= DataDeInicio && e.DataArquivo <= DataDeTermino;
    }
}

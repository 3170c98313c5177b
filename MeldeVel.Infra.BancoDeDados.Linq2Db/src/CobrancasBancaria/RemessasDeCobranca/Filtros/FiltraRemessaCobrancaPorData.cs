/*
 * Turns an optional date range into a predicate on RemessaCobranca.Data that is inclusive at both
 * ends, or returns null when neither bound is set.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca;
using MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.RemessasDeCobranca.Filtros;

public class FiltraRemessaCobrancaPorData : IFiltraRemessaCobrancaPorData
{
    public DateTime? DataDeInicio { get; set; }
    public DateTime? DataDeTermino { get; set; }

    public Expression<Func<RemessaCobranca, bool>> ObterExpressaoParaFiltro()
    {
        if (DataDeInicio == null && DataDeTermino == null)
            return null;

        // Only the bounds that are set go into the expression. For example, a start alone gives
        // Data >= start with no upper limit.
        if (DataDeTermino == null)
            return e => e.Data >= DataDeInicio;

        if (DataDeInicio == null)
            return e => e.Data <= DataDeTermino;

        return e => e.Data >= DataDeInicio && e.Data <= DataDeTermino;
    }
}

/*
 * Builds the posting-date filter for billing slips as a range on DataLancamento with inclusive
 * bounds.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.Filtros;

public class FiltraBoletoCobrancaPorLancamento : IFiltraBoletoCobrancaPorLancamento
{
    public DateTime? DataDeInicio { get; set; }
    public DateTime? DataDeTermino { get; set; }

    public Expression<Func<BoletoDeCobranca, bool>> ObterExpressaoParaFiltro()
    {
        // No bounds returns null. One bound leaves the other side open; for example, only
        // DataDeInicio keeps every slip posted on or after it.
        if (DataDeInicio == null && DataDeTermino == null)
            return null;

        if (DataDeTermino == null)
            return e => e.DataLancamento >= DataDeInicio;

        if (DataDeInicio == null)
            return e => e.DataLancamento <= DataDeTermino;

        return e => e.DataLancamento >= DataDeInicio && e.DataLancamento <= DataDeTermino;
    }
}

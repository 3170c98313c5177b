/*
 * Builds an optional filter on DataArquivo from two nullable bounds, and both bounds are
 * inclusive. Setting only one bound leaves the other end open, and setting neither returns null.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.IntegracaosVanOnline;
using MeldeVel.Dominio.IntegracaosVanOnline.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.IntegracaosVanOnline.Filtros;

public class FiltroHistoricoIntegracaoVanApiPorDataArquivo : IFiltroHistoricoIntegracaoVanApiPorDataArquivo
{
    public DateTime? DataDeInicio { get; set; }
    public DateTime? DataDeTermino { get; set; }

    public Expression<Func<HistoricoIntegracaoVanApi, bool>> ObterExpressaoParaFiltro()
    {
        if (DataDeInicio == null && DataDeTermino == null)
            return null;

        if (DataDeTermino == null)
            return e => e.DataArquivo >= DataDeInicio;

        if (DataDeInicio == null)
            return e => e.DataArquivo <= DataDeTermino;

        // A DataDeTermino set to midnight excludes rows stamped later that same day, because the
        // whole date and time is compared.
        return e => e.DataArquivo >= DataDeInicio && e.DataArquivo <= DataDeTermino;
    }
}

/*
 * Builds an optional filter on DataProcesso from two nullable bounds. Both bounds are inclusive, a
 * missing bound leaves that end open, and with neither set the method returns null.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.IntegracaosVanOnline;
using MeldeVel.Dominio.IntegracaosVanOnline.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.IntegracaosVanOnline.Filtros;

public class FiltroHistoricoIntegracaoVanApiPorDataProcesso : IFiltroHistoricoIntegracaoVanApiPorDataProcesso
{
    public DateTime? DataDeInicio { get; set; }
    public DateTime? DataDeTermino { get; set; }

    public Expression<Func<HistoricoIntegracaoVanApi, bool>> ObterExpressaoParaFiltro()
    {
        if (DataDeInicio == null && DataDeTermino == null)
            return null;

        if (DataDeTermino == null)
            return e => e.DataProcesso >= DataDeInicio;

        if (DataDeInicio == null)
            return e => e.DataProcesso <= DataDeTermino;

        // DataDeTermino is compared with its time of day, so a bound at midnight excludes later
        // times on that date.
        return e => e.DataProcesso >= DataDeInicio && e.DataProcesso <= DataDeTermino;
    }
}

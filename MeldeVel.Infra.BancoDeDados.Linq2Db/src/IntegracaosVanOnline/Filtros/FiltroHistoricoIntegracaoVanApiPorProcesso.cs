/*
 * Always returns a predicate matching ProcessoVan to the property's value.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.IntegracaosVanOnline;
using MeldeVel.Dominio.IntegracaosVanOnline.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.IntegracaosVanOnline.Filtros;

public class FiltroHistoricoIntegracaoVanApiPorProcesso : IFiltroHistoricoIntegracaoVanApiPorProcesso
{
    public int ProcessoVan { get; set; }

    public Expression<Func<HistoricoIntegracaoVanApi, bool>> ObterExpressaoParaFiltro()
    {
        // An unset ProcessoVan is 0, so the filter then matches only rows whose ProcessoVan is 0;
        // it does not match every row.
        return e => e.ProcessoVan == ProcessoVan;
    }
}

/*
 * Builds the bank filter for the VAN integration history: it either returns no predicate or one
 * that matches rows by their Banco code.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.IntegracaosVanOnline;
using MeldeVel.Dominio.IntegracaosVanOnline.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.IntegracaosVanOnline.Filtros;

public class FiltroHistoricoIntegracaoVanApiPorBanco : IFiltroHistoricoIntegracaoVanApiPorBanco
{
    public string BancoCodigo { get; set; }

    public Expression<Func<HistoricoIntegracaoVanApi, bool>> ObterExpressaoParaFiltro()
    {
        // A null or empty BancoCodigo yields null instead of a predicate. The lambda reads the
        // property, not a copy, so the value used is the one present when the expression is
        // evaluated.
        if (string.IsNullOrEmpty(BancoCodigo))
            return null;

        return e => e.Banco == BancoCodigo;
    }
}

/*
 * Always returns a predicate matching Status to the property's value.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.IntegracaosVanOnline;
using MeldeVel.Dominio.IntegracaosVanOnline.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.IntegracaosVanOnline.Filtros;

public class FiltroHistoricoIntegracaoVanApiPorStatus : IFiltroHistoricoIntegracaoVanApiPorStatus
{
    public int Status { get; set; }

    public Expression<Func<HistoricoIntegracaoVanApi, bool>> ObterExpressaoParaFiltro()
    {
        // With Status left unset, the default 0 keeps only rows whose status is 0.
        return e => e.Status == Status;
    }
}

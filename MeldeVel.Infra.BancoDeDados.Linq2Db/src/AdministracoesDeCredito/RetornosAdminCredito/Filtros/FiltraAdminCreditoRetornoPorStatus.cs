/*
 * Builds an optional filter of retornos whose StatusId is in StatusIds.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.AdministracoesDeCredito.Retornos;
using MeldeVel.Dominio.AdministracoesDeCredito.Retornos.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.RetornosAdminCredito.Filtros;

public class FiltraAdminCreditoRetornoPorStatus : IFiltraAdminCreditoRetornoPorStatus
{
    public List<int> StatusIds { get; set; } = [];

    public Expression<Func<AdminCreditoRetorno, bool>> ObterExpressaoParaFiltro()
    {
        // A null or empty list means no status restriction, not an empty result.
        if (StatusIds == null || !StatusIds.Any())
            return null;

        return e => StatusIds.Contains(e.StatusId);
    }
}

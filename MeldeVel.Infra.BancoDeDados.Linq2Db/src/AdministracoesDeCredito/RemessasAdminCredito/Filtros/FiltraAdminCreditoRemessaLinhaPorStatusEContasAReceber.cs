/*
 * Builds a filter of remessa lines that requires both an AdminCreditoStatus among the given
 * statuses and a CotasAReceberId among the given receivable ids.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.AdministracoesDeCredito.Remessas;
using MeldeVel.Dominio.AdministracoesDeCredito.Remessas.Filtros;
using MeldeVel.Dominio.AdministracoesDeCredito;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.RemessasAdminCredito.Filtros;

public class FiltraAdminCreditoRemessaLinhaPorStatusEContasAReceber : IFiltraAdminCreditoRemessaLinhaPorStatusEContasAReceber
{
    public List<AdminCreditoStatusEnum> StatusEnum { get; set; } = [];

    public List<int> ContasAReceberIds { get; set; } = [];

    public Expression<Func<AdminCreditoRemessaLinha, bool>> ObterExpressaoParaFiltro()
    {
        // If either list is null or empty, the whole filter is dropped, not just that half. For
        // example, statuses given with no ids returns null and filters nothing.
        if (StatusEnum == null || !StatusEnum.Any() || ContasAReceberIds == null || !ContasAReceberIds.Any())
            return null;

        var codigos = StatusEnum.Select(valor => (int)valor).ToList();
        // The status codes are copied now, but ContasAReceberIds is read from the property when
        // the query runs.
        return e => codigos.Contains(e.AdminCreditoStatus) && ContasAReceberIds.Contains(e.CotasAReceberId);
    }
}

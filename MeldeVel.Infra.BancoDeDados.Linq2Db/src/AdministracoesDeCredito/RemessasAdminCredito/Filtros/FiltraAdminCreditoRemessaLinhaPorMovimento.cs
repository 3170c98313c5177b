/*
 * Builds an optional filter that keeps the remessa lines whose MovimentoId is among the given ids.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.AdministracoesDeCredito.Remessas;
using MeldeVel.Dominio.AdministracoesDeCredito.Remessas.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.RemessasAdminCredito.Filtros;

public class FiltraAdminCreditoRemessaLinhaPorMovimento : IFiltraAdminCreditoRemessaLinhaPorMovimento
{
    public List<int> MovimentoIds { get; set; } = [];

    public Expression<Func<AdminCreditoRemessaLinha, bool>> ObterExpressaoParaFiltro()
    {
        if (MovimentoIds == null || !MovimentoIds.Any())
            return null;

        // The lambda reads MovimentoIds through the instance, so it uses the list as it stands
        // when the query runs.
        return e => MovimentoIds.Contains(e.MovimentoId);
    }
}

/*
 * Builds an optional filter that keeps the remessa lines whose OperacaoId appears in the list
 * property of the same name.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.AdministracoesDeCredito.Remessas;
using MeldeVel.Dominio.AdministracoesDeCredito.Remessas.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.RemessasAdminCredito.Filtros;

public class FiltraAdminCreditoRemessaLinhaPorOperacao : IFiltraAdminCreditoRemessaLinhaPorOperacao
{
    public List<int> OperacaoId { get; set; } = [];

    public Expression<Func<AdminCreditoRemessaLinha, bool>> ObterExpressaoParaFiltro()
    {
        // A null or empty list returns null, and the lines are not restricted by operation.
        if (OperacaoId == null || !OperacaoId.Any())
            return null;

        return e => OperacaoId.Contains(e.OperacaoId);
    }
}

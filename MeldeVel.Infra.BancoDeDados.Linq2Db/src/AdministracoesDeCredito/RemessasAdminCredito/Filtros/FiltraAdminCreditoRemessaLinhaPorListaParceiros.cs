/*
 * Builds an optional filter that keeps only the remessa lines whose ParceiroCodigo is in the
 * chosen list.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.AdministracoesDeCredito.Remessas;
using MeldeVel.Dominio.AdministracoesDeCredito.Remessas.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.RemessasAdminCredito.Filtros;

public class FiltraAdminCreditoRemessaLinhaPorListaParceiros : IFiltraAdminCreditoRemessaLinhaPorListaParceiros
{
    public List<string> ParceirosCodigos { get; set; } = [];

    public Expression<Func<AdminCreditoRemessaLinha, bool>> ObterExpressaoParaFiltro()
    {
        // A null or empty list gives null, which means no restriction rather than no rows.
        if (ParceirosCodigos == null || !ParceirosCodigos.Any())
            return null;

        // The list is read through the property when the query runs.
        return e => ParceirosCodigos.Contains(e.ParceiroCodigo);
    }
}

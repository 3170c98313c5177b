/*
 * Builds an optional exact-match filter of remessa lines by a single partner code.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.AdministracoesDeCredito.Remessas;
using MeldeVel.Dominio.AdministracoesDeCredito.Remessas.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.RemessasAdminCredito.Filtros;

public class FiltraAdminCreditoRemessaLinhaPorParceiro : IFiltraAdminCreditoRemessaLinhaPorParceiro
{
    public string ParceiroCodigo { get; set; }

    public Expression<Func<AdminCreditoRemessaLinha, bool>> ObterExpressaoParaFiltro()
    {
        // A null or empty code returns null, so no partner restriction is added and every
        // partner's lines pass.
        if (string.IsNullOrEmpty(ParceiroCodigo))
            return null;

        return e => e.ParceiroCodigo == ParceiroCodigo;
    }
}

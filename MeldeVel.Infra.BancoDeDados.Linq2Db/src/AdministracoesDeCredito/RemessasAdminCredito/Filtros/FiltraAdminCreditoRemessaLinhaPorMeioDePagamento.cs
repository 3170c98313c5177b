/*
 * Builds an optional exact-match filter of remessa lines by MeioDePagamento.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.AdministracoesDeCredito.Remessas;
using MeldeVel.Dominio.AdministracoesDeCredito.Remessas.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.RemessasAdminCredito.Filtros;

public class FiltraAdminCreditoRemessaLinhaPorMeioDePagamento : IFiltraAdminCreditoRemessaLinhaPorMeioDePagamento
{
    public string MeioDePagamento { get; set; }

    public Expression<Func<AdminCreditoRemessaLinha, bool>> ObterExpressaoParaFiltro()
    {
        // Null and the empty string both count as unset. A line with an empty payment method
        // therefore can't be searched for through this filter.
        if (string.IsNullOrEmpty(MeioDePagamento))
            return null;

        return e => e.MeioDePagamento == MeioDePagamento;
    }
}

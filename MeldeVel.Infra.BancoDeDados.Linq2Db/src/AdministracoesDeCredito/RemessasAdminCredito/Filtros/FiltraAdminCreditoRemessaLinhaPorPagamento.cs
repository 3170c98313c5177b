/*
 * Builds an optional filter of remessa lines by payment date (DataPagamento), with either end of
 * the range left open.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.AdministracoesDeCredito.Remessas;
using MeldeVel.Dominio.AdministracoesDeCredito.Remessas.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.RemessasAdminCredito.Filtros;

public class FiltraAdminCreditoRemessaLinhaPorPagamento : IFiltraAdminCreditoRemessaLinhaPorPagamento
{
    public DateTime? DataDeInicio { get; set; }
    public DateTime? DataDeTermino { get; set; }

    public Expression<Func<AdminCreditoRemessaLinha, bool>> ObterExpressaoParaFiltro()
    {
        // Without either date it gives null, and the caller applies no payment-date condition.
        if (DataDeInicio == null && DataDeTermino == null)
            return null;

        if (DataDeTermino == null)
            return e => e.DataPagamento >= DataDeInicio;

        if (DataDeInicio == null)
            return e => e.DataPagamento <= DataDeTermino;

        // Both ends are inclusive. With a start of 2 May and an end of 5 May, lines paid at
        // midnight on 2 May and on 5 May are both kept.
        return e => e.DataPagamento >= DataDeInicio && e.DataPagamento <= DataDeTermino;
    }
}

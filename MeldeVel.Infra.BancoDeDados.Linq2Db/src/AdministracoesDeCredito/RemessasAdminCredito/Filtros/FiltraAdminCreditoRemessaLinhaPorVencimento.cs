/*
 * Builds an optional filter of remessa lines by boleto due date (BoletoVencimento), with inclusive
 * bounds that can each be left open.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.AdministracoesDeCredito.Remessas;
using MeldeVel.Dominio.AdministracoesDeCredito.Remessas.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.RemessasAdminCredito.Filtros;

public class FiltraAdminCreditoRemessaLinhaPorVencimento : IFiltraAdminCreditoRemessaLinhaPorVencimento
{
    public DateTime? DataDeInicio { get; set; }
    public DateTime? DataDeTermino { get; set; }

    public Expression<Func<AdminCreditoRemessaLinha, bool>> ObterExpressaoParaFiltro()
    {
        // With no dates it yields null, leaving the due date unrestricted.
        if (DataDeInicio == null && DataDeTermino == null)
            return null;

        if (DataDeTermino == null)
            return c => c.BoletoVencimento >= DataDeInicio;

        if (DataDeInicio == null)
            return c => c.BoletoVencimento <= DataDeTermino;

        // With a start of 1 June and an end of 30 June, a due date of 30 June at midnight passes
        // and 1 July does not.
        return c => c.BoletoVencimento >= DataDeInicio && c.BoletoVencimento <= DataDeTermino;
    }
}

/*
 * Builds an optional filter on the document date (DataDocumento) of remessa lines, with either end
 * of the range left open.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.AdministracoesDeCredito.Remessas;
using MeldeVel.Dominio.AdministracoesDeCredito.Remessas.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.RemessasAdminCredito.Filtros;

public class FiltraAdminCreditoRemessaLinhaPorEmissao : IFiltraAdminCreditoRemessaLinhaPorEmissao
{
    public DateTime? DataDeInicio { get; set; }
    public DateTime? DataDeTermino { get; set; }

    public Expression<Func<AdminCreditoRemessaLinha, bool>> ObterExpressaoParaFiltro()
    {
        // With no bound at all it returns null, and the caller adds no date condition.
        if (DataDeInicio == null && DataDeTermino == null)
            return null;

        if (DataDeTermino == null)
            return c => c.DataDocumento >= DataDeInicio;

        if (DataDeInicio == null)
            return c => c.DataDocumento <= DataDeTermino;

        // Both ends are inclusive. The lambdas read the properties when the query runs, not when
        // the expression is built.
        return c => c.DataDocumento >= DataDeInicio && c.DataDocumento <= DataDeTermino;
    }
}

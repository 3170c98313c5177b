/*
 * Builds the posting-date filter for customer instalments with the same null, one-sided and
 * inclusive-range rules as the document-date filter. For the same bounds, the two filters give
 * identical predicates.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.ParcelaClientes;
using MeldeVel.Dominio.Pagamentos.ParcelaClientes.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.ParcelaClientes.Filtros;

public class FiltroParcelasClientePorDataLancamento : IFiltroParcelasClientePorDataLancamento
{
    public DateTime? DataDeInicio { get; set; }
    public DateTime? DataDeTermino { get; set; }

    public Expression<Func<ParcelaCliente, bool>> ObterExpressaoLambdaParaFiltro()
    {
        // The customer instalments' posting range is checked on their document date.
        if (DataDeInicio == null && DataDeTermino == null)
            return null;

        if (DataDeTermino == null)
            return c => c.DataDocumento >= DataDeInicio;

        if (DataDeInicio == null)
            return c => c.DataDocumento <= DataDeTermino;

        return c => c.DataDocumento >= DataDeInicio && c.DataDocumento <= DataDeTermino;
    }
}

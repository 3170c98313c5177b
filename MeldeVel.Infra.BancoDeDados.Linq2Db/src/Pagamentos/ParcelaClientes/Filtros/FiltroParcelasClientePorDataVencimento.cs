/*
 * Builds a due-date predicate for customer instalments: null when neither bound is set, one-sided
 * with one bound, inclusive at both ends with two. Example: only a start gives DataVencimento at
 * or after it.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.ParcelaClientes;
using MeldeVel.Dominio.Pagamentos.ParcelaClientes.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.ParcelaClientes.Filtros;

public class FiltroParcelasClientePorDataVencimento : IFiltroParcelasClientePorDataVencimento
{
    public DateTime? DataDeInicio { get; set; }
    public DateTime? DataDeTermino { get; set; }

    public Expression<Func<ParcelaCliente, bool>> ObterExpressaoLambdaParaFiltro()
    {
        if (DataDeInicio == null && DataDeTermino == null)
            return null;

        if (DataDeTermino == null)
            return c => c.DataVencimento >= DataDeInicio;

        if (DataDeInicio == null)
            return c => c.DataVencimento <= DataDeTermino;

        return c => c.DataVencimento >= DataDeInicio && c.DataVencimento <= DataDeTermino;
    }
}

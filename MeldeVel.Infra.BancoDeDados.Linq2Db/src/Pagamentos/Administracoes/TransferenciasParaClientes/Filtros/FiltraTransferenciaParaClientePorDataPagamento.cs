/*
 * Yields a predicate limiting DataDoPagamento to a range that is open at whichever end is null, or
 * null when both ends are.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.TransferenciasParaClientes.Filtros;

public class FiltraTransferenciaParaClientePorDataPagamento : IFiltraTransferenciaParaClientePorDataPagamento
{
    public DateTime? DataDeInicio { get; set; }
    public DateTime? DataDeTermino { get; set; }

    public Expression<Func<TransferenciaParaCliente, bool>> ObterExpressaoLambdaParaFiltro()
    {
        if (DataDeInicio == null && DataDeTermino == null)
            return null;

        if (DataDeTermino == null)
            return c => c.DataDoPagamento >= DataDeInicio;

        // Only DataDeTermino is set, so the range has no lower bound.
        if (DataDeInicio == null)
            return c => c.DataDoPagamento <= DataDeTermino;

        // Both ends are inclusive, and a DataDeInicio later than DataDeTermino matches no row.
        return c => c.DataDoPagamento >= DataDeInicio && c.DataDoPagamento <= DataDeTermino;
    }
}

/*
 * Yields a predicate limiting DataLancamento to a range that is open at whichever end is null, or
 * null when both ends are.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.TransferenciasParaClientes.Filtros;

public class FiltraTransferenciaParaClientePorDataDeLancamento : IFiltraTransferenciaParaClientePorDataDeLancamento
{
    public DateTime? DataDeInicio { get; set; }
    public DateTime? DataDeTermino { get; set; }

    public Expression<Func<TransferenciaParaCliente, bool>> ObterExpressaoLambdaParaFiltro()
    {
        if (DataDeInicio == null && DataDeTermino == null)
            return null;

        // Only DataDeInicio is set, so the range has no upper bound.
        if (DataDeTermino == null)
            return c => c.DataLancamento >= DataDeInicio;

        if (DataDeInicio == null)
            return c => c.DataLancamento <= DataDeTermino;

        // Both ends are inclusive; a DataDeTermino at midnight leaves out a DataLancamento later
        // that same day.
        return c => c.DataLancamento >= DataDeInicio && c.DataLancamento <= DataDeTermino;
    }
}

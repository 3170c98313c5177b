/*
 * Yields a predicate limiting DataTransferencia to a range that is open at whichever end is null,
 * or null when both ends are.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.TransferenciasParaClientes.Filtros;

public class FiltraTransferenciaParaClientePorVencimento : IFiltraTransferenciaParaClientePorVencimento
{
    public DateTime? DataDeInicio { get; set; }
    public DateTime? DataDeTermino { get; set; }

    public Expression<Func<TransferenciaParaCliente, bool>> ObterExpressaoLambdaParaFiltro()
    {
        if (DataDeInicio == null && DataDeTermino == null)
            return null;

        // Only DataDeInicio is set, so the range has no upper end.
        if (DataDeTermino == null)
            return e => e.DataTransferencia >= DataDeInicio;

        if (DataDeInicio == null)
            return e => e.DataTransferencia <= DataDeTermino;

        // Both ends are inclusive; a DataDeTermino at midnight leaves out a DataTransferencia
        // later that same day.
        return e => e.DataTransferencia >= DataDeInicio && e.DataTransferencia <= DataDeTermino;
    }
}

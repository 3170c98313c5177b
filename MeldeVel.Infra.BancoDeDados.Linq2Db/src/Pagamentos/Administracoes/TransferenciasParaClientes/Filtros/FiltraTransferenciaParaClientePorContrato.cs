/*
 * Yields a predicate matching transfers to customers whose ContratoOrigem is among
 * ContratosCodigo, or null when the list is null or empty.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.TransferenciasParaClientes.Filtros;

public class FiltraTransferenciaParaClientePorContrato : IFiltraTransferenciaParaClientePorContrato
{
    public List<int> ContratosCodigo { get; set; } = [];

    public Expression<Func<TransferenciaParaCliente, bool>> ObterExpressaoLambdaParaFiltro()
    {
        if (ContratosCodigo == null || !ContratosCodigo.Any())
            return null;

        // The list is read through the filter when the query is translated, not now; duplicates
        // change nothing.
        return e => ContratosCodigo.Contains(e.ContratoOrigem);
    }
}

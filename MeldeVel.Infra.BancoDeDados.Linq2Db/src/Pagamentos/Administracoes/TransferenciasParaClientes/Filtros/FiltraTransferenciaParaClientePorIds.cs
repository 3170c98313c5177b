/*
 * Yields a predicate matching transfers to customers whose Id is in ListaDeIds, or null for a null
 * or empty list.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.TransferenciasParaClientes.Filtros;

public class FiltraTransferenciaParaClientePorIds : IFiltraTransferenciaParaClientePorIds
{
    public List<int> ListaDeIds { get; set; } = [];

    public Expression<Func<TransferenciaParaCliente, bool>> ObterExpressaoLambdaParaFiltro()
    {
        if (ListaDeIds == null || !ListaDeIds.Any())
            return null;

        // linq2db turns this into an IN over the list's values, so duplicates add nothing.
        return e => ListaDeIds.Contains(e.Id);
    }
}

/*
 * Yields a predicate matching transfers whose Id is in ListaDeIds, or null for a null or empty
 * list.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.TransferenciasEntreContas.Filtros;

public class FiltraTransferenciaEntreContaPorIds : IFiltraTransferenciaEntreContaPorIds
{
    public List<int> ListaDeIds { get; set; } = [];

    public Expression<Func<TransferenciaEntreConta, bool>> ObterExpressaoLambdaParaFiltro()
    {
        if (ListaDeIds == null || !ListaDeIds.Any())
            return null;

        // linq2db turns this into an IN over the list's values, so a duplicate id adds nothing.
        return e => ListaDeIds.Contains(e.Id);
    }
}

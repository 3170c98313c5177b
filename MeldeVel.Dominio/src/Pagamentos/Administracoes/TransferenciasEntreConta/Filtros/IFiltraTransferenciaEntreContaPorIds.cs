/*
 * Criterion that narrows transfers to the given ids, set by the service on each query.
 */
namespace MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta.Filtros
{
    public interface IFiltraTransferenciaEntreContaPorIds : IFiltraTransferenciaEntreConta
    {
        List<int> ListaDeIds { get; set; }
    }
}

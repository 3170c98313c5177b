/*
 * Criterion that narrows transfers to the given status codes, set by the service on each query.
 */
namespace MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta.Filtros
{
    public interface IFiltraTransferenciaEntreContaPorStatus : IFiltraTransferenciaEntreConta
    {
        List<int> ListaDeStatus { get; set; }
    }
}

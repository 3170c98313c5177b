/*
 * Criterion that narrows transfers to the given situation codes, set by the service on each query.
 */
namespace MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta.Filtros
{
    public interface IFiltraTransferenciaEntreContaPorSituacao : IFiltraTransferenciaEntreConta
    {
        List<int> ListaDeSituacao { get; set; }
    }
}

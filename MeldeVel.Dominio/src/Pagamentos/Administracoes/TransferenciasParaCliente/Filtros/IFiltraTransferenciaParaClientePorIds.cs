/*
 * Transfer-id filter; the service sets ListaDeIds on its injected instance just before each query.
 */
namespace MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente.Filtros
{
    public interface IFiltraTransferenciaParaClientePorIds : IFiltraTransferenciaParaCliente
    {
        List<int> ListaDeIds { get; set; }
    }
}

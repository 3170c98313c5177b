/*
 * Status filter over integer codes, used only when ListaDeStatus is not empty.
 */
namespace MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente.Filtros
{
    public interface IFiltraTransferenciaParaClientePorStatus : IFiltraTransferenciaParaCliente
    {
        List<int> ListaDeStatus { get; set; }
    }
}

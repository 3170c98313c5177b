/*
 * Situation filter over integer codes, used only when ListaDeSituacao is not empty.
 */
namespace MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente.Filtros
{
    public interface IFiltraTransferenciaParaClientePorSituacao : IFiltraTransferenciaParaCliente
    {
        List<int> ListaDeSituacao { get; set; }
    }
}
